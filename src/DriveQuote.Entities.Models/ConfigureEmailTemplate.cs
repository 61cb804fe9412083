/*
 * Names an email template for one module through ModulesId, with subject, header and body text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class ConfigureEmailTemplate : BaseEntity
    {
        public string? EmailTemplateName { get; set; }
        public int ModulesId { get; set; }
        public Modules? Modules { get; set; }
        public string? Subject { get; set; }
        public string? Header { get; set; }
        public string? Body { get; set; }
    }
}
