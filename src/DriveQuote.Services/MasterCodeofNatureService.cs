/*
 * Stores and reads code-of-nature master records through repositories from a unit of work, and
 * maps view models to entities with AutoMapper. Edits use a soft lock held in EditingBy.
 * GetDataById, when given a user id, claims the record if no one holds it, and CancelEditingById
 * releases it only for the holder. Modify reloads the stored record so its creation audit fields
 * carry over to the mapped entity. The listing methods skip records flagged as deleted.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Entities.Models;
namespace DriveQuote.Services
{
    public class MasterCodeofNatureService : BaseService<MasterCodeofNature>, IMasterCodeofNatureService
    {
        private readonly IRepository<MasterCodeofNature> _masterCodeofNatureRepository;
        /// <summary>
        /// Used only to turn the EditingBy user id into a display name.
        /// </summary>
        private readonly IRepository<User> _userRepository;
        public MasterCodeofNatureService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            this._masterCodeofNatureRepository = unitOfWork.GetRepository<MasterCodeofNature>();
            _userRepository= unitOfWork.GetRepository<User>();
        }
        public async Task Create(CreateMasterCodeofNatureVM masterCodeofNatureVM, int? userid)
        {
            //Map ViewModel to Model (automapper)
            MasterCodeofNature masterCodeofNature = _mapper.Map<MasterCodeofNature>(masterCodeofNatureVM);
            // This is local server time, not UTC, and CreatedBy may be null when no user is known.
            masterCodeofNature.CreatedDate = DateTime.Now;
            masterCodeofNature.CreatedBy = userid;
            await _masterCodeofNatureRepository.AddAsync(masterCodeofNature);
            await _masterCodeofNatureRepository.SaveAsync();
        }

        public async Task Modify(EditMasterCodeofNatureVM masterCodeofNatureVM, int? userid)
        {

            //Map ViewModel to Model (automapper)
            MasterCodeofNature codeofNature = _mapper.Map<MasterCodeofNature>(masterCodeofNatureVM);
            codeofNature.ModifiedBy = userid;
            // No user id is passed, so this lookup never claims the edit lock.
            var existingData = await GetDataById(masterCodeofNatureVM.Id);
            if (existingData != null)
            {
                codeofNature.CreatedBy = existingData.CreatedBy;
                codeofNature.CreatedDate = existingData.CreatedDate;
            }
            await _masterCodeofNatureRepository.EditAsync(codeofNature);
            await _masterCodeofNatureRepository.SaveAsync();
        }
        public async Task<List<ViewMasterCodeofNatureVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Rows come newest first by Id, and null dates stay null instead of being formatted.
            return _masterCodeofNatureRepository
                    .Query().Where(x => !x.IsDelete)
                    .OrderByDescending(x => x.Id)
                    .Select(x => new ViewMasterCodeofNatureVM
                    {
                        Id = x.Id,
                        IsActive = x.IsActive,
                        Name = x.Name,
                        CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                        ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                    })
                    .ToList();
        }
        public async Task<MasterCodeofNatureVM> GetDataById(int id,int? userid=null)
        {

            var result =  _masterCodeofNatureRepository.GetById(id);
            // The lock is taken only when no one holds it. With EditingBy null and userid 7, it
            // becomes 7 and is saved at once; a later call with userid 9 leaves 7 in place.
            if (userid.HasValue && result != null)
            {
                if (result.EditingBy.HasValue == false)
                {
                    result.EditingBy = userid;
                    _masterCodeofNatureRepository.Edit(result);
                    _masterCodeofNatureRepository.Save();
                }
                
            }
            var masterCodeofNatureVM = _mapper.Map<MasterCodeofNatureVM>(result);
            // When EditingBy is null, no user matches, so EditingByName stays null.
            if (masterCodeofNatureVM != null)
                masterCodeofNatureVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x=>x.FirstName+" " +x.LastName).FirstOrDefault();
            return await Task.FromResult(masterCodeofNatureVM);
        }
        public async Task CancelEditingById(int id, int userid)
        {

            var result = _masterCodeofNatureRepository.GetById(id);
            // Only the lock holder can release it; for any other user, EditingBy is left
            // unchanged.
            if (result != null && result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterCodeofNatureRepository.EditAsync(result);
                await _masterCodeofNatureRepository.SaveAsync();
            }


        }
        public async Task<List<SelectionDataVM>> GetAllCodeofNatureList()
        {
            // Returns only active, undeleted records, as Id and name pairs sorted by name for
            // selection lists.
            return _masterCodeofNatureRepository.FindAll(x=>x.IsDelete == false && x.IsActive ==true).Select(x => new SelectionDataVM()
            {
                Id = x.Id,
                Value = x.Name
            }).OrderBy(x=>x.Value).ToList();
        }
    }
}
