/*
 * Manages nature root cause master records: creating and modifying them, listing them, and a
 * simple per-user editing lock. Create and Modify map view models to entities and stamp audit
 * fields. Modify reloads the stored row through GetDataById to keep its creation values.
 * GetDataById, when given a user id, claims a free record by setting EditingBy, and
 * CancelEditingById releases that claim only for the same user. Both list queries skip rows
 * flagged IsDelete.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PeldaTec.Entities.ViewModel;
using DriveQuote.Entities.ViewModel;
using Services.Common;
using DriveQuote.Services.Common;

using System.Linq.Dynamic.Core;

namespace PeldaTec.Services
{
    public class MasterNatureRootCauseService : BaseService<MasterNatureRootCause>, IMasterNatureRootCauseService
    {
        private readonly IRepository<MasterNatureRootCause> _masterNatureRootCauseRepository;
        /// <summary>
        /// Used only to look up the full name of the user who holds a record's editing lock.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterNatureRootCauseService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterNatureRootCauseRepository = unitOfWork.GetRepository<MasterNatureRootCause>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        public async Task Create(CreateMasterNatureRootCauseVM masterNatureRootCauseVM, int? userid)
        {
            var natureRootCause = _mapper.Map<MasterNatureRootCause>(masterNatureRootCauseVM);
            // Uses the server's local time, not UTC.
            natureRootCause.CreatedDate = DateTime.Now;
            natureRootCause.CreatedBy = userid;

            await _masterNatureRootCauseRepository.AddAsync(natureRootCause);
            await _masterNatureRootCauseRepository.SaveAsync();
        }
        public async Task Modify(EditMasterNatureRootCauseVM masterNatureRootCauseVM, int? userid)
        {
            // The mapped entity replaces the stored row as a whole, so the creation audit fields
            // are copied from the stored row below to keep them from being overwritten by the view
            // model's values.
            var natureRootCause = _mapper.Map<MasterNatureRootCause>(masterNatureRootCauseVM);
            natureRootCause.ModifiedBy = userid;
            // No user id is passed here, so this lookup never takes the editing lock.
            var entityUpdate = await GetDataById(masterNatureRootCauseVM.Id);
            if (entityUpdate != null)
            {
                natureRootCause.CreatedBy = entityUpdate.CreatedBy;
                natureRootCause.CreatedDate = entityUpdate.CreatedDate;
            }
            await _masterNatureRootCauseRepository.EditAsync(natureRootCause);
            await _masterNatureRootCauseRepository.SaveAsync();
        }
        public async Task<List<ViewMasterNatureRootCauseVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            // The filter and projection run in the query; null dates stay null, and the newest ids
            // come first.
            return _masterNatureRootCauseRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterNatureRootCauseVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,

                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).OrderByDescending(x => x.Id).ToList();
        }
        public async Task<MasterNatureRootCauseVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterNatureRootCauseRepository.GetById(id);
            if (userid != null && result != null)
            {
                // The lock is taken only when free; if another user holds it, EditingBy stays
                // unchanged and that user's name is returned below.
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterNatureRootCauseRepository.Edit(result);
                    _masterNatureRootCauseRepository.Save();
                }
            }
            var returnResult = _mapper.Map<MasterNatureRootCauseVM>(result);
            if (returnResult != null && result != null)
            {
                // With EditingBy null no user matches, so EditingByName ends up null.
                returnResult.EditingByName = _userRepository.Query()
               .Where(x => x.Id == result.EditingBy)
               .Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(returnResult);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterNatureRootCauseRepository.GetById(id);
            // Only the user holding the lock can release it; a call from anyone else changes
            // nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterNatureRootCauseRepository.EditAsync(result);
                await _masterNatureRootCauseRepository.SaveAsync();
            }
        }
        public async Task<List<SelectionDataVM>> GetAllNatureRootCauseList()
        {
            // Only rows that are both active and not deleted are offered, as Id/Value pairs sorted
            // by name.
            return _masterNatureRootCauseRepository.FindAll(w => w.IsDelete == false && w.IsActive)
            .Select(x => new SelectionDataVM { Id = x.Id, Value = x.Name })
            .OrderBy(x => x.Value).ToList();
        }
    }
}
