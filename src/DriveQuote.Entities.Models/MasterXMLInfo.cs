/*
 * XML info entry with a code, a description and an integer priority.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterXMLInfo : BaseEntity
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        public int Priority { get; set; }
    }
}
