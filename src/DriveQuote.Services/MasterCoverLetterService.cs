/*
 * Manages cover-letter records through a repository taken from the unit of work, mapping view
 * models to entities on save and projecting entities into view models with formatted date strings.
 * The EditingBy field acts as an edit lock: GetDataById claims it when given a user id and the
 * record is unclaimed, and CancelEditingById clears it only for the user holding it. Listings skip
 * rows flagged IsDelete and sort by descending Id. Modify reads the stored record before saving so
 * its creation stamps carry over.
 */
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterCoverLetterService : BaseService<MasterCoverLetter>, IMasterCoverLetterService
    {
        private readonly Contract.Common.IRepository<MasterCoverLetter> _masterCoverLetterRepository;
        /// <summary>
        /// Used only to look up the display name of the user holding the edit lock.
        /// </summary>
        private readonly Contract.Common.IRepository<User> _userRepository;

        public MasterCoverLetterService(Contract.Common.IUnitOfWork unitOfWork, AutoMapper.IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterCoverLetterRepository = unitOfWork.GetRepository<MasterCoverLetter>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        /// <summary>
        /// The creator and the local time are stamped after mapping, then the entity is added and
        /// saved at once.
        /// </summary>
        public async Task Create(CreateMasterCoverLetterVM createMasterCoverLetterVM, int? userid)
        {
            var coverLetter = _mapper.Map<MasterCoverLetter>(createMasterCoverLetterVM);
            coverLetter.CreatedBy = userid;
            coverLetter.CreatedDate = DateTime.Now;
            await _masterCoverLetterRepository.AddAsync(coverLetter);
            await _masterCoverLetterRepository.SaveAsync();
        }
        public async Task Modify(EditMasterCoverLetterVM editMasterCoverLetterVM, int? userid)
        {
            var coverLetter = _mapper.Map<MasterCoverLetter>(editMasterCoverLetterVM);
            coverLetter.ModifiedBy = userid;
            // Called without a user id, so reading the stored record here does not claim the edit
            // lock.
            var existData = await GetDataById(editMasterCoverLetterVM.Id);
            // Creation fields are copied from the stored record so the edit keeps them; if no
            // record is found they stay as mapped.
            if (existData != null)
            {
                coverLetter.CreatedBy = existData.CreatedBy;
                coverLetter.CreatedDate = existData.CreatedDate;
            }
            await _masterCoverLetterRepository.EditAsync(coverLetter);
            await _masterCoverLetterRepository.SaveAsync();

        }
        public async Task<List<ViewMasterCoverLetterVM>> GetAllData()
        {

            DateFormatConverter dateFormatConverter = new();
            // Rows flagged IsDelete are excluded, and each nullable date becomes a null string
            // rather than a formatted value.
            var query = _masterCoverLetterRepository.Query().Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterCoverLetterVM()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    CoverLetter = x.CoverLetter,
                    EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate((DateTime)x.EffectiveFrom) : null,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null
                });
            return query.OrderByDescending(x => x.Id).ToList();
        }
        public async Task<MasterCoverLetterVM> GetDataById(int id, int? userid = null)
        {
            var result =  _masterCoverLetterRepository.GetById(id);
            
            // The lock is claimed only when a user id is given and nobody holds it; if another
            // user holds it, it is left unchanged and EditingByName reports that holder.
            if(userid != null && result != null){
                if(result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterCoverLetterRepository.Edit(result);
                    // Saved immediately so other readers see the claim.
                    _masterCoverLetterRepository.Save();
                }
            }
            var mastercoverletterVM = _mapper.Map<MasterCoverLetterVM>(result);
            // First and last name are joined with one space; when EditingBy is null no user
            // matches and the name stays null.
            if (mastercoverletterVM != null)
                mastercoverletterVM.EditingByName = await _userRepository.Query()
                    .Where(x => x.Id == result.EditingBy)
                    .Select(x => x.FirstName + " " + x.LastName)
                    .FirstOrDefaultAsync();
            return mastercoverletterVM;
            
        }
        public async Task CancelEditingById(int id, int userid)
        {
            
            var existData = _masterCoverLetterRepository.GetById(id);
            // A missing record yields null, which never equals userid, so nothing is saved; a lock
            // held by another user is also left alone.
            if (existData?.EditingBy == userid)
            {
                existData.EditingBy = null;
                await _masterCoverLetterRepository.EditAsync(existData);
                await _masterCoverLetterRepository.SaveAsync();
            }
        }
        public async Task<ViewByEffectiveFromCoverLetterVM> GetByEffectiveDate()
        {
            // Returned with CoverLetter unset when no letter qualifies.
            ViewByEffectiveFromCoverLetterVM result = new ViewByEffectiveFromCoverLetterVM();
            // EffectiveFrom is a formatted string here, so it is parsed back for the comparison;
            // Convert.ToDateTime turns a null string into DateTime.MinValue, so letters without a
            // date pass the filter. The survivors are sorted by the string descending and the
            // first is taken.
            var coverLetter = GetAllData().Result.Where(x => Convert.ToDateTime(x.EffectiveFrom) <= DateTime.Now).OrderByDescending(y => y.EffectiveFrom).FirstOrDefault();
            if (coverLetter != null)
            {
                result.CoverLetter = coverLetter.CoverLetter;
            }
            return result;
        }

        public async Task<PaginationResult<ViewMasterCoverLetterVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter dateFormatConverter = new();
            var query = _masterCoverLetterRepository.Query().Where(w => w.IsDelete == false);
            // Counted before paging, so TotalItems covers every non-deleted row.
            var totalItems = query.Count();
            // For pageNumber 3 and pageSize 10, Skip(20) and Take(10) return rows 21 to 30 of the
            // descending order.
            var items = query.OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterCoverLetterVM()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    CoverLetter = x.CoverLetter,
                    EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate((DateTime)x.EffectiveFrom) : null,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null
                }).ToList();

            // The page is already built synchronously; Task.FromResult only wraps it.
            return await Task.FromResult(new PaginationResult<ViewMasterCoverLetterVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
    }

}
