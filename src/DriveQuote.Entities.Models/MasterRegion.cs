/*
 * Lookup entity holding one region name; MasterBranch refers to it.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterRegion : BaseEntity
    {
        public string? Name { get; set; }
    }
}
