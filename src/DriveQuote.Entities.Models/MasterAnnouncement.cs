/*
 * Announcement text with a required start date and an end date that may be null.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterAnnouncement : BaseEntity
    {
        public string? Name { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public DateTime? EffectiveTo { get; set; }
    }
}
