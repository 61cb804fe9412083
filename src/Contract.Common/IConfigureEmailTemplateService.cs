/*
 * Extends the generic service for ConfigureEmailTemplate with listing, editing, activity checks
 * and the building of mail body and subject text from a MailRequestBody.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace Contract.Common
{
    public interface IConfigureEmailTemplateService : IBaseService<ConfigureEmailTemplate>
    {
        Task<List<ConfigureEmailTemplateVM>> GetAllData();
        Task<ConfigureEmailTemplateByIdVM> GetDataById(int id, int? userId = null);
        Task Modify(EditConfigureEmailTemplateVM configureConfigureEmailTemplateVM, int? userId);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Templates are identified here by module and template name strings, not by an id.
        /// </summary>
        Task<bool> IsTemplateActive(string module, string templateName);
        Task<string> GetBodyByModuleId(MailRequestBody Mailbody);
        Task<string> GetSubjectByModuleId(MailRequestBody mailBody);
    }
}
