/*
 * Extends the generic service for DIBR with listing, create and modify, lookup, cancelling edits
 * and paging. It adds an RPM lookup and a technical details query.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBRService : IBaseService<DIBR>
    {
        Task<List<DIBRVM>> GetAllData();
        /// <summary>
        /// RPM options need all three main group keys, with main group 2 given as a string.
        /// </summary>
        Task<List<RPMVM>> GetRPM(int MainGroup1Id, string MainGroup2, int MainGroup3Id);
        /// <summary>
        /// The details query takes one request view model and returns a list of technical details.
        /// </summary>
        Task<List<DIBTechnicalDetailsVM>> DIBViewDetails(DIBViewDetailsVM dIBViewDetailsVM);
        Task Create(CreateDIBRVM dIBRVM, int? userid);
        Task Modify(EditDIBRVM dIBRVM, int? userid);
        Task<DIBRByIdVM> GetDataById(int id, int? userid = null);
        Task<PaginationResult<DIBRVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task CancelEditingById(int id, int userId);
        Task<PaginationResult<DIBRVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBRByFilterVM dIBRByFilterVM);
    }
}
