/*
 * Extends IBaseService<MasterMaterialGroup> with create, edit, list, by-id and cancel-edit
 * operations and two paged reads.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterMaterialGroupService : IBaseService<MasterMaterialGroup>
    {
        Task Create(CreateMasterMaterialGroupVM createMasterMaterialGroupVM, int? userid);
        Task Modify(EditMasterMaterialGroupVM editMasterMaterialGroupVM, int? userid);
        Task<List<ViewMasterMaterialGroupVM>> GetAllData();
        /// <summary>
        /// Takes no user id, unlike most paged lists in these contracts.
        /// </summary>
        Task<PaginationResult<ViewMasterMaterialGroupVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<MasterMaterialGroupVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Adds a ViewMaterialGroupByFilterVM to the page number and size. It returns the same
        /// PaginationResult shape as GetAllDataByPagination.
        /// </summary>
        Task<PaginationResult<ViewMasterMaterialGroupVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewMaterialGroupByFilterVM filterVM);
    }
}
