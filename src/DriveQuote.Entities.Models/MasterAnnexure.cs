/*
 * Holds four annexure texts together with the date from which this set takes effect.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterAnnexure : BaseEntity
    {
        public string? Annexure1 { get; set; }
        public string? Annexure2 { get; set; }
        public string? Annexure3 { get; set; }
        public string? Annexure4 { get; set; }
        /// <summary>
        /// Non-nullable, so every row carries a start date.
        /// </summary>
        public DateTime EffectiveFrom { get; set; }
    }
}
