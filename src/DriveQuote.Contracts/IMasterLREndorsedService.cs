/*
 * Extends IBaseService<MasterLREndorsed> with create, edit, unpaged and paged lists, a by-id read
 * and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterLREndorsedService : IBaseService<MasterLREndorsed>
    {
        Task Create(CreateMasterLREndorsedVM masterLREndorsedVM, int? userid);
        Task Modify(EditMasterLREndorsedVM masterLREndorsedVM, int? userid);
        Task<List<ViewMasterLREndorsedVM>> GetAllData();
        Task<PaginationResult<ViewMasterLREndorsedVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterLREndorsedVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// userid is a required int here, unlike the nullable user ids on Create and Modify.
        /// </summary>
        Task CancelEditingById(int id, int userid);
    }
}
