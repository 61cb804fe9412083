/*
 * Folder name paired with its relative path string.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterFolder : BaseEntity
    {
        public string? Name { get; set; }
        public string? RelativePath { get; set; }
    }
}
