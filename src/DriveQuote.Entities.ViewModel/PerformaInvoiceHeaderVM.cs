/*
 * Create and view shapes of a proforma invoice header tied to a quotation by QuotationHeaderId;
 * the view form also carries the members of LogUpdateVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class CreatePerformaInvoiceHeaderVM
    {
        public int QuotationHeaderId { get; set; }
        public string? PerformaInvoiceNumber { get; set; }
        public decimal? TotalAmount { get; set; }
    }
    public class ViewPerformaInvoiceHeaderByIdVM : LogUpdateVM
    {
        public int QuotationHeaderId { get; set; }
        public string? PerformaInvoiceNumber { get; set; }
        public decimal? TotalAmount { get; set; }
    }
}
