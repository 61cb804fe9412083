/*
 * Extends IBaseService<MasterCostOfDisassembly> with create and edit from distinct view models,
 * unpaged and paged lists, a by-id read, and edit cancellation keyed by record and user id.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterCostOfDisassemblyService : IBaseService<MasterCostOfDisassembly>
    {
        Task Create(CreateMasterCostOfDisassemblyVM createMasterCostOfDisassemblyVM, int? userid);
        Task Modify(EditMasterCostOfDisassemblyVM editMasterCostOfDisassemblyVM, int? userid);
        Task<List<ViewMasterCostOfDisassemblyVM>> GetAllData();
        Task<PaginationResult<ViewMasterCostOfDisassemblyVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// Returns MasterCostOfDisassemblyVM, a different shape from the
        /// ViewMasterCostOfDisassemblyVM items that the list methods return.
        /// </summary>
        Task<MasterCostOfDisassemblyVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
