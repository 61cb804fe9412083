/*
 * Manages master rejection records: it creates, edits, lists and pages them, mapping between view
 * models and entities with AutoMapper. Listing and paging both hide rows flagged IsDelete and
 * format their dates through DateFormatConverter. A simple edit lock lives in the EditingBy
 * column: GetDataById claims it for a user when no one holds it, and CancelEditingById releases it
 * only for that same user. Modify reads the stored row through GetDataById, without a user, so
 * that creation audit fields survive the edit.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Services.Common;
using System.Linq.Expressions;

namespace DriveQuote.Services
{
    public class MasterRejectionService : BaseService<MasterRejection>, IMasterRejectionService
    {
        /// <summary>
        /// Both repositories come from the unit of work passed to the constructor, so their saves
        /// go through that unit.
        /// </summary>
        private readonly Contract.Common.IRepository<MasterRejection> _masterRejectionRepository;
        private readonly Contract.Common.IRepository<global::Entities.Models.User> _userRepository;
        public MasterRejectionService(Contract.Common.IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterRejectionRepository = unitOfWork.GetRepository<MasterRejection>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }
        public async Task Create(CreateMasterRejectionVM createMasterRejectionVM, int? userid)
        {
            // Audit fields are stamped here after mapping, so any creator or date values on the
            // incoming view model are overwritten. The date is local server time.
            MasterRejection masterRejection = _mapper.Map<CreateMasterRejectionVM, MasterRejection>(createMasterRejectionVM);
            masterRejection.CreatedBy = userid;
            masterRejection.CreatedDate = DateTime.Now;
            await _masterRejectionRepository.AddAsync(masterRejection);
            await _masterRejectionRepository.SaveAsync();
        }

        public async Task Modify(EditMasterRejectionVM editMasterRejectionVM, int? userid)
        {
            // The entity is built from the view model, not loaded, so any field the view model
            // does not carry is written with its mapped value, not the stored one.
            MasterRejection rejection = _mapper.Map<EditMasterRejectionVM, MasterRejection>(editMasterRejectionVM);
            rejection.ModifiedBy = userid;

            // No user id is passed, so this lookup never claims the edit lock.
            var masterRejectionData = await GetDataById(editMasterRejectionVM.Id);
            if (masterRejectionData != null)
            {
                // CreatedBy and CreatedDate are copied back so the edit keeps them. If the id is
                // not found, they stay as mapped.
                rejection.CreatedBy = masterRejectionData.CreatedBy;
                rejection.CreatedDate = masterRejectionData.CreatedDate;
            }

            await _masterRejectionRepository.EditAsync(rejection);
            await _masterRejectionRepository.SaveAsync();
        }
        public async Task<List<ViewMasterRejectionVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            // Returns every row not soft-deleted, newest id first. Null dates stay null, and other
            // dates become formatted strings.
            var masterRejection = _masterRejectionRepository.Query()
                     .Where(w => w.IsDelete == false)
                     .Select(x => new ViewMasterRejectionVM()
                     {
                         Id = x.Id,
                         IsActive = x.IsActive,
                         Name = x.Name,
                         CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                         ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                     }).OrderByDescending(x=>x.Id).ToList();

            return masterRejection;
        }
        public async Task<PaginationResult<ViewMasterRejectionVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();

            var query = _masterRejectionRepository.Query()
                                 .Where(w => w.IsDelete == false);

            // The count is taken before Skip and Take, so TotalItems covers every non-deleted row,
            // not just this page.
            var totalItems = query.Count();

            // Apply sorting
            var items = query.OrderByDescending(x => x.Id)
                                 .Skip((pageNumber - 1) * pageSize)
                                 .Take(pageSize)
                                 .Select(x => new ViewMasterRejectionVM()
                                 {
                                     Id = x.Id,
                                     IsActive = x.IsActive,
                                     Name = x.Name,
                                     CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                                     ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                                 }).ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterRejectionVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        public async Task<MasterRejectionVM> GetDataById(int id, int? userid = null)
        {
            // The lock is claimed only when a user id is given, the row exists and EditingBy is
            // empty. If another user already holds it, that user stays the holder.
            var masterRejectionResult = _masterRejectionRepository.GetById(id);

            if (userid.HasValue && masterRejectionResult != null && masterRejectionResult.EditingBy == null)
            {
                masterRejectionResult.EditingBy = userid;
                _masterRejectionRepository.Edit(masterRejectionResult);
                _masterRejectionRepository.Save();
            }

            var masterRejectionVM = new MasterRejectionVM();

            // When mapping yields no object, the name lookup is skipped. Otherwise EditingByName
            // is the holder's first and last name joined by a space, or null when no user matches.
            masterRejectionVM = _mapper.Map<MasterRejectionVM>(masterRejectionResult);
            if (masterRejectionVM != null)
                masterRejectionVM.EditingByName = _userRepository.Query().Where(x => x.Id == masterRejectionResult.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(masterRejectionVM);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var masterRejectionResult = _masterRejectionRepository.GetById(id);

            // Only the user who holds the lock can clear it. Other callers, or a missing row,
            // leave the record unchanged without an error.
            if (masterRejectionResult != null && masterRejectionResult.EditingBy == userid)
            {
                masterRejectionResult.EditingBy = null;

                await _masterRejectionRepository.EditAsync(masterRejectionResult);
                await _masterRejectionRepository.SaveAsync();
            }
        }

    }
}
