/*
 * Stores and manages records that pair a document type with a final approver, using repositories
 * taken from the unit of work. Create and Modify map view models to entities and stamp audit
 * fields. Modify reads the stored record first so that its creation fields survive the edit.
 * GetDataById can also claim a record for editing by setting EditingBy when it is empty, and
 * CancelEditingById releases that claim only for the same user. GetAllData lists the records not
 * marked deleted, highest Id first, with their dates formatted as text.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Microsoft.AspNetCore.Http;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterDocumentFinalApproverService : BaseService<MasterDocumentFinalApprover>, IMasterDocumentFinalApproverService
    {
        private readonly IRepository<MasterDocumentFinalApprover> _masterDocumentFinalApproverRepository;
        private readonly IRepository<User> _userRepository;

        public MasterDocumentFinalApproverService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterDocumentFinalApproverRepository = unitOfWork.GetRepository<MasterDocumentFinalApprover>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task Create(CreateMasterDocumentFinalApproverVM createMasterDocumentFinalApproverVM, int? userid)
        {
            var masterDocumentFinalApprover = _mapper.Map<MasterDocumentFinalApprover>(createMasterDocumentFinalApproverVM);
            masterDocumentFinalApprover.CreatedBy = userid;
            masterDocumentFinalApprover.CreatedDate= DateTime.Now;            
            await _masterDocumentFinalApproverRepository.AddAsync(masterDocumentFinalApprover);
            await _masterDocumentFinalApproverRepository.SaveAsync();
        }

        public async Task Modify(EditMasterDocumentFinalApproverVM editMasterDocumentFinalApproverVM, int? userid)
        {
            var finalApprover = _mapper.Map<MasterDocumentFinalApprover>(editMasterDocumentFinalApproverVM);
            finalApprover.ModifiedBy = userid;
            // This call passes no user id, so it never claims the edit lock. It only supplies the
            // stored CreatedBy and CreatedDate, so the edit keeps them instead of whatever the
            // mapping produced.
            var tempApprover = await GetDataById(editMasterDocumentFinalApproverVM.Id);
            if (tempApprover != null)
            {
                finalApprover.CreatedBy = tempApprover.CreatedBy;
                finalApprover.CreatedDate = tempApprover.CreatedDate;
            }
            await _masterDocumentFinalApproverRepository.EditAsync(finalApprover);
            await _masterDocumentFinalApproverRepository.SaveAsync();
        }

        public async Task<List<ViewMasterDocumentFinalApproverVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Soft-deleted rows are filtered out, and descending Id order puts the highest Id
            // first: Ids 3, 7, 5 come back as 7, 5, 3. Null dates stay null rather than being
            // formatted.
            return _masterDocumentFinalApproverRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterDocumentFinalApproverVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                DocumentType = x.DocumentType,
                FinalApprover = x.FinalApprover,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
            }).OrderByDescending(x => x.Id).ToList();
        }
        public async Task<MasterDocumentFinalApproverVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterDocumentFinalApproverRepository.GetById(id);           
            // A claim is made only when a user id is given and the record exists. If another user
            // already holds EditingBy, it is left unchanged, so the first claimer keeps the lock
            // until it is released.
            if (userid != null && result != null)
            {
                if(result.EditingBy == null) {
                    result.EditingBy = userid;
                    _masterDocumentFinalApproverRepository.Edit(result);
                    _masterDocumentFinalApproverRepository.Save();
                }                
            }
            var data = new MasterDocumentFinalApproverVM();
            data = _mapper.Map<MasterDocumentFinalApproverVM>(result);
            // The name joins first and last name with a space. It is null when no user matches
            // EditingBy, which includes the case where no one is editing.
            data.EditingByName = await Task.FromResult(_userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault());
            return data;
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterDocumentFinalApproverRepository.GetById(id);
            // Only the user holding the claim can clear it; a call from any other user changes
            // nothing and saves nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterDocumentFinalApproverRepository.EditAsync(result);
                await _masterDocumentFinalApproverRepository.SaveAsync();
            }
        }
    }
}
