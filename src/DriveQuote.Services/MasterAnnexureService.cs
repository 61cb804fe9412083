/*
 * Handles create, edit, listing and edit-lock handling for master annexure records through a
 * repository obtained from the unit of work. Writes stamp audit fields and save at once, while
 * reads skip soft-deleted rows and format their dates for display. GetDataById serves two roles:
 * Modify uses it to recover the stored creation stamp, and callers that pass a user id claim the
 * record's EditingBy lock, which CancelEditingById later releases. GetByEffectiveDate builds on
 * GetAllData to pick the current annexure.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Contract.Common;
using Entities.ViewModel;
using Services.Common;
using System.Linq.Dynamic.Core;
using Entities.Models;
using User = Entities.Models.User;
using DriveQuote.Services.Common;

namespace DriveQuote.Services
{
    public class MasterAnnexureService : BaseService<MasterAnnexure>, IMasterAnnexureService
    {
        private readonly IRepository<MasterAnnexure> _masterAnnexureRepository;
        private readonly IRepository<User> _userRepository;
        public MasterAnnexureService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterAnnexureRepository = unitOfWork.GetRepository<MasterAnnexure>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        /// <summary>
        /// Stamps the creator and local creation time onto the mapped entity, then adds and saves
        /// it.
        /// </summary>
        public async Task Create(CreateMasterAnnexureVM createMasterAnnexureVM, int? userid)
        {
            var annexure = _mapper.Map<MasterAnnexure>(createMasterAnnexureVM);
            annexure.CreatedBy = userid;
            annexure.CreatedDate = DateTime.Now;
            await _masterAnnexureRepository.AddAsync(annexure);
            await _masterAnnexureRepository.SaveAsync();
        }

        /// <summary>
        /// Builds a fresh entity from the view model and copies CreatedBy and CreatedDate from the
        /// stored row, so the original creation stamp survives the edit. If no row is found, the
        /// mapped values are used as they are.
        /// </summary>
        public async Task Modify(EditMasterAnnexureVM editMasterAnnexureVM, int? userid)
        {
            var annexure = _mapper.Map<MasterAnnexure>(editMasterAnnexureVM);
            annexure.ModifiedBy = userid;
            // No user id is passed, so this lookup never claims the edit lock.
            var result = await GetDataById(editMasterAnnexureVM.Id);
            if (result != null)
            {
                annexure.CreatedBy = result.CreatedBy;
                annexure.CreatedDate = result.CreatedDate;
            }
            await _masterAnnexureRepository.EditAsync(annexure);
            await _masterAnnexureRepository.SaveAsync();
        }
        /// <summary>
        /// Returns every row not soft-deleted, newest Id first, with dates converted to display
        /// strings.
        /// </summary>
        public async Task<List<ViewMasterAnnexureVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            var annexures = _masterAnnexureRepository.Query().Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterAnnexureVM
                {
                    Id = x.Id,
                    IsActive =x.IsActive,
                    Annexure1 = x.Annexure1,
                    Annexure2 = x.Annexure2,
                    Annexure3 = x.Annexure3,
                    Annexure4 = x.Annexure4,
                    EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate(x.EffectiveFrom) : null,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
                })
                .OrderByDescending(x => x.Id).ToList();
        return annexures;
        }

        /// <summary>
        /// Page numbers start at 1. The total is counted separately from the page query and covers
        /// all non-deleted rows.
        /// </summary>
        public async Task<PaginationResult<ViewMasterAnnexureVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            var totalCountAnnexure = _masterAnnexureRepository.Query().Where(w => w.IsDelete == false).Count();

            // Ordering comes before Skip and Take so pages are consistent. For example, page 3
            // with size 10 skips 20 rows and takes the next 10.
            var annexures = _masterAnnexureRepository.Query().Where(w => w.IsDelete == false)
                .OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize)
                .Select(x => new ViewMasterAnnexureVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Annexure1 = x.Annexure1,
                    Annexure2 = x.Annexure2,
                    Annexure3 = x.Annexure3,
                    Annexure4 = x.Annexure4,
                    EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate(x.EffectiveFrom) : null,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
                }).ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterAnnexureVM>
            {
                Items = annexures,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCountAnnexure,
            });
        }
        /// <summary>
        /// When a user id is given and the record exists, the caller claims the edit lock, but only
        /// if no one holds it. The claim is saved immediately.
        /// </summary>
        public async Task<MasterAnnexureVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterAnnexureRepository.GetById(id);
            if (userid != null&&result!=null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterAnnexureRepository.Edit(result);
                    _masterAnnexureRepository.Save();
                }
            }
            var annexures = _mapper.Map<MasterAnnexureVM>(result);
            if (annexures != null && result != null)
            {
                // Resolves the lock holder's first and last name. The name is null when nobody
                // holds the lock.
                annexures.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(annexures);
        }
        /// <summary>
        /// Clears the lock only when the requesting user is the one holding it. Anyone else's call
        /// does nothing. The record must exist, because its EditingBy is read without a null check.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterAnnexureRepository.GetById(id);
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterAnnexureRepository.EditAsync(result);
                await _masterAnnexureRepository.SaveAsync();

            }
        }

        /// <summary>
        /// Returns an empty view model when no non-deleted rows exist. IsActive is not considered
        /// when choosing the row.
        /// </summary>
        public async Task<ViewByEffectiveFromAnnexureVM> GetByEffectiveDate()
        {
            ViewByEffectiveFromAnnexureVM annexure = new ViewByEffectiveFromAnnexureVM();
            // Picks the row with the greatest formatted EffectiveFrom value. Because the sort is
            // stable and GetAllData already orders by Id descending, ties go to the higher Id.
            var annexureDetails = GetAllData().Result.OrderByDescending(y => y.EffectiveFrom).FirstOrDefault();
            if(annexureDetails != null)
            {
                annexure.Annexure1 = annexureDetails.Annexure1;
                annexure.Annexure2 = annexureDetails.Annexure2;
                annexure.Annexure3 = annexureDetails.Annexure3;
                annexure.Annexure4 = annexureDetails.Annexure4;
            }
            return annexure;
        }
    }
}
