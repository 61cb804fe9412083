/*
 * Lookup entity holding one box type name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterBoxType : BaseEntity
    {
        public string? Name { get; set; }
    }
}
