/*
 * Lookup entity holding one shipment mode name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterShipmentMode : BaseEntity
    {
        public string? Name { get; set; }
    }
}
