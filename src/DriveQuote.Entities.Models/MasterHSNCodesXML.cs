/*
 * Pairs a GermanCode with an IndianCode and carries a non-nullable GST decimal.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterHSNCodesXML : BaseEntity
    {
        public string? GermanCode { get; set; }
        public string? IndianCode { get; set; }
        public decimal GST { get; set; }
    }
}
