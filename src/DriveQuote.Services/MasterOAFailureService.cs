/*
 * Manages MasterOAFailure records through a unit-of-work repository. Create and Modify map view
 * models to entities and set audit fields. The two list methods return rows not marked deleted,
 * highest Id first, with formatted dates. GetDataById also acts as an edit lock: given a user id,
 * it claims the row in EditingBy only if no one holds it, and CancelEditingById releases the lock
 * only for that same user. Modify calls GetDataById without a user id just to copy the stored
 * creation audit onto the edited entity.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterOAFailureService : BaseService<MasterOAFailure>, IMasterOAFailureService
    {
        private readonly IRepository<MasterOAFailure> _masterOAFailureRepository;
        /// <summary>
        /// Used only to turn the EditingBy id into a display name.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterOAFailureService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterOAFailureRepository = unitOfWork.GetRepository<MasterOAFailure>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }
        public async Task Create(CreateMasterOAFailureVM createMasterOAFailureVM, int? userid)
        {
            MasterOAFailure masterOAFailure = _mapper.Map<CreateMasterOAFailureVM, MasterOAFailure>(createMasterOAFailureVM);
            // CreatedBy stays null when the caller passes no user id.
            masterOAFailure.CreatedBy = userid;
            masterOAFailure.CreatedDate = DateTime.Now;

            await _masterOAFailureRepository.AddAsync(masterOAFailure);
            await _masterOAFailureRepository.SaveAsync();
        }

        public async Task Modify(EditMasterOAFailureVM editMasterOAFailureVM, int? userid)
        {
            // The entity is built only from the edit model, so the stored creation fields are read
            // back below and copied on. If no row has this Id, the created fields keep whatever
            // the mapping produced.
            MasterOAFailure? masterOAFailure = _mapper.Map<EditMasterOAFailureVM, MasterOAFailure>(editMasterOAFailureVM);
            masterOAFailure.ModifiedBy = userid;
            var data = await GetDataById(editMasterOAFailureVM.Id);
            if (data != null)
            {
                masterOAFailure.CreatedBy = data.CreatedBy;
                masterOAFailure.CreatedDate = data.CreatedDate;
            }
            await _masterOAFailureRepository.EditAsync(masterOAFailure);
            await _masterOAFailureRepository.SaveAsync();
        }
        public async Task<List<ViewMasterOAFailureVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            var data = _masterOAFailureRepository.Query().Where(w => w.IsDelete == false)
                        .Select(x => new ViewMasterOAFailureVM()
                        {
                            Id = x.Id,
                            IsActive = x.IsActive,
                            Type = x.Type,
                            CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                            ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                        }).OrderByDescending(x => x.Id).ToList();
            return data;
        }
        public async Task<PaginationResult<ViewMasterOAFailureVM>> GetAllDataByPagination(int pageNumber, int pageSize,int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // The query is counted before paging, so TotalItems covers every non-deleted row, not
            // just this page.
            var query = _masterOAFailureRepository.Query().Where(w => w.IsDelete == false);
            var totalItems = query.Count();
            var data = query
                        .OrderByDescending(x => x.Id)
                        .Skip((pageNumber - 1) * pageSize)
                        .Take(pageSize)
                        .Select(x => new ViewMasterOAFailureVM()
                        {
                            Id = x.Id,
                            IsActive = x.IsActive,
                            Type = x.Type,
                            CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                            ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                        })
                        .ToList();

            // All the work above runs synchronously; Task.FromResult only wraps the finished
            // result.
            return await Task.FromResult(new PaginationResult<ViewMasterOAFailureVM>
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
        public async Task<MasterOAFailureVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterOAFailureRepository.GetById(id);
            // The lock is claimed only when a user id is given and the row exists. A claim already
            // held by someone else is left alone, but the caller still gets the record, with
            // EditingByName showing who holds it.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterOAFailureRepository.Edit(result);
                    _masterOAFailureRepository.Save();
                }
            }

            var response = new MasterOAFailureVM();
            // The mapped value replaces the new instance, so response may be null when no row was
            // found; the check below guards the name lookup.
            response = _mapper.Map<MasterOAFailureVM>(result);
            if (response != null)
                response.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(response);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var data = _masterOAFailureRepository.GetById(id);
            // Only the user who holds the lock can release it. Other users and unknown ids cause
            // no change.
            if (data != null && data.EditingBy == userid)
            {
                data.EditingBy = null;
                await _masterOAFailureRepository.EditAsync(data);
                await _masterOAFailureRepository.SaveAsync();
            }
        }
    }
}
