/*
 * Carries the filter criteria for a report keyed by document number, invoice number and type
 * value, with optional date bounds and id lists that start empty.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class FOCReport
    {
        public string? DocumentNo { get; set; }
        public string? InvoiceNo { get; set; }
        public string? OEFTypeValue { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public List<int> CustomerIds { get; set; } = new();
        public List<int> ShippingCustomerIds { get; set; } = new();
        public List<int> DeliveryTermIds { get; set; } = new();
        public List<int> FreightTermIds { get; set; } = new();
        public List<int> TransporterTermIds { get; set; } = new();
        public List<int> CreatedByIds { get; set; } = new();
        public List<int> PendingUserIds { get; set; } = new();
        public List<int> DepartmentIds { get; set; } = new();
        /// <summary>
        /// IsViewChart, Reportkey and ReportBy also appear on DisassemblyReport and
        /// DriveFlowReport, but not on DriveFlowWorkingReport.
        /// </summary>
        public bool IsViewChart { get; set; }
        public string? Reportkey { get; set; }
        public string? ReportBy { get; set; }
    }
}
