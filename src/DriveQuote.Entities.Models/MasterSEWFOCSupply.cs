/*
 * Lookup entity holding one FOC supply name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterSEWFOCSupply : BaseEntity
    {
        public string? Name { get; set; }
    }
}
