/*
 * Lookup entity holding one material group as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterMaterialGroup : BaseEntity
    {
        public string? MaterialGroup { get; set; }
    }
}
