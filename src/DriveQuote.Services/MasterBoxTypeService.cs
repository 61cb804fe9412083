/*
 * Manages box type records: creating and updating them from view models, listing non-deleted ones
 * for display, and listing active ones as id/name pairs. It also tracks which user is editing a
 * record. Reading a record with a user id claims its EditingBy slot if it is free, and
 * CancelEditingById releases it only for that same user. Modify reads the stored record first, so
 * the creation audit values survive the mapped overwrite.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;
using Contract.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;
using DriveQuote.Services.Common;
using System.Linq;
using Entities.Models;

namespace DriveQuote.Services
{
    public class MasterBoxTypeService : BaseService<MasterBoxType>, IMasterBoxTypeService
    {
        private readonly IRepository<MasterBoxType> _masterBoxTypeRepository;
        private readonly IRepository<User> _userRepository;

        public MasterBoxTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterBoxTypeRepository = unitOfWork.GetRepository<MasterBoxType>();
            _userRepository = unitOfWork.GetRepository<User>();
        }


        public async Task Create(CreateMasterBoxTypeVM masterBoxTypeVM, int? userid)
        {

            var BoxType = _mapper.Map<CreateMasterBoxTypeVM, MasterBoxType>(masterBoxTypeVM);
            // Creation time is local server time from DateTime.Now, and the creator is the given
            // user id, which may be null.
            BoxType.CreatedDate = DateTime.Now;
            BoxType.CreatedBy = userid;

            await _masterBoxTypeRepository.AddAsync(BoxType);
            await _masterBoxTypeRepository.SaveAsync();

        }


        public async Task Modify(EditMasterBoxTypeVM masterBoxTypeVM, int? userid)
        {
            var BoxType = _mapper.Map<EditMasterBoxTypeVM, MasterBoxType>(masterBoxTypeVM);

            BoxType.ModifiedBy = userid;
            // No user id is passed, so this lookup never claims the editing lock. It only supplies
            // the stored CreatedBy and CreatedDate, which the edit then keeps.
            var selectedBoxType = await GetDataById(masterBoxTypeVM.Id);
            if (selectedBoxType != null)
            {
                BoxType.CreatedBy = selectedBoxType.CreatedBy;
                BoxType.CreatedDate = selectedBoxType.CreatedDate;
            }

            await _masterBoxTypeRepository.EditAsync(BoxType);
            await _masterBoxTypeRepository.SaveAsync();

        }
        public async Task<List<ViewMasterBoxTypeVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Soft-deleted rows are left out. Each non-null date is formatted inside the
            // projection, null dates stay null, and the highest ids come first.
            var result = _masterBoxTypeRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterBoxTypeVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
            }).OrderByDescending(x => x.Id).ToList();
            return result;
        }

        public async Task<MasterBoxTypeVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterBoxTypeRepository.GetById(id);

            // The lock is claimed only when a user id is given and nobody holds it yet. A record
            // held by someone else is returned unchanged, and the holder's name is reported.
            if ((userid != null) && (result != null) && (result?.EditingBy == null))
            {
                result.EditingBy = userid;
                _masterBoxTypeRepository.Edit(result);
                _masterBoxTypeRepository.Save();
            }            

            var selectedRecordVM = _mapper.Map<MasterBoxTypeVM>(result);

            // The name is first and last name joined by a space, or null when no user matches, for
            // example when EditingBy is null.
            selectedRecordVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).
                Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(selectedRecordVM);
        }

        public async Task CancelEditingById(int id , int userid)
        {
            var result = _masterBoxTypeRepository.GetById(id);

            // Only the user holding the lock can release it; any other id leaves the record as it
            // is.
            if(result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterBoxTypeRepository.EditAsync(result);
                await _masterBoxTypeRepository.SaveAsync();
            }            
        }

        public async Task<List<SelectionDataVM>> GetAllBoxTypeList()
        {

            // Only active, non-deleted types are included, sorted alphabetically by name.
            return _masterBoxTypeRepository.FindAll(w =>
                   w.IsDelete == false && w.IsActive == true
              ).Select(x => new SelectionDataVM
              {
                  Id = x.Id,
                  Value = x.Name
              }).OrderBy(x => x.Value).ToList();
        }

    }
}
