/*
 * Transporter term text paired with its SapCode string.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterTransporterTerm : BaseEntity
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
}
