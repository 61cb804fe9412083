/*
 * Lookup entity holding one rejection name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterRejection : BaseEntity
    {
        public string? Name { get; set; }
    }
}
