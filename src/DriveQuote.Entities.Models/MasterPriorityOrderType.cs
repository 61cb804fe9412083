/*
 * Lookup entity holding one priority order type as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterPriorityOrderType : BaseEntity
    {
        public string? Type { get; set; }
    }
}
