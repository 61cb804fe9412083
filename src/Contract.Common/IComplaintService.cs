/*
 * Extends the generic service contract for Complaint with operations driven by view models. These
 * cover creation and modification with attachment lists, lookup, filtering, approval status
 * changes and paged listing. The acting user id is nullable throughout, except in
 * CancelEditingById.
 */
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Entities.ViewModel;

namespace Contract.Common
{
    public interface IComplaintService : IBaseService<Complaint>
    {
        /// <summary>
        /// Create and Create_V1 take identical parameters, so callers choose between them by name
        /// only.
        /// </summary>
        Task<ComplaintVM> Create(CreateComplaintVM createComplaintVM, int? userId, List<ComplaintAttachmentVM> complaintAttachment);
        Task<ComplaintVM> Create_V1(CreateComplaintVM createComplaintVM, int? userId, List<ComplaintAttachmentVM> complaintAttachment);
        /// <summary>
        /// Modify and Modify_V1 also take identical parameters, and both return the resulting
        /// ComplaintVM.
        /// </summary>
        Task<ComplaintVM> Modify(EditComplaintVM editComplaintVM, int? userId, List<ComplaintAttachmentVM> complaintAttachment);
        Task<ComplaintVM> Modify_V1(EditComplaintVM editComplaintVM, int? userId, List<ComplaintAttachmentVM> complaintAttachment);
        Task<List<ComplaintVM>> GetAllData(int? userId);
        Task<ComplaintByIdVM> GetDataById(int id, int? userId);
        Task CancelEditingById(int id, int userid);
        Task<bool> DeleteAttachmentById(int id);
        Task<List<ViewAttachmentVM>> GetAttachment(int headerId);
        Task<List<ComplaintVM>> GetByFilter(ViewComplaintByFilterVM complaintVM, int? userId);
        /// <summary>
        /// Approval changes are keyed by an event value passed as a string, and remarks may be
        /// null.
        /// </summary>
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string SeedingApprovalEventValue, string? remarks);
        /// <summary>
        /// IsInbox is nullable, so a caller can leave it unset as well as pass true or false.
        /// </summary>
        Task<PaginationResult<ComplaintVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId, bool? IsInbox);
        /// <summary>
        /// The user id defaults to null, so a filtered page can be requested without naming a user.
        /// </summary>
        Task<PaginationResult<ComplaintVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewComplaintByFilterVM complaintVM, int? userId = null);
    }
}
