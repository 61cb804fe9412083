/*
 * Logs one email: subject, body, addresses, whether it was sent, and a Msg text alongside.
 */
namespace Entities.Models
{
    public class EmailLogDetails : BaseEntity
    {
        public string? Subject { get; set; }
        public string? Body { get; set; }
        public bool IsEmailSent { get; set; }
        public string? SenderEmail { get; set; }
        public string? FromEmail { get; set; }
        public string? ToEmail { get; set; }
        public string? Msg { get; set; }
    }
}
