/*
 * Stores, for each COPSHeaderId, a ModuleId with its Modules navigation and a FromConvertedId.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class COPSConversionHistory : BaseEntity
    {
        public int COPSHeaderId { get; set; }
        public int ModuleId { get; set; }
        public int FromConvertedId { get; set; }
        public Modules? Module { get; set; }
    }
}
