/*
 * Tests MailService.SendEmailAsync against a real SMTP listener from the SmtpServer library on a
 * loopback port, then reads the EmailLogDetails row the service writes, found by its unique
 * subject. Inbox keeps each received message and whether its session was secured.
 * TrustedCertificate gives the listener a self-signed certificate and sets the ServicePointManager
 * validation callback to accept only that certificate's hash. Settings fix AttachmentSize at 10
 * and can add a domain filter, so the attachment and domain rules can be checked. The failure
 * tests use a free port where nothing listens.
 */
using System.Buffers;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Microsoft.AspNetCore.Http;
using MimeKit;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using SmtpServer;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace DriveQuote.Tests
{
    public class MailServiceTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public MailServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>Keeps each message the SMTP listener receives.</summary>
        private class Inbox : MessageStore
        {
            /// <summary>
            /// Each entry pairs the parsed message with the IsSecure flag of its session's pipe at
            /// the time it was saved.
            /// </summary>
            public List<(MimeMessage Message, bool Encrypted)> Messages { get; } = new();

            public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                // The sequence is copied into an array so MimeKit can parse it, and the Ok
                // response accepts the message.
                Messages.Add((MimeMessage.Load(new MemoryStream(buffer.ToArray())), context.Pipe.IsSecure));
                return Task.FromResult(SmtpResponse.Ok);
            }
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose an unused port, which is read back before the
        /// listener is stopped so the port can be reused.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// DomainVerify stays null unless a filter is given, and AttachmentSize is 10, against
        /// which the 10- and 11-byte test files are judged.
        /// </summary>
        private static MailSettingsVM Settings(int port, string? domains = null) => new() { Server = "127.0.0.1", Port = port, SenderEmail = "quotes@drive.example", DomainVerify = domains, AttachmentSize = 10 };

        /// <summary>
        /// The file holds size zero bytes, and its name serves as both the form field name and the
        /// file name.
        /// </summary>
        private static IFormFile File(string name, int size) => new FormFile(new MemoryStream(new byte[size]), 0, size, name, name) { Headers = new HeaderDictionary(), ContentType = "application/octet-stream" };

        private async Task<EmailLogDetails> Send(MailRequest request, MailSettingsVM settings)
        {
            // A new GUID subject is written onto the request and then used to find the matching
            // log row, so rows from other tests cannot match.
            var subject = request.Subject = "Quote " + Guid.NewGuid();
            // UserId 3 is the value later expected as the log's CreatedBy.
            await new MailService(_fixture.NewUnitOfWork(), _fixture.Mapper).SendEmailAsync(request, settings, new MailRequestBody { FromEmail = "asha@drive.example", UserId = 3 });
            return _fixture.NewUnitOfWork().GetRepository<EmailLogDetails>().Find(x => x.Subject == subject);
        }

        /// <summary>A certificate for 127.0.0.1, made for the listener; the client trusts this one alone.</summary>
        private static X509Certificate2 TrustedCertificate()
        {
            var request = new CertificateRequest("CN=127.0.0.1", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            // The certificate is round-tripped through PKCS#12 so the listener gets it loaded with
            // its private key. It is valid from a day before now to a day after.
            var certificate = X509CertificateLoader.LoadPkcs12(request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)).Export(X509ContentType.Pfx), null);
#pragma warning disable SYSLIB0014
            // A null or different certificate gives false; only an equal hash string passes.
            ServicePointManager.ServerCertificateValidationCallback = (_, received, _, _) => received?.GetCertHashString() == certificate.GetCertHashString();
#pragma warning restore SYSLIB0014
            return certificate;
        }

        [Fact]
        public async Task SendsTheMailEncryptedWithTheAttachmentsWithinTheSizeAndLogsIt()
        {
            var port = FreePort();
            var inbox = new Inbox();
            var provider = new SmtpServer.ComponentModel.ServiceProvider();
            provider.Add(inbox);
            using var stop = new CancellationTokenSource();
            // Giving the endpoint a certificate lets the session switch to TLS, which Inbox
            // records as Encrypted.
            var server = new SmtpServer.SmtpServer(new SmtpServerOptionsBuilder().ServerName("localhost").Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, port)).Certificate(TrustedCertificate())).Build(), provider);
            // StartAsync is not awaited, so the server keeps running while Send works until the
            // token is cancelled.
            var running = server.StartAsync(stop.Token);

            // With a limit of 10, small.pdf (10 bytes) should be attached and large.pdf (11 bytes)
            // dropped, and the recipient matches the @plant.example filter.
            var log = await Send(new MailRequest { ToEmail = "buyer@plant.example", Body = "<p>Offer</p>", Attachments = new() { File("small.pdf", 10), File("large.pdf", 11) } }, Settings(port, "@plant.example"));

            // Send has already returned, so the message is stored before the server is stopped.
            stop.Cancel();
            var (mail, encrypted) = Assert.Single(inbox.Messages);
            Assert.True(encrypted);
            Assert.Equal("buyer@plant.example", mail.To.Mailboxes.Single().Address);
            Assert.Equal(log.Subject, mail.Subject);
            Assert.Equal("small.pdf", ((MimePart)Assert.Single(mail.Attachments)).FileName);
            Assert.True(log.IsEmailSent);
            Assert.Equal("Success", log.Msg);
            Assert.Equal(3, log.CreatedBy);
        }

        [Fact]
        public async Task SkipsAndLogsMailWithoutAddressOrOutsideTheDomains()
        {
            // No server is started here: both requests are expected to be refused before sending
            // and only logged.
            var noAddress = await Send(new MailRequest(), Settings(FreePort()));
            Assert.False(noAddress.IsEmailSent);
            Assert.Contains("ToEmail is NULL", noAddress.Msg);

            var outside = await Send(new MailRequest { ToEmail = "someone@elsewhere.example" }, Settings(FreePort(), "@plant.example"));
            Assert.False(outside.IsEmailSent);
            Assert.Contains("not match", outside.Msg);
        }

        [Fact]
        public async Task LogsTheErrorOfAFailedSend()
        {
            // Nothing listens on the chosen port, so the send fails, and the log must hold a
            // non-empty error text rather than Success.
            var log = await Send(new MailRequest { ToEmail = "buyer@plant.example", Body = "x" }, Settings(FreePort()));
            Assert.False(log.IsEmailSent);
            Assert.NotEqual("Success", log.Msg);
            Assert.False(string.IsNullOrEmpty(log.Msg));
        }
    }
}
