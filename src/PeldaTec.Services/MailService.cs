/*
 * Sends one HTML email and records the outcome in the email log. SendEmailAsync first skips
 * requests with no recipient or with a domain outside the configured list, then turns uploads into
 * byte tuples. It sends through MailKit when the server is smtp.gmail.com and through
 * System.Net.Mail otherwise. Skipped, sent and failed attempts all end in EmailLogDetails, which
 * writes a log row with the message text and a sent flag, and sending errors are caught rather
 * than rethrown.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using MailKit.Security;
using Microsoft.AspNetCore.Http;
using MimeKit;
using Services.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Threading.Tasks;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services
{
    public class MailService : BaseService<EmailLogDetails>, IMailService
    {
        private readonly IRepository<User> _userRepository;
        private readonly IRepository<EmailLogDetails> _emailLogsDetailRepository;
        private readonly IRepository<MasterEmployee> _employeeRepository;

        public MailService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _userRepository = unitOfWork.GetRepository<User>();
            _emailLogsDetailRepository = unitOfWork.GetRepository<EmailLogDetails>();
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
        }

        public async Task SendEmailAsync(MailRequest mailRequest, MailSettingsVM mailSettings, MailRequestBody mailbody)
        {
            // The whole send sits inside the try, so a send failure, such as a bad address or an
            // SMTP error, becomes a log row with IsEmailSent false instead of reaching the caller.
            try
            {
                string msg = string.Empty;
                string ToEmail = string.Empty;
                bool isSent = false;
                if (string.IsNullOrEmpty(mailRequest.ToEmail))
                {
                    msg = "Skipped Email Address due to ToEmail is NULL";
                    isSent = false;
                    await EmailLogDetails(mailRequest, mailSettings, mailbody, msg, isSent);
                    return;
                }

                if (mailSettings.DomainVerify != null && mailSettings.DomainVerify.Contains('@'))
                {
                    // An address with no '@' makes index 1 out of range, and the catch logs that
                    // exception text.
                    var domain = mailRequest.ToEmail.Split('@')[1];
                    if (mailSettings.DomainVerify.Split(',').Any(x => x.Contains(domain))) { ToEmail = mailRequest.ToEmail; }
                    else
                    {
                        msg = "Skipped Email Address due to Domain " + mailSettings.DomainVerify + " not match with " + mailRequest.ToEmail;
                        isSent = false;
                        await EmailLogDetails(mailRequest, mailSettings, mailbody, msg, isSent);
                        return;
                    }
                }
                else
                {
                    ToEmail = mailRequest.ToEmail;
                }

                // Stays null when there are no attachments, so both send paths skip the attachment
                // step.
                List<Tuple<byte[], string, string>> attachesBytes = null;
                if (mailRequest.Attachments != null)
                {
                    attachesBytes = ConvertAttachments(mailRequest, mailSettings);

                }

                // send gmail
                if (mailSettings.Server != null && mailSettings.Server == "smtp.gmail.com")
                {

                    // The Gmail path uses MailKit with SSL from the moment of connecting. Each
                    // tuple supplies the attachment name, bytes and parsed content type.
                    var builder = new BodyBuilder();
                    builder.HtmlBody = mailRequest.Body;

                    if (attachesBytes != null)
                    {
                        attachesBytes.ForEach(x =>
                        {
                            builder.Attachments.Add(x.Item2, x.Item1, ContentType.Parse(x.Item3));
                        });
                    }

                    var message = new MimeMessage();
                    message.Sender = MailboxAddress.Parse(mailSettings.SenderEmail);
                    message.Body = builder.ToMessageBody();
                    message.To.Add(MailboxAddress.Parse(ToEmail));
                    message.Subject = mailRequest.Subject;

                    // using var disposes the client at the end of the block, after
                    // Disconnect(true) has ended the session.
                    using var smtp = new MailKit.Net.Smtp.SmtpClient();
                    smtp.Connect(mailSettings.Server, mailSettings.Port, SecureSocketOptions.SslOnConnect);
                    smtp.Authenticate(mailSettings.UserName, mailSettings.Password);
                    await smtp.SendAsync(message);
                    smtp.Disconnect(true);
                }
                else
                {
                    // Any other server goes through System.Net.Mail with EnableSsl on the
                    // configured host and port.
                    MailMessage email = new MailMessage();

                    email.From = new MailAddress(mailSettings.SenderEmail, mailSettings.SenderEmail, Encoding.Unicode);
                    email.To.Add(new MailAddress(ToEmail, "", Encoding.Unicode));

                    email.Subject = mailRequest.Subject;

                    email.IsBodyHtml = true;

                    email.Body = mailRequest.Body;

                    if (attachesBytes != null)
                    {
                        attachesBytes.ForEach(x =>
                        {
                            // Each attachment gets its own MemoryStream over its byte array.
                            Stream stream = new MemoryStream(x.Item1);
                            email.Attachments.Add(new Attachment(stream, x.Item2, x.Item3));
                        });
                    }

                    SmtpClient smtp = new SmtpClient();
                    smtp.EnableSsl = true;
                    smtp.Host = mailSettings.Server;
                    smtp.Port = mailSettings.Port;
                    smtp.Credentials = new System.Net.NetworkCredential(mailSettings.UserName, mailSettings.Password);
                    smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                    smtp.Send(email);
                }

                // Reached only when the chosen client returned without throwing.
                msg = "Success";
                isSent = true;
                await EmailLogDetails(mailRequest, mailSettings, mailbody, msg, isSent);
            }
            catch (Exception ex)
            {
                // If writing the log fails here, that exception escapes to the caller.
                bool isSent = false;
                await EmailLogDetails(mailRequest, mailSettings, mailbody, ex.Message, isSent);
            }
        }

        /// <summary>
        /// Reads each uploaded file fully into memory. Files larger than AttachmentSize bytes are
        /// left out with no log entry, and the email still goes with the rest. For example,
        /// AttachmentSize 1048576 keeps a 500000-byte file and drops a 2000000-byte one. Tuple
        /// order is bytes, file name, content type.
        /// </summary>
        private static List<Tuple<byte[], string, string>> ConvertAttachments(MailRequest mailRequest, MailSettingsVM mailSettings)
        {
            List<Tuple<byte[], string, string>> attachesBytes = new List<Tuple<byte[], string, string>>();

            if (mailRequest.Attachments != null)
            {
                foreach (IFormFile file in mailRequest.Attachments)
                {
                    byte[] getBytes;
                    if (file.Length <= mailSettings.AttachmentSize)
                    {
                        using (var ms = new MemoryStream())
                        {
                            file.CopyTo(ms);
                            getBytes = ms.ToArray();
                        }
                        attachesBytes.Add(new Tuple<byte[], string, string>(getBytes, file.FileName, file.ContentType));
                    }

                }
            }

            return attachesBytes;
        }

        private async Task EmailLogDetails(MailRequest mailRequest, MailSettingsVM mailSettings, MailRequestBody mailbody, string message, bool isEmailSent)
        {
            // Starts from fields mapped off mailbody, then overwrites the body, subject,
            // addresses, message and audit stamps. ToEmail is the requested address even when the
            // domain filter skipped it.
            var emaillog = _mapper.Map<EmailLogDetails>(mailbody);
            emaillog.Body = mailRequest.Body;
            emaillog.Subject = mailRequest.Subject;
            emaillog.IsEmailSent = isEmailSent;
            emaillog.SenderEmail = mailSettings.SenderEmail;
            emaillog.FromEmail = mailbody.FromEmail;
            emaillog.ToEmail = mailRequest.ToEmail;
            emaillog.Msg = message;
            emaillog.CreatedBy = mailbody.UserId;
            emaillog.CreatedDate = DateTime.Now;
            // Added and saved in one step, so the row is stored before SendEmailAsync returns.
            await _emailLogsDetailRepository.AddAsync(emaillog);
            await _emailLogsDetailRepository.SaveAsync();
        }
    }
}
