/*
 * Manages complaint type records through repositories taken from the unit of work, with AutoMapper
 * converting between entities and view models. Listing returns non-deleted types sorted by Type,
 * with formatted dates. Loading one record with a user id also claims a soft edit lock in
 * EditingBy and reports the lock holder's name. CancelEditingById releases that lock. Create
 * stamps the creation fields, and Modify keeps the stored creation fields when it writes an edited
 * record.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterComplaintTypeService : BaseService<MasterComplaintType>, IMasterComplaintTypeService
    {
        private readonly IRepository<MasterComplaintType> _masterComplaintTypeRepository;
        private readonly IRepository<User> _userRepository;
        public MasterComplaintTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterComplaintTypeRepository = unitOfWork.GetRepository<MasterComplaintType>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task<List<ViewMasterComplaintTypeVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // The soft-delete filter and the date formatting run in the projection before ToList,
            // so deleted rows never reach the list; Task.FromResult only wraps this synchronous
            // result.
            var complaintTypeVM = _masterComplaintTypeRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterComplaintTypeVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Type = x.Type,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).OrderBy(x => x.Type).ToList();
            return await Task.FromResult(complaintTypeVM);
        }

        public async Task<MasterComplaintTypeVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterComplaintTypeRepository.GetById(id);
            // A lock is claimed only when a user id is given and nobody holds the record; if
            // another user already holds it, the record is still returned unchanged.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterComplaintTypeRepository.Edit(result);
                    _masterComplaintTypeRepository.Save();
                }
            }
            var resultVM = _mapper.Map<MasterComplaintTypeVM>(result);
            if (resultVM != null && result != null)
            {
                // The name comes from whoever is in EditingBy, first and last name joined by one
                // space, so a caller can see who holds the lock even when it is someone else.
                resultVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName)
                .FirstOrDefault();
            }
            return await Task.FromResult(resultVM);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            MasterComplaintType result = _masterComplaintTypeRepository.GetById(id);
            // Only the user who holds the lock can release it; a cancel from any other user leaves
            // EditingBy as it was.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterComplaintTypeRepository.EditAsync(result);
                await _masterComplaintTypeRepository.SaveAsync();
            }
        }

        public async Task Create(CreateMasterComplaintTypeVM createMasterComplaintTypeVM, int? userid)
        {
            var complaintType = _mapper.Map<MasterComplaintType>(createMasterComplaintTypeVM);
            // DateTime.Now records local server time, not UTC.
            complaintType.CreatedDate = DateTime.Now;
            complaintType.CreatedBy = userid;
            await _masterComplaintTypeRepository.AddAsync(complaintType);
            await _masterComplaintTypeRepository.SaveAsync();
        }

        public async Task Modify(EditMasterComplaintTypeVM editMasterComplaintTypeVM, int? userid)
        {
            var complaintType = _mapper.Map<MasterComplaintType>(editMasterComplaintTypeVM);
            complaintType.ModifiedBy = userid;
            // No user id is passed here, so this lookup claims no lock; it only supplies the
            // stored creation fields, which the mapped edit model would otherwise overwrite.
            var result = await GetDataById(editMasterComplaintTypeVM.Id);
            if (result != null)
            {
                complaintType.CreatedBy = result.CreatedBy;
                complaintType.CreatedDate = result.CreatedDate;
            }
            await _masterComplaintTypeRepository.EditAsync(complaintType);
            await _masterComplaintTypeRepository.SaveAsync();
        }

    }
}
