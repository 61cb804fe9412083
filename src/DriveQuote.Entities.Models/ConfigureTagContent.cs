/*
 * Maps a tag string to a file path; either may be null.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class ConfigureTagContent : BaseEntity
    {
        public string? Tag { get; set; }
        public string? FilePath { get; set; }
    }
}
