/*
 * Tests the configuration services, each made through the base class's New<T>: e-mail templates
 * per module, login images ordered by sequence number, and tag contents that map a tag to a file
 * path. Each check reads back through a newly made service, so it sees saved state. Reading an
 * item with a user id reports that user as its editor, and CancelEditingById clears the editor
 * again.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;

namespace DriveQuote.Tests
{
    /// <summary>E-mail templates, login images and tag contents.</summary>
    public class ConfigureServiceTests : ServiceMasterTestBase
    {
        public ConfigureServiceTests(DatabaseFixture fixture) : base(fixture) { }

        private async Task<(Modules Module, ConfigureEmailTemplate Template)> AddTemplate(string name, bool active = true)
        {
            // Each template gets its own module, named with a unique tag, so lookups by module
            // name never collide across tests.
            var module = await Add(new Modules { Name = "Quotation " + Tag() });
            // Subject and body hold {{...}} placeholders that the service fills from the matching
            // MailRequestBody fields.
            var template = await Add(new ConfigureEmailTemplate
            {
                ModulesId = module.Id, EmailTemplateName = name, IsActive = active, CreatedBy = 3, CreatedDate = DateTime.Now, Header = "Drive quote",
                Subject = "Quotation {{DOCNO}} for {{CUSTOMERNAME}}", Body = "<p>Dear {{RECEIVERNAME}}, {{DOCNO}} is {{STATUS}}.</p>",
            });
            return (module, template);
        }

        [Fact]
        public async Task MaintainsEmailTemplatesKeepingTheirText()
        {
            var (module, template) = await AddTemplate("Approved");
            Assert.Contains(await New<ConfigureEmailTemplateService>().GetAllData(), t => t.Id == template.Id && t.Module == module.Name);

            // The edit sends only the name and IsActive. The assertion below checks that subject,
            // body, header, module and creator survive untouched.
            await New<ConfigureEmailTemplateService>().Modify(new EditConfigureEmailTemplateVM { Id = template.Id, EmailTemplateName = "Approved", IsActive = false }, 9);

            var stored = await New<ConfigureEmailTemplateService>().GetDataById(template.Id, 9);
            Assert.False(stored.IsActive);
            Assert.Equal((template.Subject, template.Body, template.Header, module.Name, 3), (stored.Subject, stored.Body, stored.Header, stored.Module, stored.CreatedBy));
        }

        [Fact]
        public async Task BodyAndSubjectAreTheModulesTemplateFilledIn()
        {
            var (module, _) = await AddTemplate("Approved");
            // The receiver name contains an ampersand; the filled body must carry it as &amp;.
            var mail = new MailRequestBody { ModuleId = module.Id, EmailTEmplateName = "Approved", ReceiverName = "Ravi & Co", DocNo = "Q-12", Status = "Approved", CustomerName = "Acme" };

            Assert.Equal("<p>Dear Ravi &amp; Co, Q-12 is Approved.</p>", await New<ConfigureEmailTemplateService>().GetBodyByModuleId(mail));
            Assert.Equal("Quotation Q-12 for Acme", await New<ConfigureEmailTemplateService>().GetSubjectByModuleId(mail));
        }

        [Fact]
        public async Task OnlyAnActiveTemplateIsActive()
        {
            var (module, _) = await AddTemplate("Approved");
            // The inactive Rejected template belongs to a second module. The first module has no
            // Rejected template at all, so both lookups below are false.
            var (other, _) = await AddTemplate("Rejected", active: false);

            Assert.True(await New<ConfigureEmailTemplateService>().IsTemplateActive(module.Name!, "Approved"));
            Assert.False(await New<ConfigureEmailTemplateService>().IsTemplateActive(module.Name!, "Rejected"));
            Assert.False(await New<ConfigureEmailTemplateService>().IsTemplateActive(other.Name!, "Rejected"));
        }

        [Fact]
        public async Task MaintainsLoginImagesInSequence()
        {
            // Created in reverse order; GetAllData must return them by SequenceNo, first and then
            // second.
            await New<ConfigureLoginImageService>().Create(new CreateConfigureLoginImageVM { SequenceNo = 2 }, 7, "login/second.png");
            await New<ConfigureLoginImageService>().Create(new CreateConfigureLoginImageVM { SequenceNo = 1 }, 7, "login/first.png");
            var all = await New<ConfigureLoginImageService>().GetAllData();
            Assert.Equal(new[] { "login/first.png", "login/second.png" }, all.Select(i => i.FilePath));
            var id = all[1].Id;

            var user = await AddUser();
            // Reading with a user id records that user as the editor, and EditingByName gives that
            // user's name.
            Assert.Equal("Asha Rao", (await New<ConfigureLoginImageService>().GetDataById(id, user.Id)).EditingByName);
            await New<ConfigureLoginImageService>().CancelEditingById(id, user.Id);
            // Reading with null takes no lock, so EditingBy shows that the cancel took effect.
            Assert.Null((await New<ConfigureLoginImageService>().GetDataById(id, null)).EditingBy);

            // Modify replaces the file path and sets ModifiedBy to 9, while SequenceNo 2 and
            // CreatedBy 7 from the create remain.
            await New<ConfigureLoginImageService>().Modify(new EditConfigureLoginImageVM { Id = id, IsActive = true }, 9, "login/new.png");
            var stored = await New<ConfigureLoginImageService>().GetDataById(id, null);
            Assert.Equal(("login/new.png", 2, 7, 9, true), (stored.FilePath, stored.SequenceNo, stored.CreatedBy, stored.ModifiedBy, stored.IsActive));
        }

        [Fact]
        public async Task MaintainsTagContentsKeepingTheirTag()
        {
            var tag = Tag();
            // B is created before A so that the ordering by tag is tested. The filter on the
            // unique suffix hides tags left by other tests.
            await New<ConfigureTagContentService>().Create(new CreateConfigureTagContentVM { Tag = "B" + tag }, 7, "tags/b.html");
            await New<ConfigureTagContentService>().Create(new CreateConfigureTagContentVM { Tag = "A" + tag }, 7, "tags/a.html");
            var all = (await New<ConfigureTagContentService>().GetAllData()).Where(t => t.Tag!.EndsWith(tag)).ToList();
            Assert.Equal(new[] { "A" + tag, "B" + tag }, all.Select(t => t.Tag));

            var user = await AddUser();
            Assert.Equal("Asha Rao", (await New<ConfigureTagContentService>().GetDataById(all[0].Id, user.Id)).EditingByName);
            await New<ConfigureTagContentService>().CancelEditingById(all[0].Id, user.Id);
            // The edit sends no tag, yet the stored tag stays. Only the path and ModifiedBy
            // change, and the lock cancelled above stays null.
            await New<ConfigureTagContentService>().Modify(new EditConfigureTagContentVM { Id = all[0].Id }, 9, "tags/a2.html");

            var stored = await New<ConfigureTagContentService>().GetDataById(all[0].Id, null);
            Assert.Equal(("A" + tag, "tags/a2.html", 7, 9, (int?)null), (stored.Tag, stored.FilePath, stored.CreatedBy, stored.ModifiedBy, stored.EditingBy));
        }

        [Fact]
        public async Task FilePathIsFoundByTag()
        {
            var tag = Tag();
            await New<ConfigureTagContentService>().Create(new CreateConfigureTagContentVM { Tag = tag }, 7, "tags/footer.html");

            Assert.Equal("tags/footer.html", await New<ConfigureTagContentService>().GetFilePathByTag(tag));
            // An unknown tag yields null.
            Assert.Null(await New<ConfigureTagContentService>().GetFilePathByTag("missing " + tag));
        }
    }
}
