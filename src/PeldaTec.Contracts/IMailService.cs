/*
 * Sends a mail with the given settings and body; its base service works on EmailLogDetails
 * records.
 */
using Contract.Common;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMailService : IBaseService<EmailLogDetails>
    {
        Task SendEmailAsync(MailRequest mailRequest, MailSettingsVM mailSettings, MailRequestBody mailbody);
    }
}
