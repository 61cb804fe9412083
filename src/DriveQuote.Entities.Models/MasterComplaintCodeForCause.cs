/*
 * Lookup entity holding one complaint cause code as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterComplaintCodeForCause : BaseEntity
    {
        public string? Code { get; set; }
    }
}
