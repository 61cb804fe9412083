/*
 * Lookup entity holding one sales tax type as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterSalesTax : BaseEntity
    {
        public string? Type { get; set; }
    }
}
