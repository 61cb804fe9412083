/*
 * Lookup entity holding one code-of-nature name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCodeofNature : BaseEntity
    {
        public string? Name { get; set; }
    }
}
