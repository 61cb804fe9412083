/*
 * Extends the generic service for DisassemblyHeader with creation and modification carrying
 * attachments, lookup, filtering and paging. It adds two approval paths, pending approval lists
 * including one for notifications, and conversion to a flow by order number.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDisassemblyService : IBaseService<DisassemblyHeader>
    {
        /// <summary>
        /// The document number comes last here, after the attachments, unlike the order in
        /// ICopsService.Create.
        /// </summary>
        Task<ViewDisassemblyHeaderVM> Create(CreateDisassemblyHeaderVM createDisassemblyVM, int? userId, List<DisassemblyAttachmentVM> disassemblyAttachment, string DocumentNo);
        Task<ViewDisassemblyHeaderVM> Modify(EditDisassemblyHeaderVM editDisassemblyVM, int? userId, List<DisassemblyAttachmentVM> disassemblyAttachment);
        Task<List<ViewDisassemblyHeaderVM>> GetAllData(int? userId);
        Task<ViewDisassemblyHeaderByIdVM> GetDataById(int id, int? userId = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// One approval path takes a history view model, and the other takes an id, an event value
        /// and remarks.
        /// </summary>
        Task<ApprovalResponseVM> UpdateApprovalStatus(DisassemblyApprovalHistoryVM approvalHistory, int? userid);
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks);
        Task<List<ViewDisassemblyHeaderVM>> GetPendingApproval(int? userId);
        /// <summary>
        /// isEditMode defaults to false, so callers must pass true explicitly for an edit.
        /// </summary>
        Task ConvertToFlow(int id, string orderNumber, bool isEditMode = false);
        Task<List<ViewDisassemblyHeaderVM>> GetByFilter(ViewDisassemblyByFilterVM disassemblyByFilterVM, int? userId = null);
        Task<bool> DeleteAttachmentById(int id);
        Task<List<ViewAttachmentVM>> GetAttachment(int headerId);
        /// <summary>
        /// The employee id is nullable, so the notification list can be requested without one.
        /// </summary>
        Task<List<PendingApprovalNotificationVM>> GetPendingApprovalForNotification(int? employeeId);
        /// <summary>
        /// Unlike the complaint and COPS services, paging here takes no IsInbox flag.
        /// </summary>
        Task<PaginationResult<ViewDisassemblyHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<PaginationResult<ViewDisassemblyHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDisassemblyByFilterVM disassemblyByFilterVM, int? userId = null);
    }
}
