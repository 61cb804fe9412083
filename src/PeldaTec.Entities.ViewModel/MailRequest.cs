using Microsoft.AspNetCore.Http;

namespace PeldaTec.Entities.ViewModel
{
    public class MailRequest
    {
        public string? ToEmail { get; set; }
        public string? Subject { get; set; }
        public string? Body { get; set; }
        public List<IFormFile>? Attachments { get; set; }
    }

    public class MailSettingsVM
    {
        public string? Server { get; set; }
        public int Port { get; set; }
        public string? SenderEmail { get; set; }
        public string? UserName { get; set; }
        public string? Password { get; set; }
        /// <summary>Comma-separated addresses or domains that mail may go to; empty: any.</summary>
        public string? DomainVerify { get; set; }
        /// <summary>The largest attachment sent, in bytes.</summary>
        public long AttachmentSize { get; set; }
    }
}
