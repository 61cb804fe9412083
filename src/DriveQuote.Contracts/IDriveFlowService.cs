/*
 * Extends the generic service for DriveFlowHeader with the fullest workflow in this set. It covers
 * creation and modification carrying attachments and, for modify, the current by-id view. It also
 * covers approval status changes, work assignment and conversion history and logging. Listing,
 * filtering and paging take a pending notification window in days, and reminder notifications are
 * produced without arguments. Several members overlap, such as Create, AddAsync and
 * AddDriveFlowAsync, or Modify and UpdateDriveFlowHeader.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDriveFlowService : IBaseService<DriveFlowHeader>
    {
        /// <summary>
        /// Create takes attachments before the document number, while AddAsync and
        /// AddDriveFlowAsync take the user id and document number before the attachments.
        /// </summary>
        Task<DriveFlowHeaderVM> Create(CreateDriveFlowHeaderVM createDriveFlowHeaderVM, List<DriveFlowAttachmentVM> Attachments, string DocumentNo, int? userId);
        /// <summary>
        /// Modify and UpdateDriveFlowHeader both take the existing by-id view beside the edit
        /// model, in different parameter orders.
        /// </summary>
        Task<DriveFlowHeaderVM> Modify(EditDriveFlowHeaderVM editFlowHeaderVM, List<DriveFlowAttachmentVM> Attachments, int? userId, ViewDriveFlowHeaderByIdVM viewDriveFlowHeaderByIdVM);
        Task<DriveFlowHeaderVM> AddAsync(CreateDriveFlowHeaderVM createDriveFlowHeaderVM, int? userId, string DocumentNo, List<DriveFlowAttachmentVM> Attachments);
        Task<DriveFlowHeaderVM> AddDriveFlowAsync(CreateDriveFlowHeaderVM createDriveFlowHeaderVM, int? userId, string DocumentNo, List<DriveFlowAttachmentVM> Attachments);
        Task<DriveFlowHeaderVM> UpdateDriveFlowHeader(EditDriveFlowHeaderVM editFlowHeaderVM, int? userId, List<DriveFlowAttachmentVM> Attachments, ViewDriveFlowHeaderByIdVM viewDriveFlowHeaderByIdVM);
        /// <summary>
        /// UpdateStatus puts the user id last, whereas ChangeApprovalStatus takes it second.
        /// </summary>
        Task<ApprovalResponseVM> UpdateStatus(int id, string seedingApprovalEventValue, string remarks, int? userId);
        /// <summary>
        /// The notification window in days is a required int on every listing and paging member.
        /// </summary>
        Task<List<ViewDriveFlowHeaderVM>> GetAllData(int PendingFlowNotificationInDays, int? userId);
        Task<PaginationResult<ViewDriveFlowHeaderVM>> GetAllDataByPagination(int PendingFlowNotificationInDays, int pageNumber, int pageSize, int? userId, bool? IsInbox);
        Task<List<ViewDriveFlowHeaderVM>> GetByFilter(ViewFlowByFilterVM flowByFilterVM, int PendingFlowNotificationInDays, int? userId = null);
        Task<PaginationResult<ViewDriveFlowHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewFlowByFilterVM flowByFilterVM, int PendingFlowNotificationInDays, int? userId = null);
        /// <summary>
        /// IsView is required, so each lookup must say whether it is for viewing.
        /// </summary>
        Task<ViewDriveFlowHeaderByIdVM> GetDataById(int id, int? userId, bool IsView);
        Task CancelEditingById(int id, int userid);
        Task<bool> DeleteAttachmentById(int id);
        Task<List<ViewAttachmentVM>> GetAttachment(int headerId);
        /// <summary>
        /// GetAttachment and GetAttachmentsByHeaderId share a signature and differ only by name.
        /// </summary>
        Task<List<ViewAttachmentVM>> GetAttachmentsByHeaderId(int headerId);
        Task CreateFlowConversionAttchament(FlowConversionAttachmentVM flowAttachment);
        Task<List<SelectionDataVM>> GetEmployee(int branchId, int subDepartmentId);
        /// <summary>
        /// History conversion and the conversion log take the same three arguments, and the
        /// converted id may be null.
        /// </summary>
        Task ConvertToFlowHistory(string DocNo, string ModuleName, int? ConvertedId);
        Task AddToConversionLog(string DocNo, string ModuleName, int? ConvertedId);
        Task<List<DriveFlowHeaderVM>> WorkAssigned(WorkAssignVM workAssignVM, int? userId);
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks);
        Task<List<PendingApprovalNotificationVM>> PendingFlowForNotification(int? employeeId = null);
        Task<List<ViewDriveFlowHeaderVM>> GetPendingFlowsAsync(int? userId, int PendingFlowNotificationInDays);
        /// <summary>
        /// The argument order here is user, window, inbox flag and then page number and size,
        /// unlike the other paging members.
        /// </summary>
        Task<PaginationResult<ViewDriveFlowHeaderVM>> GetPendingFlowsWithPaginationAsync(int? userId, int PendingFlowNotificationInDays, bool? IsInbox, int pageNumber, int pageSize);
        /// <summary>
        /// SendFlowReminderNotification takes no input and returns the reminders as a list.
        /// </summary>
        Task<List<FlowReminderNotificationVM>> SendFlowReminderNotification();
    }
}
