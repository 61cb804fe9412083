/*
 * Exercises CommonService against the shared database fixture and a temporary folder made for each
 * test. It covers zipping attachments named by virtual paths, rendering HTML or storing raw PDF
 * bytes as a module's flow conversion, out-of-office delegation chains, the designation and
 * due-date helpers, and the log of email processer runs. Every service call gets a new unit of
 * work, so a read after a write sees only what was saved. Files are written under the temporary
 * folder, and Dispose deletes it recursively.
 */
using System.IO.Compression;
using System.Text;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;
using UglyToad.PdfPig;

namespace DriveQuote.Tests
{
    public class CommonServiceTests : IClassFixture<DatabaseFixture>, IDisposable
    {
        private readonly DatabaseFixture _fixture;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own temporary
        /// directory, and Dispose removes it afterwards.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("drivequote-common-").FullName;

        public CommonServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// A new unit of work per call keeps each service call on its own context, so a later call
        /// cannot read state from an earlier one that was cached but not saved.
        /// </summary>
        private CommonService NewService() => new(_fixture.NewUnitOfWork(), _fixture.Mapper);

        private Task<T> Add<T>(T entity) where T : class => _fixture.Add(entity);

        /// <summary>
        /// The eight-character GUID suffix keeps module names distinct across tests that share the
        /// database, and with them the module folders and conversion rows.
        /// </summary>
        private async Task<Modules> AddModule() => await Add(new Modules { Name = "Flow" + Guid.NewGuid().ToString("N")[..8] });

        /// <summary>
        /// Reads through a fresh unit of work, so the assertion sees what the service saved for
        /// that header id.
        /// </summary>
        private List<DriveFlowConversionAttachments> Conversions(int headerId) =>
            _fixture.NewUnitOfWork().GetRepository<DriveFlowConversionAttachments>().FindAll(x => x.HeaderId == headerId).ToList();

        /// <summary>
        /// Passing an outOfOfficeUserId marks the employee out of office and names the delegate.
        /// Without one, the employee counts as in the office.
        /// </summary>
        private async Task<int> AddEmployee(int designationId, int? outOfOfficeUserId = null) =>
            (await Add(new MasterEmployee { MasterDesignationId = designationId, IsCOPSOutOfOffice = outOfOfficeUserId != null, OutOfOfficeUserId = outOfOfficeUserId })).Id;

        /// <summary>
        /// Writes the file physically under the files subfolder but returns its virtual form under
        /// /virtual/files/. CreateZipFiles has to map that back to disk using the virtual prefix.
        /// </summary>
        private string AttachmentFile(string name, string text)
        {
            Directory.CreateDirectory(Path.Combine(_folder, "files"));
            File.WriteAllText(Path.Combine(_folder, "files", name), text);
            return "/virtual/files/" + name;
        }

        [Fact]
        public async Task ZipsTheNamedAttachments()
        {
            var zip = new ZipAttachmentVM
            {
                DocumentNo = "Q-1",
                Files = new() { new() { FileName = "a.txt", FilePath = AttachmentFile("1.txt", "first") }, new() { FileName = "b.txt", FilePath = AttachmentFile("2.txt", "second") } }
            };

            // Zip entries are named by each FileName, not by the file on disk, so 1.txt appears as
            // a.txt and 2.txt as b.txt.
            var bytes = await NewService().CreateZipFiles(zip, _folder + "/", _folder, "/virtual/");

            using var archive = new ZipArchive(new MemoryStream(bytes));
            Assert.Equal(new[] { "a.txt", "b.txt" }, archive.Entries.Select(e => e.Name).OrderBy(n => n));
            Assert.Equal("second", new StreamReader(archive.GetEntry("b.txt")!.Open()).ReadToEnd());
        }

        [Fact]
        public async Task RefusesAnAttachmentOutsideTheFolder()
        {
            var attachments = Path.Combine(_folder, "attachments");
            Directory.CreateDirectory(attachments);
            AttachmentFile("secret.txt", "secret");
            // The .. segment leads to the files directory, which lies outside the attachments
            // folder passed below. The test expects UnauthorizedAccessException instead of the
            // file being read.
            var zip = new ZipAttachmentVM { DocumentNo = "Q-2", Files = new() { new() { FileName = "s.txt", FilePath = "/virtual/../files/secret.txt" } } };

            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => NewService().CreateZipFiles(zip, _folder + "/", attachments, "/virtual/"));
        }

