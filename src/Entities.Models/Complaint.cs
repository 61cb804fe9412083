/*
 * Holds a complaint with its workflow state: a status, who sent it and who it waits on, an
 * optional administrator, closing details, and lists of attachments and history entries.
 */
namespace Entities.Models
{
    public class Complaint : BaseEntity
    {
        public string? DocumentNo { get; set; }
        public DateTime? DocumentDate { get; set; }
        public string? Creator { get; set; }
        public string? ErrorCausedBy { get; set; }
        public string? SeedingOccuranceValue { get; set; }
        /// <summary>
        /// Plant and complaint type ids are non-nullable, so they default to 0 when not set.
        /// </summary>
        public int MasterPlantId { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public string? ComplaintStatusValue { get; set; }
        public int? FromEmployeeId { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public int? MasterComplaintAdministratorId { get; set; }
        public bool IsSelfApproved { get; set; }
        public bool IsEmail { get; set; }
        public DateTime? ClosedDate { get; set; }
        public string? ClosingRemark { get; set; }
        public string? SoNo { get; set; }
        public string? CustomerName { get; set; }
        public string? ComplaintAcceptedStatusValue { get; set; }
        /// <summary>
        /// Neither list has an initializer, so both are null until set or loaded.
        /// </summary>
        public List<ComplaintAttachment> Attachments { get; set; }
        public List<ComplaintHistory> History { get; set; }
    }
}
