/*
 * Keeps the complaint document type records: create, edit, list, single lookup, a dropdown list
 * and a per-record editing lock. Create and Modify map view models to entities, stamp audit fields
 * and save through repositories taken from the unit of work. GetDataById, when given a user id,
 * claims an unclaimed record by setting EditingBy, and CancelEditingById releases that claim only
 * for the same user. Both lists skip soft-deleted rows.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Entities;
using DriveQuote.Services.Common;
using Entities.Models;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterComplaintDocumentTypeService : BaseService<MasterComplaintDocumentType>, IMasterComplaintDocumentTypeService
    {
        private readonly IRepository<MasterComplaintDocumentType> _masterComplaintDocumentTypeRepository;
        private readonly IRepository<User> _userRepository;
        public MasterComplaintDocumentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterComplaintDocumentTypeRepository = unitOfWork.GetRepository<MasterComplaintDocumentType>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        public async Task Create(CreateMasterComplaintDocumentTypeVM masterComplaintDocumentTypeVM, int? userid)
        {
            var complaintDocumentType = _mapper.Map<CreateMasterComplaintDocumentTypeVM, MasterComplaintDocumentType>(masterComplaintDocumentTypeVM);
            // The creation time is the server's local time.
            complaintDocumentType.CreatedDate = DateTime.Now;
            complaintDocumentType.CreatedBy = userid;
            await _masterComplaintDocumentTypeRepository.AddAsync(complaintDocumentType);
            await _masterComplaintDocumentTypeRepository.SaveAsync();
        }
        public async Task Modify(EditMasterComplaintDocumentTypeVM masterComplaintDocumentTypeVM, int? userid)
        {
            // The entity is built fresh from the view model, so the creation audit fields must be
            // copied from the stored row before saving.
            var complaintDocumentType = _mapper.Map<EditMasterComplaintDocumentTypeVM, MasterComplaintDocumentType>(masterComplaintDocumentTypeVM);
            complaintDocumentType.ModifiedBy = userid;
            // No user id is passed, so this lookup never claims the editing lock. If the row is
            // missing, CreatedBy and CreatedDate stay unset.
            var data = await GetDataById(masterComplaintDocumentTypeVM.Id);
            if (data != null)
            {
                complaintDocumentType.CreatedBy = data.CreatedBy;
                complaintDocumentType.CreatedDate = data.CreatedDate;
            }
            await _masterComplaintDocumentTypeRepository.EditAsync(complaintDocumentType);
            await _masterComplaintDocumentTypeRepository.SaveAsync();
        }

        public async Task<List<ViewMasterComplaintDocumentTypeVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Dates come back as formatted strings, or null when unset, and rows are ordered by Id
            // descending, so higher ids come first.
            var data = _masterComplaintDocumentTypeRepository.Query().Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterComplaintDocumentTypeVM()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                }).OrderByDescending(x => x.Id).ToList();
            return data;
        }
        public async Task<MasterComplaintDocumentTypeVM> GetDataById(int id, int? userid=null)
        {
            var result = _masterComplaintDocumentTypeRepository.GetById(id);
            // The lock is claimed only when a user id is given and the row exists. A record
            // already held by someone else is left with that holder, and the caller can see who it
            // is through EditingByName.
            if(userid.HasValue && result!= null)
            {
                if (!result.EditingBy.HasValue)
                {
                    result.EditingBy = userid;
                    _masterComplaintDocumentTypeRepository.Edit(result);
                    _masterComplaintDocumentTypeRepository.Save();
                }
            }
            var complaintDocumentTypeVM = _mapper.Map<MasterComplaintDocumentTypeVM>(result);
            if (result != null && complaintDocumentTypeVM != null)
            {
                // This joins the holder's first and last names with a space. It is null when
                // nobody holds the lock or no user matches.
                complaintDocumentTypeVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            // All the work above runs synchronously, and the result is only wrapped in a completed
            // task.
            return await Task.FromResult(complaintDocumentTypeVM);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterComplaintDocumentTypeRepository.GetById(id);
            // A call from any user other than the current holder changes nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterComplaintDocumentTypeRepository.EditAsync(result);
                await _masterComplaintDocumentTypeRepository.SaveAsync();
            }
        }

        public async Task<List<SelectionDataVM>> GetAllComplaintDocumentTypeList()
        {
            // Only active, non-deleted types are offered, sorted by name in ascending order.
            var data = _masterComplaintDocumentTypeRepository.FindAll(w => w.IsDelete == false && w.IsActive == true)
                .Select(x => new SelectionDataVM()
                {
                    Id = x.Id,
                    Value = x.Name,
                }).OrderBy(x => x.Value).ToList();
            return data;
        }

    }
}
