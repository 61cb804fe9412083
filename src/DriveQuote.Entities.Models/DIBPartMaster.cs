/*
 * Pairs a Motor string with a PartNumber string.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBPartMaster : BaseEntity
    {
        public string? Motor { get; set; }
        public string? PartNumber { get; set; }
    }
}
