/*
 * Carries seven integer counts, one per area such as quotations, customers and complaints, each 0
 * until set.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class NotificationCountVM
    {
        public int QuotationCount { get; set; }
        public int CustomerCount { get; set; }
        public int DisassemblyCount { get; set; }
        public int FOCCount { get; set; }
        public int ComplaintCount { get; set; }
        public int COPSCount { get; set; }
        public int DriveFlowCount { get; set; }
    }
}
