/*
 * Holds one COPS document: number, subject, configuration, remarks and closing remark, a status
 * string, asset and category ids, email-source fields, assignment flags and the employee it waits
 * on. Three of its four child types carry COPSHeaderId: attachments, order numbers and conversion
 * history. COPSHistory carries none. No list has an initializer, so each one is null on a new
 * header until it is assigned or loaded.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class COPSHeader : BaseEntity
    {
        public string? DocumentNo { get; set; }
        public string? Subject { get; set; }
        public string? Configuration { get; set; }
        public string? Remarks { get; set; }
        public string? ClosingRemark { get; set; }
        public string? SeedingCopsStatusValue { get; set; }
        public string? AssetCodeSerialNumber { get; set; }
        public string? MessageId { get; set; }
        public string? EmailServiceSubject { get; set; }
        public bool CreatedFromEmailService { get; set; }
        public bool IsCopsAssigned { get; set; }
        public bool IsFlowAssigned { get; set; }
        /// <summary>Set by GetCOPSLoad: the creator shares a branch with the employee the COPS waits on.</summary>
        public bool? IsOwnBranchLoad { get; set; }
        /// <summary>
        /// FlowCreatorId and WaitingUserId are plain ints, so a new header holds 0 in both until
        /// they are set.
        /// </summary>
        public int FlowCreatorId { get; set; }
        public int WaitingUserId { get; set; }
        public int? MasterPriorityId { get; set; }
        public int? MasterAssetCategoryId { get; set; }
        public int? MasterAssetDetailId { get; set; }
        public int? MasterMainCategoryId { get; set; }
        public int? MasterSubCategoryId { get; set; }
        public int? MasterModelVersionId { get; set; }
        public MasterPriority? Priority { get; set; }
        public MasterCity? City { get; set; }
        public MasterEmployee? WaitingUser { get; set; }
        public List<COPSAttachment> Attachments { get; set; }
        public List<COPSHistory> History { get; set; }
        public List<COPSOrderNumber> OrderNumberList { get; set; }
        public List<COPSConversionHistory> COPSConversionHistory { get; set; }
    }
}
