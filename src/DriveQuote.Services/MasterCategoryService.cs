/*
 * Manages master category records through a repository from the unit of work: it creates and edits
 * them with audit fields, lists undeleted ones newest first (all at once or by page), and fetches
 * one by id. Fetching with a user id also marks the record as being edited by that user if no one
 * else has it marked. CancelEditingById clears that mark only for the user who holds it.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterCategoryService : BaseService<MasterCategory>, IMasterCategoryService
    {
        private readonly IRepository<MasterCategory> _masterCategoryRepository;
        /// <summary>
        /// Used only to look up the display name of the user in EditingBy.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterCategoryService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterCategoryRepository = unitOfWork.GetRepository<MasterCategory>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }
        public async Task Create(CreateMasterCategoryVM createMasterCategoryVM, int? userid)
        {
            var category = _mapper.Map<MasterCategory>(createMasterCategoryVM);
            category.CreatedBy = userid;
            category.CreatedDate = DateTime.Now;
            await _masterCategoryRepository.AddAsync(category);
            await _masterCategoryRepository.SaveAsync();
        }
        public async Task Modify(EditMasterCategoryVM editMasterCategoryVM, int? userid)
        {
            // The entity is built from the view model rather than loaded, so CreatedBy and
            // CreatedDate are copied from the stored record below; if no record exists for the id,
            // they keep their mapped values.
            var category = _mapper.Map<MasterCategory>(editMasterCategoryVM);
            category.ModifiedBy = userid;
            // No user id is passed, so this read never sets EditingBy.
            var result = await GetDataById(editMasterCategoryVM.Id);
            if (result != null)
            {
                category.CreatedBy = result.CreatedBy;
                category.CreatedDate = result.CreatedDate;
            }
            await _masterCategoryRepository.EditAsync(category);
            await _masterCategoryRepository.SaveAsync();
        }

        public async Task<List<ViewMasterCategoryVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Soft-deleted rows (IsDelete true) are excluded, and the list is ordered by
            // descending Id.
            var list = _masterCategoryRepository.Query().Where(w => w.IsDelete == false)
                         .Select(x => new ViewMasterCategoryVM
                         {
                             Id = x.Id,
                             IsActive = x.IsActive,
                             Name = x.Name,
                             CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                             ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
                         }).OrderByDescending(x => x.Id).ToList();
            return list;
        }

        public async Task<PaginationResult<ViewMasterCategoryVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            var records = _masterCategoryRepository.Query().Where(w => w.IsDelete == false);
            // The count is taken before paging, so TotalItems covers every undeleted row, not just
            // this page.
            var totalRecords = records.Count();
            // For example, pageNumber 3 with pageSize 10 skips 20 rows and returns the 21st to
            // 30th by descending Id.
            var list = records.OrderByDescending(w => w.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterCategoryVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
            }).ToList();

            var paginationResult = new PaginationResult<ViewMasterCategoryVM>()
            {
                Items = list,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalRecords
            };
            // The query runs synchronously; the result is only wrapped in a completed task.
            return await Task.FromResult(paginationResult);
        }

        public async Task<MasterCategoryVM> GetDataById(int id, int? userid = null)
        {
            var master = new MasterCategoryVM();
            var result = _masterCategoryRepository.GetById(id);
            // A user id marks the record only if it exists and EditingBy is empty, and the change
            // is saved at once; an existing mark is left as it is.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterCategoryRepository.Edit(result);
                    _masterCategoryRepository.Save();
                }
            }
            master = _mapper.Map<MasterCategoryVM>(result);
            // When no record exists, master is expected to be null, and the name lookup is
            // skipped.
            if (master != null)
                master.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x=> x.FirstName+" "+x.LastName).FirstOrDefault();
            return await Task.FromResult(master);
        }

        public async Task CancelEditingById(int id, int userid)
        {

            var result = _masterCategoryRepository.GetById(id);
            // A missing record makes the left side null, so the test fails and nothing is saved; a
            // mark held by another user is also left unchanged.
            if (result?.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterCategoryRepository.EditAsync(result);
                await _masterCategoryRepository.SaveAsync();
            }

        }
    }
}
