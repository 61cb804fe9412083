/*
 * Manages department master records through generic repositories: it creates and edits them with
 * audit fields, lists non-deleted ones with the highest ids first (whole or one page at a time),
 * and keeps a simple edit lock. GetDataById with a user id claims the lock by setting EditingBy
 * when no one holds it, and it returns the holder's full name. CancelEditingById releases the lock
 * only for the user who holds it. Modify calls GetDataById without a user id, so it can carry the
 * creation audit fields forward without claiming the lock. Each write method saves right after its
 * change.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class MasterDepartmentService : BaseService<MasterDepartment>, IMasterDepartmentService
    {

        #region Declaration

        /// <summary>
        /// Both repositories come from the same unit of work passed to the constructor.
        /// </summary>
        private readonly IRepository<MasterDepartment> _masterDepartmentRepository;
        private readonly IRepository<User> _userRepository;

        #endregion

        #region Ctor

        public MasterDepartmentService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterDepartmentRepository = unitOfWork.GetRepository<MasterDepartment>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        #endregion

        #region Pubilc methods

        /// <summary>
        /// Stamps CreatedDate with the server's local time and CreatedBy with the caller's id,
        /// which may be null.
        /// </summary>
        public async Task Create(CreateMasterDepartmentVM createMasterDepartmentVM, int? userid)
        {
            var data = _mapper.Map<CreateMasterDepartmentVM, MasterDepartment>(createMasterDepartmentVM);
            data.CreatedDate = DateTime.Now;
            data.CreatedBy = userid;
            await _masterDepartmentRepository.AddAsync(data);
            await _masterDepartmentRepository.SaveAsync();
        }

        /// <summary>
        /// The mapped entity is written in place of the stored row, so creation fields are copied
        /// from the stored record first. If no record has that id, they keep whatever the mapping
        /// produced.
        /// </summary>
        public async Task Modify(EditMasterDepartmentVM editMasterDepartmentVM,int? userid)
        {
            var Dept = _mapper.Map<EditMasterDepartmentVM, MasterDepartment>(editMasterDepartmentVM);
            Dept.ModifiedBy = userid;
            // No user id is passed here, so this lookup never claims the edit lock.
            var existingDepartment = await GetDataById(editMasterDepartmentVM.Id);
            if (existingDepartment != null)
            {
                Dept.CreatedBy = existingDepartment.CreatedBy;
                Dept.CreatedDate = existingDepartment.CreatedDate;
            }
            await _masterDepartmentRepository.EditAsync(Dept);
            await _masterDepartmentRepository.SaveAsync();
        }

        public async Task<List<ViewMasterDepartmentVM>> GetAllData()
        {
            // Create an instance of DateFormatConverter
            var dateFormatConverter = new DateFormatConverter();

            // Retrieve the query without executing it immediately
            var query = _masterDepartmentRepository.Query();

            // Filter out deleted records
            query = query.Where(w => w.IsDelete == false);

            // Select all matching departments and map them to ViewMasterDepartmentVM objects
            var orderViewModelsQuery = query.Select(x => new ViewMasterDepartmentVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != default ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate!) : null,
                ModifiedDate = x.ModifiedDate != default ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate!) : null,
            });
            // Ordering by Id runs after the projection, so the most recently added departments, by
            // id, come first.
            orderViewModelsQuery = orderViewModelsQuery.OrderByDescending(x => x.Id);

            // Execute the query and retrieve the list of matching view models
            var result = orderViewModelsQuery.ToList();

            // Return the list of matching view models
            return result;
        }

        /// <summary>
        /// pageNumber is 1-based. For example, page 3 with size 10 skips 20 rows and returns rows
        /// 21 to 30.
        /// </summary>
        public async Task<PaginationResult<ViewMasterDepartmentVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            // Create an instance of DateFormatConverter
            var dateFormatConverter = new DateFormatConverter();
            int totalItems = 0;
            // Retrieve the query without executing it immediately
            var query = _masterDepartmentRepository.Query();

            // Filter out deleted records
            query = query
                .Where(w => w.IsDelete == false);
            // Counted before Skip and Take, so TotalItems is the number of all non-deleted rows,
            // not the size of this page.
            totalItems = query.Count();

            // Apply ordering, paging, and fetch the final dataset
            var orderViewModelsQuery = query.OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize);

            // Project to view model
            var result = orderViewModelsQuery
                .Select(x => new ViewMasterDepartmentVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    CreatedDate = x.CreatedDate != default ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate!) : null,
                    ModifiedDate = x.ModifiedDate != default ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate!) : null,
                }).ToList();

            // Return the page of matching view models
            return await Task.FromResult(new PaginationResult<ViewMasterDepartmentVM>
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        /// <summary>
        /// When a user id is given and the record is unlocked, that user becomes EditingBy and the
        /// change is saved at once. A lock held by someone else is left as it is and raises no
        /// error; the caller sees the holder in EditingBy and EditingByName.
        /// </summary>
        public async Task<MasterDepartmentVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterDepartmentRepository.GetById(id);
            if (userid.HasValue && result != null)
            {
                if(result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterDepartmentRepository.Edit(result);
                    _masterDepartmentRepository.Save();
                }
            }
            // Map to view model
            MasterDepartmentVM Dept = new MasterDepartmentVM();
            // The mapping result replaces the fresh instance, so the name lookup below is skipped
            // whenever the record or the mapped model is null.
            Dept = _mapper.Map<MasterDepartmentVM>(result);
            if (Dept != null && result != null)
            {
                // Gives the lock holder's first and last name joined by a space, or null when no
                // lock is held or no matching user exists.
                Dept.EditingByName = _userRepository.Query().Where(x=>x.Id == result.EditingBy).Select(x=> x.FirstName +" "+ x.LastName).FirstOrDefault();
            }

            return await Task.FromResult(Dept);
        }
        /// <summary>
        /// Clears the lock only if this user holds it. A lock held by another user, or no lock at
        /// all, leaves the record unchanged and unsaved.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterDepartmentRepository.GetById(id);
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterDepartmentRepository.EditAsync(result);
                await _masterDepartmentRepository.SaveAsync();
            }
        }

        #endregion
    }
}
