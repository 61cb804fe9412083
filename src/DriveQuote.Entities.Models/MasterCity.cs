/*
 * Lookup entity holding one city name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCity : BaseEntity
    {
        public string? Name { get; set; }
    }
}
