/*
 * Defines the shapes a complaint takes across its operations: a read shape with history and inbox
 * flags, a create shape, an edit shape with attachments and a target user, an attachment shape, a
 * history entry, a by-id wrapper of the entity and its type name, and a filter. Only ComplaintVM
 * initializes its list, so History is empty by default while ComplaintAttachmentList in the edit
 * shape starts null.
 */
using DriveQuote.Entities.ViewModel;
using Entities.Models;

namespace Entities.ViewModel
{
    public class ComplaintVM : LogUpdateVM
    {
        public string? DocumentNo { get; set; }
        public string? Creator { get; set; }
        public string? ErrorCausedBy { get; set; }
        public string? SeedingOccuranceValue { get; set; }
        public int MasterPlantId { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public string? ComplaintStatusValue { get; set; }
        public int? FromEmployeeId { get; set; }
        public List<HistoryVM> History { get; set; } = new();
        public bool IsInbox { get; set; }
        public bool IsOutbox { get; set; }
    }
    /// <summary>
    /// Has no id, date or status fields; a create request carries only these values.
    /// </summary>
    public class CreateComplaintVM
    {
        public string? DocumentNo { get; set; }
        public string? Creator { get; set; }
        public string? ErrorCausedBy { get; set; }
        public string? SeedingOccuranceValue { get; set; }
        public int MasterPlantId { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public bool IsSelfApproved { get; set; }
        public bool IsEmail { get; set; }
        public string? SoNo { get; set; }
        public string? CustomerName { get; set; }
        public string? ComplaintAcceptedStatusValue { get; set; }
    }
    public class EditComplaintVM : BaseEntityVM
    {
        public string? DocumentNo { get; set; }
        public DateTime? DocumentDate { get; set; }
        public string? Creator { get; set; }
        public string? ErrorCausedBy { get; set; }
        public string? SeedingOccuranceValue { get; set; }
        public int MasterPlantId { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public bool IsSelfApproved { get; set; }
        public bool IsEmail { get; set; }
        public string? SoNo { get; set; }
        public string? CustomerName { get; set; }
        public string? ComplaintAcceptedStatusValue { get; set; }
        public string? ComplaintStatusValue { get; set; }
        /// <summary>
        /// ToUserId is a user id, while Complaint keeps employee ids for its sender and waiting
        /// party.
        /// </summary>
        public int? ToUserId { get; set; }
        public List<ComplaintAttachmentVM>? ComplaintAttachmentList { get; set; }
    }
    public class ComplaintAttachmentVM
    {
        /// <summary>
        /// Id is nullable here, unlike the int Id that ComplaintAttachment inherits.
        /// </summary>
        public int? Id { get; set; }
        public bool IsActive { get; set; }
        public DateTime? Date { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SystemName { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
    }
    public class HistoryVM
    {
        public int Id { get; set; }
        public int FromEmployeeId { get; set; }
        public int ToEmployeeId { get; set; }
        public string? SeedingComplaintStatus { get; set; }
    }
    /// <summary>
    /// Wraps the entity itself, not a view model, with the complaint type name beside it.
    /// </summary>
    public class ComplaintByIdVM
    {
        public Complaint? Complaint { get; set; }
        public string? ComplaintType { get; set; }
    }
    /// <summary>
    /// Both flags default to false when a request omits them.
    /// </summary>
    public class ViewComplaintByFilterVM
    {
        public string? SeedingComplaintStatusValue { get; set; }
        public string? SearchString { get; set; }
        public bool IsInbox { get; set; }
        public bool IsOutbox { get; set; }
    }
}
