/*
 * Manages master announcements through repositories taken from one unit of work. Create and Modify
 * map view models onto entities and stamp the user and time. Modify first reads the stored record
 * to keep its creation fields. Listings drop soft-deleted rows, put the highest ids first and turn
 * dates into display strings. GetDataById with a user id claims an edit lock in EditingBy,
 * CancelEditingById releases it only for that same user, and GetByEffectiveDate returns active
 * announcements whose date window covers today.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;

namespace DriveQuote.Services
{
    public class MasterAnnouncementService : BaseService<MasterAnnouncement>, IMasterAnnouncementService
    {

        private readonly IRepository<MasterAnnouncement> _masterAnnouncementRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
            



        public MasterAnnouncementService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterAnnouncementRepository = unitOfWork.GetRepository<MasterAnnouncement>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
           
        }


        public async Task Create(CreateMasterAnnouncementVM createMasterAnnouncementVM, int? userid)
        {
            var announcement = _mapper.Map<MasterAnnouncement>(createMasterAnnouncementVM);
            announcement.CreatedBy = userid;
            // The creation time is the server's local clock, not UTC.
            announcement.CreatedDate = DateTime.Now;
            await _masterAnnouncementRepository.AddAsync(announcement);
            await _masterAnnouncementRepository.SaveAsync();

        }


        public async Task Modify(EditMasterAnnouncementVM editMasterAnnouncementVM, int? userid)
        {
            // The entity is a new object built from the view model, not the stored record, so
            // creation fields are missing until they are copied below.
            var announcement = _mapper.Map<MasterAnnouncement>(editMasterAnnouncementVM);
            announcement.ModifiedBy = userid;

            // No user id is passed, so this lookup reads the record without claiming or changing
            // the edit lock.
            var selectedAnnouncement = await GetDataById(editMasterAnnouncementVM.Id);

            // When no stored record matches the id, the creation fields keep whatever the mapping
            // produced.
            if (selectedAnnouncement != null)
            {
                announcement.CreatedBy = selectedAnnouncement.CreatedBy;
                announcement.CreatedDate = selectedAnnouncement.CreatedDate;

            }

            await _masterAnnouncementRepository.EditAsync(announcement);
            await _masterAnnouncementRepository.SaveAsync();
        }


        public async Task<List<ViewMasterAnnouncementVM>?> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Only rows whose IsDelete is false are kept, and the rows are sorted by Id after
            // projection, highest first.
            var announcement = _masterAnnouncementRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterAnnouncementVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate(x.EffectiveFrom) : null,
                EffectiveTo = x.EffectiveTo != null ? dateFormatConverter.FormatDate(x.EffectiveTo.Value) : null,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).OrderByDescending(x => x.Id).ToList();
            return announcement;
        }
        public async Task<PaginationResult<ViewMasterAnnouncementVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {

            var dateFormatConverter = new DateFormatConverter();

            // The count is a separate query with the same filter, so TotalItems covers every page
            // and not just the one returned.
            var totalItems = _masterAnnouncementRepository.Query().Where(w => w.IsDelete == false).Count();

            // Sorting comes before Skip and Take so pages are stable; for example, pageNumber 3
            // with pageSize 10 skips 20 rows and returns rows 21 to 30.
            var announcement = _masterAnnouncementRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterAnnouncementVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate(x.EffectiveFrom) : null,
                EffectiveTo = x.EffectiveTo != null ? dateFormatConverter.FormatDate(x.EffectiveTo.Value) : null,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).ToList();
            // The queries above have already run synchronously, so the result is only wrapped in a
            // completed task.
            return await Task.FromResult(new PaginationResult<ViewMasterAnnouncementVM>
            {
                Items = announcement,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        public async Task<MasterAnnouncementVM?> GetDataById(int id, int? userid = null)
        {
            var result = _masterAnnouncementRepository.GetById(id);
            var announcement = new MasterAnnouncementVM();

            // The lock is claimed only when a caller id is given, the record exists and nobody
            // holds it; if another user holds it, EditingBy stays as it is.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterAnnouncementRepository.Edit(result);
                    _masterAnnouncementRepository.Save();

                }
            }
            announcement = _mapper.Map<MasterAnnouncementVM>(result);
            if (announcement != null)
            {
                // The lock holder's first and last name are joined with a space, and the result is
                // null when EditingBy matches no user.
                announcement.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }

            return await Task.FromResult(announcement);
        }

        public async Task CancelEditingById(int id , int userid)
        {
            var result = _masterAnnouncementRepository.GetById(id);

            // Only the user who holds the lock can clear it; a call from any other user changes
            // nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterAnnouncementRepository.EditAsync(result);
                await _masterAnnouncementRepository.SaveAsync();
            }
        }

        public async Task<List<MasterAnnouncementVM>?> GetByEffectiveDate()
        {
            List<MasterAnnouncementVM> announcement = new List<MasterAnnouncementVM>();

            // Both ends of the window include today, so an announcement ending today still
            // appears, and an EffectiveTo equal to DateTime.MinValue is excluded.
            var ann = _masterAnnouncementRepository.FindAll(x => x.EffectiveFrom <= DateTime.Now.Date && x.EffectiveTo != DateTime.MinValue && x.EffectiveTo >= DateTime.Now.Date && x.IsActive == true && x.IsDelete == false);
            // Sorting by descending Id happens in memory, after the matches are mapped.
            announcement = _mapper.Map<List<MasterAnnouncementVM>>(ann).OrderByDescending(x => x.Id).ToList();

            return announcement;
        }
    }
}
