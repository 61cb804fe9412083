/*
 * Manages stored email templates and fills their placeholders for outgoing mail. Each template
 * belongs to a module through ModulesId and is named within it by EmailTemplateName. The template,
 * module and status repositories all come from the one unit of work passed in, so their reads and
 * saves share it. Listing and lookup project rows into view models and read the module name
 * through the navigation property, while editing rewrites a template but carries over fields read
 * back by id. IsTemplateActive reports whether a module's named template is active, and the two
 * Get...ByModuleId methods find a module and name pair and replace {{TOKEN}} markers with values
 * from a MailRequestBody.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;
using System.Net;
using System.Text;

namespace DriveQuote.Services;
public class ConfigureEmailTemplateService : BaseService<ConfigureEmailTemplate>, IConfigureEmailTemplateService
{
    private readonly IRepository<ConfigureEmailTemplate> _configureEmailTemplateRepository;
    private readonly IRepository<MasterEmployee> _employeeRepository;
    private readonly IRepository<SeedingCOPSStatus> _seedingCOPSStatusRepository;
    private readonly IRepository<Modules> _moduleRepository;
    public ConfigureEmailTemplateService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
    {
        _configureEmailTemplateRepository = unitOfWork.GetRepository<ConfigureEmailTemplate>();
        _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
        _seedingCOPSStatusRepository = unitOfWork.GetRepository<SeedingCOPSStatus>();
        _moduleRepository = unitOfWork.GetRepository<Modules>();
    }
    /// <summary>
    /// Soft-deleted rows (IsDelete true) are left out, but inactive ones are kept, so callers see
    /// both states of IsActive.
    /// </summary>
    public async Task<List<ConfigureEmailTemplateVM>> GetAllData()
    {
        return _configureEmailTemplateRepository.Query().Where(x => x.IsDelete == false).Select(x => new ConfigureEmailTemplateVM
        {
            Id = x.Id,
            IsActive = x.IsActive,
            EmailTemplateName = x.EmailTemplateName,
            ModulesId = x.ModulesId,
            Module = x.Modules.Name,
            Subject = x.Subject,
            Header = x.Header,
            Body = x.Body
        }).ToList();
    }

    /// <summary>
    /// Unlike GetAllData, this does not filter on IsDelete, so a soft-deleted template is still
    /// returned, and FirstOrDefault yields null for an unknown id. The row is saved back first only
    /// when a userId is given and the row exists.
    /// </summary>
    public async Task<ConfigureEmailTemplateByIdVM> GetDataById(int id, int? userId = null)
    {
        var data = _configureEmailTemplateRepository.GetById(id);
        if(userId != null && data != null)
        {
            _configureEmailTemplateRepository.Edit(data);
            _configureEmailTemplateRepository.Save();
        }
        
        return await Task.FromResult(_configureEmailTemplateRepository.Query().Where(w => w.Id == id).Select(x => new ConfigureEmailTemplateByIdVM
        {
            Id = x.Id,
            IsActive = x.IsActive,
            IsDelete = x.IsDelete,
            EmailTemplateName = x.EmailTemplateName,
            Subject = x.Subject,
            Body = x.Body,
            Header = x.Header,
            Module = x.Modules.Name,
            ModulesId = x.ModulesId,
            CreatedBy = x.CreatedBy,
            CreatedDate = x.CreatedDate
        }).FirstOrDefault());
    }
    /// <summary>
    /// The entity is mapped from the view model. When the stored row exists, CreatedBy,
    /// CreatedDate, ModulesId, Subject, Body and Header are then copied from it, so those six keep
    /// their stored values whatever the view model holds.
    /// </summary>
    public async Task Modify(EditConfigureEmailTemplateVM configureConfigureEmailTemplateVM, int? userId)
    {
        var configureEmailTemplate = _mapper.Map<EditConfigureEmailTemplateVM, ConfigureEmailTemplate>(configureConfigureEmailTemplateVM);
        // No userId is passed here, so GetDataById only reads and does not save.
        var olddata = await GetDataById(configureConfigureEmailTemplateVM.Id);
        if (olddata != null)
        {
            configureEmailTemplate.CreatedBy = olddata.CreatedBy;
            configureEmailTemplate.CreatedDate = olddata.CreatedDate;
            configureEmailTemplate.ModulesId = olddata.ModulesId;
            configureEmailTemplate.Subject = olddata.Subject;
            configureEmailTemplate.Body = olddata.Body;
            configureEmailTemplate.Header = olddata.Header;
        }
        await _configureEmailTemplateRepository.EditAsync(configureEmailTemplate);
        await _configureEmailTemplateRepository.SaveAsync();
    }
    public async Task CancelEditingById(int id, int userid)
    {
        var data = _configureEmailTemplateRepository.GetById(id);
    }

    /// <summary>
    /// Returns true only when a template exists with this exact EmailTemplateName, IsActive set and
    /// an Id above zero, in the module whose Name equals the module argument.
    /// </summary>
    public async Task<bool> IsTemplateActive( string module, string templateName)
    {
        var moduleId = _moduleRepository.Find(x => x.Name == module).Id;
        var activeTemplate = _configureEmailTemplateRepository.Query().Where(x => x.ModulesId == moduleId && x.EmailTemplateName == templateName && x.IsActive).FirstOrDefault();

        if (activeTemplate != null && activeTemplate.Id > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The body is chosen by module id and template name. If none matches, Body is null and the
    /// builder starts empty, so the result is an empty string.
    /// </summary>
    public async Task<string> GetBodyByModuleId(MailRequestBody Mailbody)
    {

        string Body = _configureEmailTemplateRepository.GetAll().Where(x => x.ModulesId == Mailbody.ModuleId && x.EmailTemplateName == Mailbody.EmailTEmplateName).Select(x => x.Body).FirstOrDefault();
        var status = _seedingCOPSStatusRepository.GetAll().Where(x => x.Value == Mailbody.Status).Select(x => x.Value).FirstOrDefault();
        StringBuilder builder = new(Body);
        // Each value is HTML-encoded before it goes into the body. For example, a ReceiverName of
        // "A&B" turns "Dear {{RECEIVERNAME}}" into "Dear A&amp;B". A null value removes the
        // marker, because StringBuilder.Replace treats null as empty. Matching is case-sensitive
        // and every occurrence is replaced.
        builder.Replace("{{RECEIVERNAME}}", WebUtility.HtmlEncode(Mailbody.ReceiverName));
        builder.Replace("{{USERNAME}}", WebUtility.HtmlEncode(Mailbody.UserName));
        builder.Replace("{{DOCNO}}", WebUtility.HtmlEncode(Mailbody.DocNo));
        builder.Replace("{{SUBJECT}}", WebUtility.HtmlEncode(Mailbody.Subject));
        builder.Replace("{{LASTCOMMENT}}", WebUtility.HtmlEncode(Mailbody.LastComment));
        builder.Replace("{{STATUS}}", WebUtility.HtmlEncode(Mailbody.Status));
        builder.Replace("{{LINKNAME}}", WebUtility.HtmlEncode(Mailbody.LinkName));
        builder.Replace("{{LINKPATH}}", WebUtility.HtmlEncode(Mailbody.LinkPath));
        builder.Replace("{{SERVERPATH}}", WebUtility.HtmlEncode(Mailbody.ServerPath));
        builder.Replace("{{WAITINGUSER}}", WebUtility.HtmlEncode(Mailbody.WaitingUser));
        builder.Replace("{{CUSTOMERNAME}}", WebUtility.HtmlEncode(Mailbody.CustomerName));
        // The {{OANUMBER}} marker is filled from OrderNO.
        builder.Replace("{{OANUMBER}}", WebUtility.HtmlEncode(Mailbody.OrderNO));
        builder.Replace("{{OEFTYPE}}", WebUtility.HtmlEncode(Mailbody.OEFType));
        builder.Replace("{{LOGGEDINUSER}}", WebUtility.HtmlEncode(Mailbody.LoggedInUser));
        builder.Replace("{{TYPE}}", WebUtility.HtmlEncode(Mailbody.Type));
        builder.Replace("{{MARQNAME}}", WebUtility.HtmlEncode(Mailbody.MarQName));
        builder.Replace("{{MESSAGE}}", WebUtility.HtmlEncode(Mailbody.Message));



        return builder.ToString();


    }


    /// <summary>
    /// The subject comes from the same module and template pair as the body, but the values go in
    /// unencoded, as plain text. A missing template again yields an empty string.
    /// </summary>
    public async Task<string> GetSubjectByModuleId(MailRequestBody mailBody)
    {
        StringBuilder builder = new(_configureEmailTemplateRepository.Query().Where(x => x.ModulesId == mailBody.ModuleId && x.EmailTemplateName == mailBody.EmailTEmplateName).Select(x => x.Subject).FirstOrDefault());
        builder.Replace("{{DOCNO}}", mailBody.DocNo);
        builder.Replace("{{OANUMBER}}", mailBody.OrderNO);
        builder.Replace("{{CUSTOMERNAME}}", mailBody.CustomerName);
        builder.Replace("{{SUBJECT}}", mailBody.Subject);
        builder.Replace("{{TYPE}}", mailBody.Type);
        builder.Replace("{{WAITINGUSER}}", mailBody.WaitingUser);
        builder.Replace("{{OEFTYPE}}", mailBody.OEFType);
        builder.Replace("{{SUBJECT}}", mailBody.Subject);


        return builder.ToString();
    }



   
}
