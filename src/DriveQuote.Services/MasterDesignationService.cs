/*
 * Stores, edits and lists master designation records through repositories taken from one unit of
 * work, using AutoMapper to convert between view models and the entity. Create and Modify both
 * look up the seeding designation level whose Value matches the record's level value and copy that
 * level's Order onto the record before saving. Modify calls GetDataById to carry the stored
 * creator and creation date over to the freshly mapped entity. GetDataById can also claim a record
 * for a user by setting EditingBy, and CancelEditingById releases the claim only for that same
 * user. Both listing methods skip soft-deleted rows and return the highest Id first.
 */
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using DriveQuote.Services.Common;
using Microsoft.IdentityModel.Tokens;

namespace DriveQuote.Services
{
    public class MasterDesignationService : global::Services.Common.BaseService<MasterDesignation>, IMasterDesignationService
    {
        private readonly IRepository<MasterDesignation> _masterDesignationRepository;

        private readonly IRepository<SeedingDesignationLevel> _seedingDesignationLevelRepository;

        private readonly IRepository<User> _userRepository;

        public MasterDesignationService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterDesignationRepository = unitOfWork.GetRepository<MasterDesignation>();
            _seedingDesignationLevelRepository = unitOfWork.GetRepository<SeedingDesignationLevel>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task Create(CreateMasterDesignationVM createMasterDesignationVM, int? userid)
        {
            var designation = _mapper.Map<MasterDesignation>(createMasterDesignationVM);

            designation.CreatedBy = userid;
            designation.CreatedDate = DateTime.Now;

            // The Order comes from the first seeding level whose Value equals the mapped level
            // value, so the view model's level value must name an existing seeding level.
            designation.SeedingDesignationLevelOrder = _seedingDesignationLevelRepository.
                    FindAll(x => x.Value == designation.SeedingDesignationLevelValue).
                    FirstOrDefault().Order;

            await _masterDesignationRepository.AddAsync(designation);
            await _masterDesignationRepository.SaveAsync();
        }

        public async Task Modify(EditMasterDesignationVM editMasterDesignationVM, int? userid)
        {

            var designation = _mapper.Map<MasterDesignation>(editMasterDesignationVM);

            designation.ModifiedBy = userid;

            designation.SeedingDesignationLevelOrder = _seedingDesignationLevelRepository.
                    FindAll(x => x.Value == designation.SeedingDesignationLevelValue).
                    FirstOrDefault().Order;

            // No user id is passed here, so this read never sets EditingBy on the stored record.
            MasterDesignationVM master = await GetDataById(editMasterDesignationVM.Id);

            if (master != null)
            {
                designation.CreatedBy = master.CreatedBy;
                designation.CreatedDate = master.CreatedDate;
            }

            await _masterDesignationRepository.EditAsync(designation);
            await _masterDesignationRepository.SaveAsync();

        }


        public async Task<List<ViewMasterDesignationVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            return await _masterDesignationRepository.Query().Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterDesignationVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Code = x.Code,
                    Description = x.Description,
                    SeedingDesignationLevelValue = x.SeedingDesignationLevelValue,
                    CreatedDate = x.CreatedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                }).OrderByDescending(x => x.Id).ToListAsync();
        }

        public async Task<PaginationResult<ViewMasterDesignationVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // The count uses the same IsDelete filter as the page query, so TotalItems matches the
            // rows that paging walks through.
            var totalItems = _masterDesignationRepository.Query().Where(w => w.IsDelete == false)
                .Count();
            var items = _masterDesignationRepository.Query().Where(w => w.IsDelete == false)
                .OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize)
                .Select(x => new ViewMasterDesignationVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Code = x.Code,
                    Description = x.Description,
                    SeedingDesignationLevelValue = x.SeedingDesignationLevelValue,
                    CreatedDate = x.CreatedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                }).ToList();
            // Both queries have already run synchronously, so the result is only wrapped in a
            // completed task.
            return await Task.FromResult(new PaginationResult<ViewMasterDesignationVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        public async Task<MasterDesignationVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterDesignationRepository.GetById(id);

            // A claim is taken only when a user id is given and the record exists, and only if
            // nobody holds it yet; an existing holder is kept and is the name reported below.
            if (userid.HasValue && result != null)
            {
                if (!result.EditingBy.HasValue)
                {
                    result.EditingBy = userid;
                    _masterDesignationRepository.Edit(result);
                    _masterDesignationRepository.Save();
                }
            }

            var data = _mapper.Map<MasterDesignationVM>(result);
            // EditingByName joins the first and last name of whichever user currently holds
            // EditingBy, with a space between them.
            data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(data);
        }


        public async Task CancelEditingById(int id, int userid)
        {
            var data = _masterDesignationRepository.GetById(id);
            // Only the user who holds the claim can clear it; a call from any other user leaves
            // EditingBy unchanged and saves nothing.
            if (data.EditingBy == userid)
            {
                data.EditingBy = null;
                await _masterDesignationRepository.EditAsync(data);
                await _masterDesignationRepository.SaveAsync();
            }
        }

    }
}
