/*
 * Audit row recording whether an email processing run succeeded, its log type and its date.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class EmailProcesserAudits : BaseEntity
    {
        public bool IsSucessful { get; set; }
        public string? logType { get; set; }
        public DateTime? ProcessDate { get; set; }
    }
}
