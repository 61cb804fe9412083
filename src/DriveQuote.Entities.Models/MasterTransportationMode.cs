/*
 * Lookup entity holding one transportation mode name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterTransportationMode : BaseEntity
    {
        public string? Name { get; set; }
    }
}
