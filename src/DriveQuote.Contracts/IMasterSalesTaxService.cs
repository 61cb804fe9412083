/*
 * Extends IBaseService<MasterSalesTax> with create, edit, list, by-id and cancel-edit operations.
 * No paged list is declared.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterSalesTaxService : IBaseService<MasterSalesTax>
    {
        Task Create(CreateMasterSalesTaxVM createMasterSalesTaxVM, int? userid);
        Task Modify(EditMasterSalesTaxVM editMasterSalesTaxVM, int? userid);
        Task<List<ViewMasterSalesTaxVM>> GetAllData();
        /// <summary>
        /// userid defaults to null.
        /// </summary>
        Task<MasterSalesTaxVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
