/*
 * Lookup entity holding one LR-endorsed name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterLREndorsed : BaseEntity
    {
        public string? Name { get; set; }
    }
}
