/*
 * Extends IBaseService<MasterCustomerCategory> with create, edit, list and by-id operations. No
 * paged list is declared.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterCustomerCategoryService : IBaseService<MasterCustomerCategory>
    {
        Task Create(CreateMasterCustomerCategoryVM createMasterCustomerCategoryVM, int? userid);
        Task Modify(EditMasterCustomerCategoryVM editMasterCustomerCategoryVM, int? userid);
        Task<List<ViewMasterCustomerCategoryVM>> GetAllData();
        /// <summary>
        /// The nullable return type means the lookup may yield null, so callers should check before
        /// use.
        /// </summary>
        Task<MasterCustomerCategoryVM?> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
