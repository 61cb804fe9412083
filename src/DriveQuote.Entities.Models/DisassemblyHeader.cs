/*
 * Holds one disassembly document: number, creator and waiting employee, approval status, category
 * and order type as strings, and master links by id with matching navigations. It also holds
 * costs, OldSpq fields, humidity and temperature, shipping terms and free custom fields. Details,
 * attachments and approval history are child lists whose rows carry DisassemblyHeaderId. None of
 * the lists has an initializer, so each one is null on a new header until it is assigned or
 * loaded.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DisassemblyHeader : BaseEntity
    {
        public string? DocumentNo { get; set; }
        /// <summary>
        /// Creator and waiting employee are nullable ids beside MasterEmployee navigations. In
        /// COPSHeader the matching ids are plain ints.
        /// </summary>
        public int? DocumentCreatorId { get; set; }
        public MasterEmployee? DocumentCreator { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public MasterEmployee? WaitingEmployee { get; set; }
        public bool IsSelfApproved { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
        public string? SeedingDisassemblyCategoryValue { get; set; }
        public string? SeedingOrderTypeValue { get; set; }
        public int? MasterBusinessSegmentId { get; set; }
        public MasterBusinessSegment? MasterBusinessSegment { get; set; }
        public int? MasterCustomerId { get; set; }
        public MasterCustomer? MasterCustomer { get; set; }
        public int? MasterOrderCompanyId { get; set; }
        public MasterOrderCompany? MasterOrderCompany { get; set; }
        public int? MasterTransportationModeId { get; set; }
        public MasterTransportationMode? MasterTransportationMode { get; set; }
        public int? MasterTypeId { get; set; }
        public MasterType? MasterType { get; set; }
        public int? MasterReasonOfRejectionTypeId { get; set; }
        public MasterReasonOfRejectionType? MasterReasonOfRejectionType { get; set; }
        public string? OANo { get; set; }
        public bool IsFlowAssigned { get; set; }
        /// <summary>
        /// Both totals are stored as given; this class derives neither of them from its details.
        /// </summary>
        public decimal? TotalCost { get; set; }
        public decimal? TotalFreightCost { get; set; }
        public string? ClosingRemark { get; set; }
        public bool AwbAvailable { get; set; }
        public string? CustomText1 { get; set; }
        public string? CustomText2 { get; set; }
        public decimal? CustomNumber1 { get; set; }
        public decimal? CustomNumber2 { get; set; }
        /// <summary>
        /// Humidity and Temp are strings, not numbers, and the temperature unit is kept separately
        /// in TempUnitValue.
        /// </summary>
        public string? Humidity { get; set; }
        public string? Temp { get; set; }
        public string? TempUnitValue { get; set; }
        /// <summary>
        /// The OldSpq date, number and price are separate nullable fields, so any one of them may
        /// be missing on its own.
        /// </summary>
        public DateTime? OldSpqDate { get; set; }
        public string? OldSpqNo { get; set; }
        public decimal? OldSpqPrice { get; set; }
        public DateTime? RemainingStockDate { get; set; }
        public DateTime? SegragationDate { get; set; }
        public string? Remarks { get; set; }
        public string? SeedingShipmentModeValue { get; set; }
        public string? ShippingIncomeTerm { get; set; }
        public List<DisassemblyDetail> Details { get; set; }
        public List<DisassemblyAttachment> Attachments { get; set; }
        public List<DisassemblyApprovalHistory> ApproverHistory { get; set; }
    }
}
