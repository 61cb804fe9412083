/*
 * Manages GST term records through repositories taken from the unit of work. It creates and
 * modifies terms with audit user and local timestamps, and lists non-deleted terms
 * newest-id-first, either all at once or one page at a time. A per-record edit lock lives in
 * EditingBy: GetDataById claims it when given a user id, and CancelEditingById releases it. Modify
 * reads the stored row through GetDataById without a user id, so it never takes the lock.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.Services
{
    public class MasterGSTTermsService: BaseService<MasterGSTTerm>, IMasterGSTTermsService
    {
        private readonly IRepository<MasterGSTTerm> _masterGSTTermRepository;
        private readonly IRepository<User> _userRepository;
        public MasterGSTTermsService(IUnitOfWork unitOfWork, IMapper mapper)
        : base(unitOfWork, mapper)
        {
            _masterGSTTermRepository = unitOfWork.GetRepository<MasterGSTTerm>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        /// <summary>
        /// CreatedBy may be null when no caller id is known; the row is saved at once.
        /// </summary>
        public async Task Create(CreateMasterGSTTermsVM createMasterGSTTermsVM, int? userid)
        {
            var gstTerms = _mapper.Map<CreateMasterGSTTermsVM, MasterGSTTerm>(createMasterGSTTermsVM);
            gstTerms.CreatedBy = userid;
            gstTerms.CreatedDate = DateTime.Now;
            await _masterGSTTermRepository.AddAsync(gstTerms);
            await _masterGSTTermRepository.SaveAsync();
        }

        public async Task Modify(EditMasterGSTTermsVM editMasterGSTTermsVM, int? userid)
        {
            // A new entity is built from the view model instead of loading the stored one, so
            // creation audit values must be copied from the stored row below or they would be
            // overwritten.
            var gstTerms = _mapper.Map<EditMasterGSTTermsVM, MasterGSTTerm>(editMasterGSTTermsVM);
            gstTerms.ModifiedBy = userid;
            gstTerms.ModifiedDate = DateTime.Now;
            var result = await GetDataById(editMasterGSTTermsVM.Id);
            // If no stored row exists, the mapped creation values stay as they are and the edit is
            // still attempted.
            if (result != null) { gstTerms.CreatedBy = result.CreatedBy; gstTerms.CreatedDate = result.CreatedDate; }
            await _masterGSTTermRepository.EditAsync(gstTerms);
            await _masterGSTTermRepository.SaveAsync();
        }

        public async Task<List<ViewMasterGSTTermsVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Soft-deleted rows are excluded, and dates become formatted strings or null when
            // unset. Sorting by Id descending puts the newest ids first.
            var masterGSTTerms = _masterGSTTermRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterGSTTermsVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Term = x.Term,
                CreatedDate = (x.CreatedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null),
                ModifiedDate = (x.ModifiedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null)
            }).OrderByDescending(x => x.Id).ToList();
            return masterGSTTerms;
        }

        public async Task<MasterGSTTermsVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterGSTTermRepository.GetById(id);

            // An existing holder is never replaced, even by a different user, so the returned view
            // shows who currently holds the lock.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterGSTTermRepository.Edit(result);
                    _masterGSTTermRepository.Save();
                }
            }

            var view = _mapper.Map<MasterGSTTermsVM>(result);
            if (view != null)
                view.EditingByName =  _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(view);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterGSTTermRepository.GetById(id);
            // A missing row gives null, which never equals userid, so nothing changes; only the
            // holder can release.
            if (result?.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterGSTTermRepository.EditAsync(result);
                await _masterGSTTermRepository.SaveAsync();
            }
        }

        public async Task<PaginationResult<ViewMasterGSTTermsVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // The count uses the same filter as the page, so TotalItems matches the listed rows.
            var totalItems = _masterGSTTermRepository.Query().Where(w => w.IsDelete == false).Count();
            // The sort runs before Skip so pages are stable. For example, pageNumber 3 with
            // pageSize 10 skips 20 rows and takes the next 10.
            var masterGSTTerms = _masterGSTTermRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterGSTTermsVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Term = x.Term,
                CreatedDate = (x.CreatedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null),
                ModifiedDate = (x.ModifiedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null)
            }).ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterGSTTermsVM>
            {
                Items = masterGSTTerms,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
    }
}
