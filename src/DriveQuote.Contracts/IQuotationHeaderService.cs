/*
 * Declares the QuotationHeader service: creation and editing with attachment and detail lists,
 * approval status changes, attachment and file reads, customer contacts, spare-part and contact
 * lookups, pending-approval lists, and paged or filtered listing. Every member returns a Task
 * except GetDataById, which returns its view synchronously.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IQuotationHeaderService : IBaseService<QuotationHeader>
    {
        /// <summary>
        /// CreateQuotationHeader takes the same arguments in the same order but gives userId no
        /// default, so its callers must pass it.
        /// </summary>
        Task<ViewQuotationHeaderByIdVM> Create(CreateQuotationHeaderVM createQuotationHeaderVM, List<QuotationAttachmentVM> quotationAttachmentVM, List<QuotationDetailVM> QuotationDetailVMList, string QuoteNumber, int? userId = null);
        /// <summary>
        /// EditAsync takes these two lists in the opposite order, after a non-nullable userId.
        /// </summary>
        Task<ViewQuotationHeaderByIdVM> Modify(EditQuotationHeaderVM quotationHeaderVM, List<QuotationAttachmentVM> quotationattachmentVM, List<QuotationDetailVM> QuotationDetailVMList, int? userId = null);
        ViewQuotationHeaderByIdVM GetDataById(int id, int? userId = null);
        Task<List<QuotationApprovedDiscountLogDetailsVM>> GetDisCountLogDetails(int AprovedLogId);
        Task CancelEditingById(int id, int userid);
        Task<ApprovalResponseVM> UpdateApprovalStatus(QuotationApprovalHistoryVM approvalHistory, int? userid);
        /// <summary>
        /// ApproveQuotation takes the same values but puts the event value before userId. Because
        /// the event value and remarks are both strings, swapping them still compiles in either
        /// method.
        /// </summary>
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks);
        Task<bool> DeleteAttachmentById(int id);
        Task<List<ViewAttachmentVM>> GetAttachment(int headerId);
        Task<byte[]> GetFileByPath(string FilePath);
        Task<ViewCustomerContactInformation> CreateCustomerContact(CreateCustomerContactInformation createCustomerContact, int? userid);
        Task ConvertToCops(int id);
        Task<List<MasterSparePartVM>> GetSparePartData(List<QuotationSparePartRequestVM> partNumberList);
        Task<List<CustomerContactInformationVM>> GetContactPerson(int masterCustomerId);
        /// <summary>
        /// Takes an employee id rather than a user id. GetPendingApprovalQuotationDetail has the
        /// same signature and result type.
        /// </summary>
        Task<List<PendingApprovalNotificationVM>> GetPendingApprovalForNotification(int? employeeId);
        Task<PaginationResult<ViewQuotationHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<PaginationResult<ViewQuotationHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewQuotationByFilterVM quotationByFilterVM, int? userId = null);
        /// <summary>
        /// Takes the same filter model as GetByFilterPagination but has no page arguments, and it
        /// returns a plain list.
        /// </summary>
        Task<List<ViewQuotationHeaderVM>> GetByFilter(ViewQuotationByFilterVM quotationByFilterVM, int? userId = null);
        Task<ViewQuotationHeaderByIdVM> CreateQuotationHeader(CreateQuotationHeaderVM createQuotationHeaderVM, List<QuotationAttachmentVM> quotationAttachmentVM, List<QuotationDetailVM> QuotationDetailVMList, string QuoteNumber, int? userId);
        Task FinalApprovedQuotation(int id);
        Task<ApprovalResponseVM> ChangeStatusInQuotationApprovalProcess(QuotationApprovalHistoryVM approvalHistory, int? userid);
        Task<List<PendingApprovalNotificationVM>> GetPendingApprovalQuotationDetail(int? employeeId);
        Task<ApprovalResponseVM> ApproveQuotation(int id, string seedingApprovalEventValue, int? userId, string remarks);
        Task<ViewQuotationHeaderByIdVM> EditAsync(EditQuotationHeaderVM quotationHeaderVM, int userId, List<QuotationDetailVM> QuotationDetailVMList, List<QuotationAttachmentVM> quotationattachmentVM);
    }
}
