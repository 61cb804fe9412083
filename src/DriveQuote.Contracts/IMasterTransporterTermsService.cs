/*
 * Extends IBaseService<MasterTransporterTerm> with create, edit, list, by-id, cancel-edit and
 * paged-list operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterTransporterTermsService : IBaseService<MasterTransporterTerm>
    {
        Task Create(CreateMasterTransporterTermsVM createMasterTransporterTermsVM, int? userid);
        Task Modify(EditMasterTransporterTermsVM editMasterTransporterTermsVM, int? userid);
        Task<List<ViewMasterTransporterTermsVM>> GetAllData();
        /// <summary>
        /// userid defaults to default, which for int? is null. The nullable return type allows the
        /// lookup to return null.
        /// </summary>
        Task<MasterTransporterTermsVM?> GetDataById(int id, int? userid = default);
        Task CancelEditingById(int id, int userid);
        Task<PaginationResult<ViewMasterTransporterTermsVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
