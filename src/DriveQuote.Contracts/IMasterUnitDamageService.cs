/*
 * Extends IBaseService<MasterUnitDamage> with create, edit, unpaged and paged lists, a by-id read
 * and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterUnitDamageService : IBaseService<MasterUnitDamage>
    {
        Task Create(CreateMasterUnitDamageVM masterUnitDamageVM, int? userid);
        Task Modify(EditMasterUnitDamageVM masterUnitDamageVM, int? userid);
        Task<List<ViewMasterUnitDamageVM>> GetAllData();
        Task<PaginationResult<ViewMasterUnitDamageVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterUnitDamageVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// Requires a non-null user id, unlike Create and Modify.
        /// </summary>
        Task CancelEditingById(int id, int userid);
    }
}
