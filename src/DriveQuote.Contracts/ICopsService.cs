/*
 * Extends the generic service for COPSHeader with a document-and-attachment workflow. It covers
 * creation with a document number supplied by the caller, modification, transfer and acceptance,
 * conversion to flow or history, filtering and paging, and approval changes. Some members are
 * keyed by mail message id, subject or email instead of record ids.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ICopsService : IBaseService<COPSHeader>
    {
        /// <summary>
        /// The caller supplies the document number and user name, so neither is produced by this
        /// method's signature.
        /// </summary>
        Task<ViewCopsHeaderVM> Create(CreateCopsHeaderVM createCopsHeaderVM, string DocumentNo, List<COPSAttachmentVM> cOPSAttachmentVMs, int? userid, string UserName);
        /// <summary>
        /// Load is counted per employee, split into the employee's own branch and other branches.
        /// </summary>
        Task<int> GetCurrentLoadOwnBranch(int employeeId);
        Task<int> GetCurrentLoadOtherBranch(int employeeId);
        Task<ViewCopsHeaderVM> Modify(EditCopsHeaderVM copsHeaderVM, List<COPSAttachmentVM> cOPSAttachmentVMs, int? userid, string UserName);
        Task<bool> DeleteAttachmentById(int id);
        /// <summary>
        /// A single transfer request yields a list of headers, so one call can affect several
        /// records.
        /// </summary>
        Task<List<ViewCopsHeaderVM>> TransferCops(TransferCopsVM transferCopsVM, int? userId);
        /// <summary>
        /// AcceptCops requires a non-nullable user id, unlike most members here.
        /// </summary>
        Task<ApprovalResponseVM> AcceptCops(AcceptrCopsVM acceptrCopsVM, int userId);
        Task<List<ViewCopsHeaderVM>> GetAllData(int? userId);
        Task<ViewCopsHeaderByIdVM> GetDataById(int id, int? userId = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Conversion to a flow takes a list of order number strings for one header id.
        /// </summary>
        Task ConvertToFlow(int id, List<string> orderNoList);
        Task<List<ViewAttachmentVM>> GetAttachment(int headerId);
        /// <summary>
        /// These lookups return only a bool, for presence by message id or by subject.
        /// </summary>
        Task<bool> GetCopsHeaderByMessageId(string messageId);
        Task<bool> GetCopsHeaderBySubject(string subject);
        /// <summary>
        /// Subject and message id are passed together to resolve a document number string.
        /// </summary>
        Task<string> GetDocNoBySubjectAndMessageId(string subject, string messageId);
        Task<List<ViewCopsHeaderVM>> GetByFilter(ViewCOPSByFilterVM cOPSByFilterVM, int? userId = null);
        Task ConvertToCopsHistory(string DocNo, string ModuleName, int? ConvertedId);
        Task<int> getEmpByEmail(string email);
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks);
        /// <summary>
        /// IsInbox is nullable, so paging can run with it unset.
        /// </summary>
        Task<PaginationResult<ViewCopsHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId, bool? IsInbox);
        Task<PaginationResult<ViewCopsHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewCOPSByFilterVM cOPSByFilterVM, int? userId);
    }
}
