/*
 * Manages complaint-code-for-cause master records through a unit of work's repositories: it
 * creates and edits them with audit stamps, lists non-deleted rows in full or by page, and loads a
 * single record. Loading with a user id also claims an edit lock stored in EditingBy, which
 * CancelEditingById releases only for the user who holds it. GetDataById looks up the lock
 * holder's name in the user repository. Modify calls GetDataById without a user id, so it reads
 * the stored creation fields without claiming the lock.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;

namespace DriveQuote.Services
{
    public class MasterComplaintCodeForCauseService : BaseService<MasterComplaintCodeForCause>, IMasterComplaintCodeForCauseService
    {
        private readonly IRepository<MasterComplaintCodeForCause> _masterComplaintCodeForCauseRepository;
        /// <summary>
        /// Used only to resolve the display name of the user currently holding a record's edit
        /// lock.
        /// </summary>
        private readonly IRepository<User> _userRepository;
        
        public MasterComplaintCodeForCauseService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterComplaintCodeForCauseRepository = unitOfWork.GetRepository<MasterComplaintCodeForCause>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// Stamps the creation time from the local clock and the caller's id, which may be null,
        /// then adds and saves in one step.
        /// </summary>
        public async Task Create(CreateMasterComplaintCodeForCauseVM createMasterComplaintCodeForCause, int? userid)
        {
            MasterComplaintCodeForCause masterComplaintCodeForCause =  _mapper.Map<MasterComplaintCodeForCause>(createMasterComplaintCodeForCause);
            masterComplaintCodeForCause.CreatedDate = DateTime.Now;
            masterComplaintCodeForCause.CreatedBy = userid;
            
            await _masterComplaintCodeForCauseRepository.AddAsync(masterComplaintCodeForCause);
            await _masterComplaintCodeForCauseRepository.SaveAsync();
        }

        public async Task Modify(EditMasterComplaintCodeForCauseVM editMasterComplaintCodeForCause, int? userid)
        {
            MasterComplaintCodeForCause complaintCodeForCause = _mapper.Map<MasterComplaintCodeForCause>(editMasterComplaintCodeForCause);
            complaintCodeForCause.ModifiedBy = userid;
            // Passing no user id here reads the stored record without taking or changing its edit
            // lock.
            var original = await GetDataById(editMasterComplaintCodeForCause.Id);
            if (original != null)
            {
                // Creation audit fields come from the stored record rather than the edit model.
                // When no stored record is found, they keep whatever the mapping produced.
                complaintCodeForCause.CreatedBy = original.CreatedBy;
                complaintCodeForCause.CreatedDate = original.CreatedDate;
            }

            await _masterComplaintCodeForCauseRepository.EditAsync(complaintCodeForCause);
            await _masterComplaintCodeForCauseRepository.SaveAsync();
        }

        public async Task<List<ViewMasterComplaintCodeForCauseVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            // Soft-deleted rows are excluded, and the rows come back newest id first. A null
            // created or modified date stays null instead of being formatted.
            var data = _masterComplaintCodeForCauseRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterComplaintCodeForCauseVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Code = x.Code,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,  // Handle nullable DateTime
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null, // Handle nullable DateTime
            }).OrderByDescending(x => x.Id).ToList();
            return data;
        }

        public async Task<PaginationResult<ViewMasterComplaintCodeForCauseVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();

            // Counts with the same soft-delete filter as the page query, so TotalItems matches the
            // rows that can be paged through.
            var totalItems = _masterComplaintCodeForCauseRepository.Query().Where(w => w.IsDelete == false).Count();
            // Ordering before Skip and Take keeps pages stable. For example, pageNumber 3 with
            // pageSize 10 skips 20 rows and returns rows 21 to 30.
            var data = _masterComplaintCodeForCauseRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber -1) * pageSize).Take(pageSize).Select(x => new ViewMasterComplaintCodeForCauseVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Code = x.Code,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,  // Handle nullable DateTime
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null, // Handle nullable DateTime
            }).ToList();

            var pagedResult = new PaginationResult<ViewMasterComplaintCodeForCauseVM>
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems,
            };
            return await Task.FromResult(pagedResult);
        }

        public async Task<MasterComplaintCodeForCauseVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterComplaintCodeForCauseRepository.GetById(id);

            // The lock is claimed only when a user id is supplied and the record exists.
            if (userid.HasValue && result != null)
            {
                //Update EditingBy Column
                if (!result.EditingBy.HasValue)
                {
                    result.EditingBy = userid;
                    _masterComplaintCodeForCauseRepository.Edit(result);
                    _masterComplaintCodeForCauseRepository.Save();
                }
            }

            var complaintCodeForCauseVM = new MasterComplaintCodeForCauseVM();
            complaintCodeForCauseVM = _mapper.Map<MasterComplaintCodeForCauseVM>(result);
            // Guards against a null mapping result, as when no record matched the id.
            if (complaintCodeForCauseVM != null)
            {
                // Joins first and last name with a space. The name stays null when no user row
                // matches EditingBy.
                complaintCodeForCauseVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(complaintCodeForCauseVM);
        }


        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterComplaintCodeForCauseRepository.GetById(id);
            // Only the user recorded in EditingBy can release the lock. For any other user, or a
            // missing record, nothing is changed.
            if (result != null && result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterComplaintCodeForCauseRepository.EditAsync(result);
                await _masterComplaintCodeForCauseRepository.SaveAsync();
            }
        }

    }
}
