/*
 * An image file path with an integer SequenceNo that is 0 unless set.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class ConfigureLoginImage : BaseEntity
    {
        public string? FilePath { get; set; }
        public int SequenceNo { get; set; }
    }
}
