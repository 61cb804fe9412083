/*
 * Entity keyed only to a quotation header, with no other fields.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class QuotationSpare : BaseEntity
    {
        public int QuotationHeaderId { get; set; }
    }
}
