/*
 * Holds the usual attachment file fields under a generic HeaderId paired with ModuleId, rather
 * than under a header-specific foreign key.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DriveFlowConversionAttachments : BaseEntity
    {
        public int HeaderId { get; set; }
        public int ModuleId { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public string? SystemName { get; set; }
        public DateTime? Date { get; set; }
    }
}
