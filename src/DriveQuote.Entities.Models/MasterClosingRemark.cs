/*
 * Closing remark text for one module, with a flag that marks the default remark.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterClosingRemark : BaseEntity
    {
        public int ModulesId { get; set; }
        public Modules? Modules { get; set; }
        public string? Remarks { get; set; }
        public bool IsDefault { get; set; }
    }
}
