/*
 * Extends the generic service for DIBLauffMaster with create, modify, lookup and paging, plus
 * queries driven by DIBViewDetailsPartListVM. Those queries return a frame size, a part list, a
 * group id and week string, and three drive alignment lists. Several pairs overlap in shape, such
 * as GetAllData and GetAllDIBLauffMaster, or GetDataById and GetDIBLauffMasterById.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBLauffMasterService : IBaseService<DIBLauffMaster>
    {
        Task Create(CreateDIBLauffMasterVM dIBLauffMasterVM, int? userid);
        Task<List<ViewDIBLauffMasterVM>> GetAllData();
        Task<DIBLauffMasterByIdVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// The frame size and the group id and week are returned as strings from the same request
        /// type.
        /// </summary>
        Task<string> GetFramSize(DIBViewDetailsPartListVM dIBViewDetailsPartListVM);
        Task<List<DIBLauffMasterVM>> GetPartList(DIBViewDetailsPartListVM dIBViewDetailsPartListVM);
        Task Modify(EditDIBLauffMasterVM dIBLauffMasterVM, int? userid);
        Task CancelEditingById(int id, int userid);
        Task<PaginationResult<ViewDIBLauffMasterVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<PaginationResult<ViewDIBLauffMasterVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBLauffMasterByFilterVM dIBLauffMasterByFilterVM);
        Task<string> GetDIBGroupIdWeek(DIBViewDetailsPartListVM dIBViewDetailsPartListVM);
        Task<List<ViewDIBLauffMasterVM>> GetAllDIBLauffMaster();
        Task<PaginationResult<ViewDIBLauffMasterVM>> GetDIBLauffMasterPagination(int pageNumber, int pageSize);
        /// <summary>
        /// Here the filter comes first and the page number and size follow, the reverse of
        /// GetByFilterPagination, so positional arguments must match this order.
        /// </summary>
        Task<PaginationResult<ViewDIBLauffMasterVM>> GetDIBLauffMasterByFilter(ViewDIBLauffMasterByFilterVM dIBLauffMasterByFilterVM, int pageNumber, int pageSize);
        /// <summary>
        /// The user id is nullable but has no default here, unlike GetDataById.
        /// </summary>
        Task<DIBLauffMasterByIdVM> GetDIBLauffMasterById(int id, int? userid);
        /// <summary>
        /// The three alignment queries share a request type and return type and differ only by
        /// name.
        /// </summary>
        Task<List<DriveAlignmentModel>> GetAllDriveAlignment(DIBViewDetailsPartListVM dIBViewDetailsPartListVM);
        Task<List<DriveAlignmentModel>> GetFDriveAlignment(DIBViewDetailsPartListVM dIBViewDetailsPartListVM);
        Task<List<DriveAlignmentModel>> GetNFDriveAlignment(DIBViewDetailsPartListVM dIBViewDetailsPartListVM);
    }
}
