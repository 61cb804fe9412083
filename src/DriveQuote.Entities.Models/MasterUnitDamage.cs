/*
 * Lookup entity holding one unit damage name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterUnitDamage : BaseEntity
    {
        public string? Name { get; set; }
    }
}
