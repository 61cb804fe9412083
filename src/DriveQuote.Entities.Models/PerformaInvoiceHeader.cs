/*
 * Invoice number and optional total amount, keyed to one quotation header.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class PerformaInvoiceHeader : BaseEntity
    {
        public int QuotationHeaderId { get; set; }
        public string? PerformaInvoiceNumber { get; set; }
        public decimal? TotalAmount { get; set; }
    }
}
