/*
 * Lookup entity holding one rejection reason type name.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterReasonOfRejectionType : BaseEntity
    {
        public string? Name { get; set; }
    }
}
