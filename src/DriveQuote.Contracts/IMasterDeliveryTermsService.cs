/*
 * Extends IBaseService<MasterDeliveryTerm> with create, edit, list, by-id, cancel-edit and
 * paged-list operations, all using the delivery-terms view models.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterDeliveryTermsService : IBaseService<MasterDeliveryTerm>
    {
        Task Create(CreateMasterDeliveryTermsVM createMasterDeliveryTermsVM, int? userid);
        Task Modify(EditMasterDeliveryTermsVM editMasterDeliveryTermsVM, int? userid);
        Task<List<ViewMasterDeliveryTermsVM>> GetAllData();
        Task<MasterDeliveryTermsVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Paged results come as PaginationResult&lt;ViewMasterDeliveryTermsVM&gt;, the same item
        /// type that GetAllData returns as a plain list.
        /// </summary>
        Task<PaginationResult<ViewMasterDeliveryTermsVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
