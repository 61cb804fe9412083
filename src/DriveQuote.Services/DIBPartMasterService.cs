/*
 * Manages part master records: creating, editing, listing and paging the ones not flagged as
 * deleted, plus a per-record edit lock held in EditingBy. GetDataById with a user id claims the
 * lock when it is free, and CancelEditingById releases it only for the user who holds it. Every
 * list first drops rows with IsDelete set and orders by Id descending, so the newest records come
 * first. Both repositories come from the unit of work passed to the constructor.
 */
using AutoMapper;
using Contract.Common;
using Entities.Models;
using Entities.ViewModel;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using Services.Common;
using DriveQuote.Services.Common;

namespace DriveQuote.Services
{
    public class DIBPartMasterService : BaseService<DIBPartMaster>, IDIBPartMasterService
    {
        private readonly IRepository<DIBPartMaster> _dIBPartMasterRepository;
        private readonly IRepository<User> _userRepository;
        public DIBPartMasterService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _dIBPartMasterRepository = unitOfWork.GetRepository<DIBPartMaster>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// Releases the lock only when userId is the current holder. A call from any other user
        /// leaves the record unchanged and saves nothing.
        /// </summary>
        public async Task CancelEditingById(int id, int userId)
        {
            var result = _dIBPartMasterRepository.GetById(id);
            if (result.EditingBy == userId)
            {
                result.EditingBy = null;
                await _dIBPartMasterRepository.EditAsync(result);
                await _dIBPartMasterRepository.SaveAsync();
            }
        }

        public async Task Create(CreateDIBPartMasterVM dIBPartMasterVM, int? userid)
        {
            var entity = _mapper.Map<CreateDIBPartMasterVM, DIBPartMaster>(dIBPartMasterVM);
            entity.CreatedBy = userid;
            entity.CreatedDate = DateTime.Now;
            await _dIBPartMasterRepository.AddAsync(entity);
            await _dIBPartMasterRepository.SaveAsync();
        }

        public async Task<List<ViewDIBPartMasterVM>> GetAllData()
        {
            var dIBPartMasters = _dIBPartMasterRepository.FindAll(x => !x.IsDelete);

            // Loads all non-deleted rows and maps them before sorting, so the ordering uses the
            // view model's Id.
            return _mapper.Map<List<ViewDIBPartMasterVM>>(dIBPartMasters).OrderByDescending(x => x.Id).ToList();
        }

        public async Task<PaginationResult<ViewDIBPartMasterVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var dIBPartMasters = _dIBPartMasterRepository.FindAll(x => !x.IsDelete);
            // Counted before paging, so TotalItems is the full match count and not the size of
            // this page.
            var totalCount = dIBPartMasters.Count();

            // Pages are 1-based. For example, pageNumber 3 with pageSize 10 skips 20 rows and
            // returns rows 21 to 30.
            var dIBPartMasterVM = _mapper.Map<List<ViewDIBPartMasterVM>>(dIBPartMasters.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList());
            return new PaginationResult<ViewDIBPartMasterVM>
            {
                Items = dIBPartMasterVM,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            };


        }

        public async Task<PaginationResult<ViewDIBPartMasterVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBPartMasterByFilterVM dIBPartMasterByFilterVM)
        {
            // The Motor filter applies only when it is non-empty. It trims and lowercases the
            // input and matches as a substring, so " AB " matches a motor named "xabz".
            var dIBPartMasters = _dIBPartMasterRepository.Query().WhereIf(!string.IsNullOrEmpty(dIBPartMasterByFilterVM.Motor), x => x.Motor.ToLower().Contains(dIBPartMasterByFilterVM.Motor.Trim().ToLower())).Where(w=>w.IsDelete==false);
            var totalCount = dIBPartMasters.Count();
            var dIBPartMaster = dIBPartMasters.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            var dIBPartMasterVM = _mapper.Map<List<DIBPartMaster>, List<ViewDIBPartMasterVM>>(dIBPartMaster.ToList());
            return new PaginationResult<ViewDIBPartMasterVM>
            {
                Items = dIBPartMasterVM,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            };


        }

        public async Task<DIBPartMasterVM> GetDataById(int id, int? userid = null)
        {
            var result = _dIBPartMasterRepository.GetById(id);
            var resultvm = new DIBPartMasterVM();
            // With no userid this is a plain read. With a userid, the lock is taken only if nobody
            // holds it; a lock held by someone else stays in place.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _dIBPartMasterRepository.Edit(result);
                    _dIBPartMasterRepository.Save();
                }
            }
            resultvm = _mapper.Map<DIBPartMasterVM>(result);
            // Reads the holder's name after any claim above, so a caller can see who has the
            // record locked. The name is null when no user matches EditingBy.
            resultvm.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return resultvm;
        }

        public async Task Modify(EditDIBPartMasterVM dIBPartMasterVM, int? userid)
        {
            // The entity is built fresh from the view model rather than loaded. CreatedBy and
            // CreatedDate are therefore copied from the stored row so the save keeps them.
            var dIBPart = _mapper.Map<EditDIBPartMasterVM, DIBPartMaster>(dIBPartMasterVM);
            dIBPart.ModifiedBy = userid;
            var result = await GetById(dIBPartMasterVM.Id);
            if (result != null)
            {
                dIBPart.CreatedBy = result.CreatedBy;
                dIBPart.CreatedDate = result.CreatedDate;
            }
            await _dIBPartMasterRepository.EditAsync(dIBPart);
            await _dIBPartMasterRepository.SaveAsync();
        }
    }
}
