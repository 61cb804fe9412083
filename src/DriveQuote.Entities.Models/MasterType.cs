/*
 * Lookup entity holding one type name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterType : BaseEntity
    {
        public string? Name { get; set; }
    }
}
