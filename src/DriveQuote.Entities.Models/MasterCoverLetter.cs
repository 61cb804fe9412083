/*
 * Cover letter text with an optional date it takes effect from.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCoverLetter : BaseEntity
    {
        public string? CoverLetter { get; set; }
        public DateTime? EffectiveFrom { get; set; }
    }
}
