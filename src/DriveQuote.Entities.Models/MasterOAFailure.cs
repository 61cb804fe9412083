/*
 * Lookup entity holding one OA failure type as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterOAFailure : BaseEntity
    {
        public string? Type { get; set; }
    }
}
