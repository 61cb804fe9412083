/*
 * Stores, edits and lists backup-type records through a unit-of-work repository, using AutoMapper
 * to convert between view models and the MasterBackupType entity. Create and Modify stamp audit
 * fields with the caller's user id. Modify first reads the stored record through GetDataById so
 * that the original creator and creation time carry over into the saved entity. Both listing
 * methods skip rows flagged as deleted and put the highest id first. GetDataById can also claim a
 * record for editing through EditingBy, and CancelEditingById releases that claim.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Services.Common;
using System.Linq.Expressions;

namespace PeldaTec.Services
{
    public class MasterBackupTypeService
        : BaseService<MasterBackupType>, IMasterBackupTypeService
    {
        private readonly IRepository<MasterBackupType> _masterBackupTypeRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterBackupTypeService(IUnitOfWork unitOfWork, IMapper mapper)
            : base(unitOfWork, mapper)
        {
            _masterBackupTypeRepository = unitOfWork.GetRepository<MasterBackupType>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        public async Task Create(CreateMasterBackupTypeVM createMasterBackupTypeVM, int? userid)
        {
            var backupType = _mapper.Map<MasterBackupType>(createMasterBackupTypeVM);
            backupType.CreatedBy = userid;
            // The creation time is the server's local time from DateTime.Now, not UTC.
            backupType.CreatedDate = DateTime.Now;
            await _masterBackupTypeRepository.AddAsync(backupType);
            await _masterBackupTypeRepository.SaveAsync();
        }

        public async Task Modify(EditMasterBackupTypeVM editMasterBackupTypeVM, int? userid)
        {
            // The entity is built fresh from the edit view model, so the stored creator fields are
            // copied onto it below before it is saved.
            var backupType = _mapper.Map<MasterBackupType>(editMasterBackupTypeVM);
            backupType.ModifiedBy = userid;

            // No user id is passed, so this lookup never sets or changes EditingBy.
            MasterBackupTypeVM masterBackupType = await GetDataById(editMasterBackupTypeVM.Id);
            // When no record exists for the id, the creator fields stay as the mapper left them.
            if (masterBackupType != null)
            {
                backupType.CreatedBy = masterBackupType.CreatedBy;
                backupType.CreatedDate = masterBackupType.CreatedDate;
            }

            await _masterBackupTypeRepository.EditAsync(backupType);
            await _masterBackupTypeRepository.SaveAsync();
        }

        public async Task<List<ViewMasterBackupTypeVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Each non-null date is turned into a string by FormatDateTime, and a null date stays
            // null.
            return _masterBackupTypeRepository
                .Query().Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterBackupTypeVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    ShortName = x.ShortName,
                    Type = x.Type,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                })
                .OrderByDescending(x => x.Id)
                .ToList();

        }

        public async Task<PaginationResult<ViewMasterBackupTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // The count uses the same deleted filter as the page query, so TotalItems counts every
            // remaining row, not only the rows on this page.
            var totalCount = _masterBackupTypeRepository
                .Query().Where(w => w.IsDelete == false)
                .Count();

            // The page number is 1-based: with pageNumber 3 and pageSize 10, Skip(20) and Take(10)
            // return rows 21 to 30 in descending id order.
            var data = _masterBackupTypeRepository
                .Query().Where(w => w.IsDelete == false)
                .OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterBackupTypeVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    ShortName = x.ShortName,
                    Type = x.Type,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                })
                .ToList();
            var result = new PaginationResult<ViewMasterBackupTypeVM>
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            };

            return await Task.FromResult(result);

        }

        public async Task<MasterBackupTypeVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterBackupTypeRepository.GetById(id);
            // An edit claim is only taken when a caller id is given and the record exists. A
            // record that is already claimed keeps its current holder.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterBackupTypeRepository.Edit(result);
                    _masterBackupTypeRepository.Save();
                }
            }
            var backupTypeVM = new MasterBackupTypeVM();
            backupTypeVM = _mapper.Map<MasterBackupTypeVM>(result);
            if (backupTypeVM != null)
            {
                // This is the full name of whoever holds the edit claim. When EditingBy is null,
                // no user matches and the name is null.
                backupTypeVM.EditingByName = _userRepository
                      .Query().Where(x => x.Id == result.EditingBy)
                      .Select(x => x.FirstName + " " + x.LastName)
                      .FirstOrDefault();
            }
            return await Task.FromResult(backupTypeVM);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterBackupTypeRepository.GetById(id);
            // Only the user who holds the claim can clear it. For any other user, the record is
            // left unchanged.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterBackupTypeRepository.EditAsync(result);
                await _masterBackupTypeRepository.SaveAsync();
            }
        }
    }
}
