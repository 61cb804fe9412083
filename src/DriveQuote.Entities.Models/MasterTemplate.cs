/*
 * Lookup entity holding one template name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterTemplate : BaseEntity
    {
        public string? TemplateName { get; set; }
    }
}
