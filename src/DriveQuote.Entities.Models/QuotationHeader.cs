/*
 * A quotation's header row: customer, contact, terms, total, validity, remarks and two approval
 * tracks, PP and SD, each with a status, event value and waiting employee. Items, attachments, XML
 * technical data, approval history and approved-discount logs hang off it. The database context
 * ties those logs to it through QuotationHeaderId.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class QuotationHeader : BaseEntity
    {
        public string? QuoteNumber { get; set; }
        public DateTime? QuoteDate { get; set; }
        public int MasterCustomerId { get; set; }
        public string? ContactName { get; set; }
        public string? ContactEmail { get; set; }
        public string? ContactPhone { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        public string? NatureOfProjectValue { get; set; }
        public decimal? TotalAmount { get; set; }
        public int Validity { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string? Remarks { get; set; }
        public string? RejectionRemarks { get; set; }
        public string? ClosingRemark { get; set; }
        public bool IsSelfApproved { get; set; }
        public bool IsClosed { get; set; }
        public bool IsCopsAssigned { get; set; }
        public string? SeedingApprovalStatusPP { get; set; }
        public string? SeedingApprovalStatusSD { get; set; }
        public string? SeedingApprovalEventValuePP { get; set; }
        public string? SeedingApprovalEventValueSD { get; set; }
        /// <summary>
        /// ExecuteTransaction sets WaitingEmployeePP on each completed event, and WaitingEmployeeSD
        /// too only for the STD quotation type; other types leave SD as it was.
        /// </summary>
        public int? WaitingEmployeePP { get; set; }
        public int? WaitingEmployeeSD { get; set; }
        public int DocumentCreatorId { get; set; }
        public int? ApprovalTemplateId { get; set; }
        public string? InquiryNo { get; set; }
        public DateTime? InquiryDate { get; set; }

        /// <summary>
        /// Navigates to the User whose id is in the inherited CreatedBy column.
        /// </summary>
        [ForeignKey(nameof(CreatedBy))]
        public User? CreatedByNavigation { get; set; }
        public ICollection<QuotationDetail> QuotationDetails { get; set; }
        public ICollection<QuotationAttachment> QuotationAttachments { get; set; }
        public ICollection<QuotationXMLTechData> QuotationXMLTechDatas { get; set; }
        public ICollection<QuotationApprovalHistory> approvalHistory { get; set; }

        /// <summary>
        /// The log last assigned through ApprovedDiscountLog; null until one is.
        /// </summary>
        private QuotationApprovedDiscountLog? _approvedDiscountLog;

        /// <summary>
        /// The latest approved-discount log: the one an approval sets, else the newest of ApprovedDiscountLogs. A log set
        /// goes into ApprovedDiscountLogs in place of the one set before it and of the stored log of its key; the
        /// quotation's other logs stay.
        /// </summary>
        [NotMapped]
        public QuotationApprovedDiscountLog? ApprovedDiscountLog
        {
            // With no assigned log, the newest in ApprovedDiscountLogs by CreatedDate comes back;
            // an empty collection gives null.
            get => _approvedDiscountLog ?? ApprovedDiscountLogs.MaxBy(x => x.CreatedDate);
            set
            {
                // ToList takes the matches first so the collection is not changed while it is
                // read. Example: stored logs have Ids 5 and 7, and a new log with Id 7 is
                // assigned; the stored 7 goes and the new one is added, leaving 5 and the new 7.
                foreach (var replaced in ApprovedDiscountLogs.Where(x => x == _approvedDiscountLog || (value != null && value.Id != 0 && x.Id == value.Id)).ToList())
                {
                    ApprovedDiscountLogs.Remove(replaced);
                }
                _approvedDiscountLog = value;
                // Assigning null only drops the earlier assigned log, so the getter falls back to
                // the newest one left.
                if (value != null)
                {
                    ApprovedDiscountLogs.Add(value);
                }
            }
        }

        /// <summary>The approved-discount logs of the quotation, one for each type approved.</summary>
        public ICollection<QuotationApprovedDiscountLog> ApprovedDiscountLogs { get; set; } = new List<QuotationApprovedDiscountLog>();
    }
}