        [Fact]
        public async Task WritesHtmlAsPdfInTheModuleFolderAndReplacesTheHeadersEarlierOne()
        {
            var module = await AddModule();
            var html = new StringBuilder("<html><head><title>t</title></head><body><h1>Drive flow D-7</h1><table><tr><td>Motor</td><td>4 kW &amp; brake</td></tr></table></body></html>");
            // An earlier conversion for header 70 is written first, so the second call can be
            // shown to replace it: only one row remains afterwards.
            await NewService().addFlowConversionFile(new StringBuilder("<p>earlier</p>"), _folder, "Uploads", module.Name, "D-7", 3, 70);

            // With the prefix Approval, the file becomes Uploads/<module>/D-7/Approval_D-7.pdf.
            // The returned FilePath is relative to the root folder.
            var result = await NewService().addFlowConversionFile(html, _folder, "Uploads", module.Name, "D-7", 3, 70, "Approval");

            Assert.Equal(Path.Combine("Uploads", module.Name, "D-7", "Approval_D-7.pdf"), result.FilePath);
            using (var pdf = PdfDocument.Open(Path.Combine(_folder, result.FilePath)))
            {
                // Joining the words of every page checks the rendered text, including that the
                // &amp; entity comes out as a plain ampersand.
                var text = string.Join(" ", pdf.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
                Assert.Equal("Drive flow D-7 Motor 4 kW & brake", text);
            }
            var stored = Assert.Single(Conversions(70));
            // The stored row holds the module id, the prefixed file name, validity Valid and
            // creating user 3.
            Assert.Equal((module.Id, "Approval_D-7.pdf", "Valid", 3), (stored.ModuleId, stored.FileName, stored.SeedingValidityTypeValue, stored.CreatedBy));
        }

        [Fact]
        public async Task StoresPdfBytesAsTheHeadersConversion()
        {
            var module = await AddModule();
            var bytes = Encoding.ASCII.GetBytes("%PDF-1.4 stand-in");

            // With no prefix given, the file name starts with the module name, so the bytes land
            // unchanged in <module>_C-9.pdf.
            var result = await NewService().addFlowConversionFilePdf(bytes, _folder, "Uploads", module.Name, "C-9", 4, 90);

            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(_folder, "Uploads", module.Name, "C-9", module.Name + "_C-9.pdf")));
            Assert.Equal(result.FilePath, Assert.Single(Conversions(90)).FilePath);
        }

        [Fact]
        public async Task ApprovalHelpersGiveTheEmployeeWhoIsInTheDesignationAndTheDueDate()
        {
            // Designation 12 and no delegate: the employee is in the office, so the out-of-office
            // lookup returns the same id.
            var employee = await AddEmployee(12);

            Assert.Equal(employee, await NewService().GetOutOfOfficeUser(employee));
            Assert.Equal(12, await NewService().GetDesignationofUser(employee));
            // Adding ten days from late February must roll the month over into March.
            Assert.Equal(new DateTime(2025, 3, 2), await NewService().AddDaysToDate(new DateTime(2025, 2, 20), 10));
        }

        [Fact]
        public async Task OutOfOfficeChainOfTwoLeadsToTheEmployeeWhoIsInAndEndsWhereItTurnsBack()
        {
            // Chain away → deputy → inOffice. Both away and deputy are out of office, so
            // resolution follows two hops to the employee who is in.
            var inOffice = await AddEmployee(1);
            var deputy = await AddEmployee(1, inOffice);
            var away = await AddEmployee(1, deputy);

            Assert.Equal(inOffice, await NewService().GetOutOfOfficeUser(away));

            var employees = _fixture.NewUnitOfWork().GetRepository<MasterEmployee>();
            // Pointing inOffice back at deputy closes a loop. The lookup must then stop at deputy
            // instead of following the chain round again.
            var first = employees.GetById(inOffice)!;
            (first.IsCOPSOutOfOffice, first.OutOfOfficeUserId) = (true, deputy);
            await employees.SaveAsync();
            Assert.Equal(deputy, await NewService().GetOutOfOfficeUser(inOffice));
        }

        [Fact]
        public async Task LastEmailProcesserRunIsTheLastSuccessfulOneElseNow()
        {
            var before = DateTime.Now;
            // No log has been written yet in this test, so the result must fall between the times
            // taken just before and just after the call.
            Assert.InRange((await NewService().GetLastEmailProcesserLog())!.Value, before, DateTime.Now);

            var success = EmailProcesserLogType.Success.ToString();
            await NewService().EmailProcesserLog(new EmailProcesserAudits { IsSucessful = true, logType = success, ProcessDate = new DateTime(2025, 1, 5) });
            await NewService().EmailProcesserLog(new EmailProcesserAudits { IsSucessful = true, logType = success, ProcessDate = new DateTime(2025, 1, 6) });
            // This later entry is failed and of type Error, so it is ignored, and the last
            // successful ProcessDate is returned.
            await NewService().EmailProcesserLog(new EmailProcesserAudits { IsSucessful = false, logType = "Error", ProcessDate = new DateTime(2025, 1, 7) });

            Assert.Equal(new DateTime(2025, 1, 6), await NewService().GetLastEmailProcesserLog());
        }
    }
}
