/*
 * Records mail log rows through one repository. Create maps the incoming view model and stamps the
 * creator and time before saving. GetAllData lists rows not marked deleted, and
 * GetMailLogCOPSByMailUid reports whether a non-deleted row already carries a given mail UID.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using Services.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using PeldaTec.Entities.ViewModel;
using System.Linq;
using System;

namespace PeldaTec.Services
{
    public class MailLogCOPSService : BaseService<MailLogCOPS>, IMailLogCOPSService
    {
        private readonly IRepository<MailLogCOPS> _mailLogCOPSRepository;

        public MailLogCOPSService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _mailLogCOPSRepository = unitOfWork.GetRepository<MailLogCOPS>();
        }

        public async Task Create(CreateMailLogCOPSVM createMailLogCOPSVM, int? userid)
        {
            var data = _mapper.Map<MailLogCOPS>(createMailLogCOPSVM);
            // The audit fields are set here because the mapped view model does not supply them.
            data.CreatedBy = userid;
            data.CreatedDate = DateTime.Now;
            await _mailLogCOPSRepository.AddAsync(data);
            await _mailLogCOPSRepository.SaveAsync();
        }
        public Task<List<MailLogCOPS>> GetAllData()
        {
            var MailLogCOPSTbl = _mailLogCOPSRepository.FindAll(x => !x.IsDelete);
             // Runs synchronously and wraps the mapped list in a completed task.
             return Task.FromResult(_mapper.Map<List<MailLogCOPS>>(MailLogCOPSTbl).ToList());
        }
        public async Task<bool> GetMailLogCOPSByMailUid(string MailUid)
        {
            // Any stops at the first match, so callers can use this as a cheap existence check
            // before logging the same UID again.
            return _mailLogCOPSRepository.Query().Any(x => x.MailUID == MailUid && !x.IsDelete);
        }
    }
}
