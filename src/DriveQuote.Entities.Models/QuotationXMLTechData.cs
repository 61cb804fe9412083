/*
 * Name and value attribute pair for one quotation line, keyed by both header and detail.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class QuotationXMLTechData : BaseEntity
    {
        public int QuotationHeaderId { get; set; }
        public int QuotationDetailId { get; set; }
        public string? AttributeName { get; set; }
        public string? AttributeValue { get; set; }
    }
}
