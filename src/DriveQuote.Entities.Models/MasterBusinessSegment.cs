/*
 * Lookup entity holding one business segment name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterBusinessSegment : BaseEntity
    {
        public string? Name { get; set; }
    }
}
