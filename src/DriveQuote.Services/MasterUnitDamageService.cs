/*
 * Manages master unit damage records through repositories taken from a shared unit of work. It
 * creates and edits records with audit fields, lists non-deleted records as view models (either
 * all of them or one page at a time), and loads a single record by id. Loading with a user id
 * claims an unclaimed record for editing by setting EditingBy, and CancelEditingById releases that
 * claim only for the same user. Modify reads the stored record first so its creator fields survive
 * the edit.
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
    public class MasterUnitDamageService : BaseService<MasterUnitDamage>, IMasterUnitDamageService
    {
        private readonly IRepository<MasterUnitDamage> _masterUnitDamageRepository;
        /// <summary>
        /// Used only to look up the display name of the user holding the editing claim in
        /// GetDataById.
        /// </summary>
        private readonly IRepository<User> _userRepository;

        public MasterUnitDamageService(IUnitOfWork unitOfWork,
            IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterUnitDamageRepository = unitOfWork.GetRepository<MasterUnitDamage>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task Create(CreateMasterUnitDamageVM masterUnitDamageVM, int? userid)
        {
            var masterUnitDamage = _mapper.Map<CreateMasterUnitDamageVM, MasterUnitDamage>(masterUnitDamageVM);
            // DateTime.Now records local server time, not UTC.
            masterUnitDamage.CreatedDate = DateTime.Now;
            masterUnitDamage.CreatedBy = userid;

            await _masterUnitDamageRepository.AddAsync(masterUnitDamage);
            await _masterUnitDamageRepository.SaveAsync();
        }

        public async Task Modify(EditMasterUnitDamageVM masterUnitDamageVM, int? userid)
        {
            var unitDamage = _mapper.Map<EditMasterUnitDamageVM, MasterUnitDamage>(masterUnitDamageVM);
            unitDamage.ModifiedBy = userid;
            // No user id is passed here, so this lookup never claims the record. The mapped view
            // model carries no creator fields, so they are copied from the stored row, and they
            // stay as mapped when no row is found.
            var data = await GetDataById(masterUnitDamageVM.Id);
            if (data != null)
            {
                unitDamage.CreatedBy = data.CreatedBy;
                unitDamage.CreatedDate = data.CreatedDate;
            }

            await _masterUnitDamageRepository.EditAsync(unitDamage);
            await _masterUnitDamageRepository.SaveAsync();
        }

        public async Task<List<ViewMasterUnitDamageVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            // Soft-deleted rows are excluded and the newest Id comes first. Null dates stay null
            // instead of being formatted.
            return _masterUnitDamageRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterUnitDamageVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).OrderByDescending(x => x.Id).ToList();
        }

        public async Task<PaginationResult<ViewMasterUnitDamageVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();

            // This separate count runs before paging, so TotalItems covers every non-deleted row,
            // not just the returned page.
            var totalItems = _masterUnitDamageRepository.Query().Where(w => w.IsDelete == false).Count();

            // Ordering comes before Skip and Take so page contents are stable. Pages start at 1;
            // for example, page 3 with size 10 skips 20 rows and returns rows 21 to 30.
            var result = _masterUnitDamageRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterUnitDamageVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).ToList();

            // The queries above run synchronously, and Task.FromResult only wraps the finished
            // result.
            return await Task.FromResult(new PaginationResult<ViewMasterUnitDamageVM>()
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        public async Task<MasterUnitDamageVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterUnitDamageRepository.GetById(id);
            // A non-null userid claims the record only when nobody holds it. An existing claim by
            // another user is left in place and reported through EditingByName.
            if (userid != null)
            {
                if (result != null && result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterUnitDamageRepository.Edit(result);
                    _masterUnitDamageRepository.Save();
                }
            }
            var data = _mapper.Map<MasterUnitDamageVM>(result);
            // Full name of whoever holds the editing claim, or null when the record is unclaimed.
            data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(data);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterUnitDamageRepository.GetById(id);
            // Only the user holding the claim can release it, so calls from anyone else change
            // nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterUnitDamageRepository.EditAsync(result);
                await _masterUnitDamageRepository.SaveAsync();
            }
        }
    }
}
