/*
 * Extends IBaseService<MasterFreightTerm> with create, edit, list, by-id, cancel-edit and
 * paged-list operations over the freight-terms view models.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterFreightTermService : IBaseService<MasterFreightTerm>
    {
        Task Create(CreateMasterFreightTermsVM createMasterFreightTermsVM, int? userid);
        Task Modify(EditMasterFreightTermsVM editMasterFreightTermsVM, int? userid);
        Task<List<ViewMasterFreightTermsVM>> GetAllData();
        Task<MasterFreightTermsVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// The entity type is singular MasterFreightTerm, but every view model uses the plural
        /// FreightTerms name.
        /// </summary>
        Task<PaginationResult<ViewMasterFreightTermsVM>> GetAllDataByPagination(int pageNumber,int pageSize, int? userId);
    }
}
