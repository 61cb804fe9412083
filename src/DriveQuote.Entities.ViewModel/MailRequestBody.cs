/*
 * Groups the values passed with a mail request: module id, template name, receiver, document and
 * order details, link and server paths, sender and message text.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MailRequestBody
    {
        public int ModuleId { get; set; }
        public string? EmailTEmplateName { get; set; }
        public string? Status { get; set; }
        public string? ReceiverName { get; set; }
        public string? UserName { get; set; }
        public string? DocNo { get; set; }
        public string? Subject { get; set; }
        public string? LastComment { get; set; }
        public string? LinkName { get; set; }
        public string? LinkPath { get; set; }
        public string? ServerPath { get; set; }
        public string? WaitingUser { get; set; }
        public string? CustomerName { get; set; }
        public string? OrderNO { get; set; }
        public string? OEFType { get; set; }
        public string? LoggedInUser { get; set; }
        public string? Type { get; set; }
        public string? MarQName { get; set; }
        public string? Message { get; set; }
        public string? FromEmail { get; set; }
        /// <summary>
        /// UserId is the only nullable number here; ModuleId is a plain int and reads 0 when left
        /// unset.
        /// </summary>
        public int? UserId { get; set; }
    }
}
