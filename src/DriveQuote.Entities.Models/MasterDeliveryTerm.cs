/*
 * Delivery term text paired with its SapCode string.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterDeliveryTerm : BaseEntity
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
}
