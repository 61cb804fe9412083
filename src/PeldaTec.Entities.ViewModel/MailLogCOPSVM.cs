/*
 * Carries the mail UID used to create a mail log row.
 */
namespace PeldaTec.Entities.ViewModel
{
    public class CreateMailLogCOPSVM
    {
        public string? MailUID { get; set; }
    }
}
