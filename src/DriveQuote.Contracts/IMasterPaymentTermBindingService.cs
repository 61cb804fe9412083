/*
 * Extends IBaseService<MasterPaymentTermBinding> with create, edit, list, by-id, cancel-edit and
 * paged-list operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterPaymentTermBindingService : IBaseService<MasterPaymentTermBinding>
    {
        Task Create(CreateMasterPaymentTermBindingVM createMasterPaymentTermBindingVM, int? userid);
        Task Modify(EditMasterPaymentTermBindingVM editMasterPaymentTermBindingVM, int? userid);
        Task<List<ViewMasterPaymentTermBindingVM>> GetAllData();
        /// <summary>
        /// Returns GetMasterPaymentTermBindingVM, not a type named after the entity alone as in
        /// most contracts here.
        /// </summary>
        Task<GetMasterPaymentTermBindingVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task<PaginationResult<ViewMasterPaymentTermBindingVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
