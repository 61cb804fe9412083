/*
 * Material type text with a required decimal common term factor.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterMaterialType : BaseEntity
    {
        public string? Type { get; set; }
        public decimal CommonTermFactor { get; set; }
    }
}
