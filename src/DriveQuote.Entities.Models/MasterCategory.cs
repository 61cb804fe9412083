/*
 * Lookup entity holding one category name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCategory : BaseEntity
    {
        public string? Name { get; set; }
    }
}
