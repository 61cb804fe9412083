/*
 * Status name with flags that mark the default status and the closing statuses.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterStatus : BaseEntity
    {
        public string? Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsClosingStatus { get; set; }
    }
}
