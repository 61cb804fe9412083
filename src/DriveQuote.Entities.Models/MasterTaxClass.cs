/*
 * Lookup entity holding one tax class name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterTaxClass : BaseEntity
    {
        public string? Name { get; set; }
    }
}
