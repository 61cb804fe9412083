/*
 * Serves master industry type records: paged and full listings that leave out soft-deleted rows,
 * create and modify with audit fields, and a per-record editing lock. All reads and writes go
 * through repositories taken from the unit of work. GetDataById can claim the lock for a user and
 * looks up the lock holder's name in the user repository. CancelEditingById releases the lock only
 * for that same user. Modify calls GetDataById without a user id, so the lock is left alone while
 * it copies creation audit values. GetPaginated counts pages from zero, while
 * GetAllDataByPagination counts them from one.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterIndustryTypeService : BaseService<MasterIndustryType>, IMasterIndustryTypeService
    {
        /// <summary>
        /// Both repositories come from the unit of work passed to the constructor.
        /// </summary>
        private readonly Contract.Common.IRepository<MasterIndustryType> _industryTypeRepository;
        private readonly Contract.Common.IRepository<global::Entities.Models.User> _userRepository;
        public MasterIndustryTypeService(Contract.Common.IUnitOfWork unitOfWork, IMapper mapper)
                : base(unitOfWork, mapper)
        {
            _industryTypeRepository = unitOfWork.GetRepository<MasterIndustryType>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }
        public async Task<ReturnBy<MasterIndustryTypeVM>> GetPaginated(PaginationBy search)
        {
            var returnBy = new ReturnBy<MasterIndustryTypeVM>();
            try
            {
                // OrderBy here takes a string and comes from System.Linq.Dynamic.Core, so the
                // field name is parsed at run time. Without a field name, rows are sorted by Id.
                var orderBy = string.IsNullOrEmpty(search.OrderBy) ? "Id" : search.OrderBy;
                // The string from Search.WhereString is applied as a Dynamic LINQ filter before
                // the soft-delete filter.
                var whereExp = Search.WhereString(search);
                IQueryable<MasterIndustryType> query;
                if (!string.IsNullOrEmpty(search.CommonSearch))
                {
                    // Lowering both sides makes CommonSearch a case-insensitive substring match on
                    // Type.
                    query = _industryTypeRepository.Query().Where(whereExp).Where(x => x.IsDelete == false).AsQueryable()
                    .Where(x => x.Type.ToLower().Contains(search.CommonSearch.ToLower())).OrderBy(orderBy);
                }
                else
                {
                    query = _industryTypeRepository.Query().Where(whereExp).Where(x => x.IsDelete == false).AsQueryable().OrderBy(orderBy);
                }
                // Paging is zero-based: PageIndex 2 with PageSize 10 skips 20 rows and returns
                // rows 21 to 30. ProjectTo maps the rows to the view model inside the query.
                returnBy.list = await query.Skip(search.PageIndex * search.PageSize).Take(search.PageSize).ProjectTo<MasterIndustryTypeVM>(_mapper.ConfigurationProvider).ToListAsync();
                // Counting the filtered query before paging makes RecordCount the total number of
                // matches, not the size of the page.
                returnBy.RecordCount = await query.CountAsync();
                return await Task.FromResult(returnBy);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public async Task Create(CreateMasterIndustryTypeVM createMasterIndustryTypeVM, int? userid)
        {
            var addMaster = _mapper.Map<CreateMasterIndustryTypeVM, MasterIndustryType>(createMasterIndustryTypeVM);
            addMaster.CreatedBy = userid;
            // CreatedDate is stamped with local server time.
            addMaster.CreatedDate = DateTime.Now;
            await _industryTypeRepository.AddAsync(addMaster);
            await _industryTypeRepository.SaveAsync();
        }

        public async Task Modify(EditMasterIndustryTypeVM editMasterIndustryTypeVM, int? userid)
        {
            // A new entity is built from the view model instead of loading the stored row.
            var industryType = _mapper.Map<EditMasterIndustryTypeVM, MasterIndustryType>(editMasterIndustryTypeVM);
            industryType.ModifiedBy = userid;
            // No user id is passed here, so reading the stored row does not claim the editing
            // lock. When no row is found, the creation audit values stay unset.
            var existingData = await GetDataById(editMasterIndustryTypeVM.Id);
            if (existingData is not null)
            {
                industryType.CreatedBy = existingData.CreatedBy;
                industryType.CreatedDate = existingData.CreatedDate;
            }
            await _industryTypeRepository.EditAsync(industryType);
            await _industryTypeRepository.SaveAsync();
        }

        public async Task<List<ViewMasterIndustryTypeVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Returns every non-deleted row with the highest Id first. Dates are turned into text
            // by DateFormatConverter, and null dates stay null.
            var result = _industryTypeRepository.Query()
             .Where(w => w.IsDelete == false)
             .Select(x => new ViewMasterIndustryTypeVM
             {
                 Id = x.Id,
                 IsActive = x.IsActive,
                 SapCode = x.SapCode,
                 Type = x.Type,
                 CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                 ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
             }).OrderByDescending(x => x.Id).ToList();
            return result;
        }
        public async Task<MasterIndustryTypeVM> GetDataById(int id, int? userid = null)
        {
            var result = _industryTypeRepository.GetById(id);
            // The lock is claimed only when a user id is given and the row exists. An existing
            // holder is never replaced, so the first user keeps the lock until CancelEditingById
            // clears it.
            if (userid.HasValue && result != null)
            {
                if (!result.EditingBy.HasValue)
                {
                    result.EditingBy = userid;
                    _industryTypeRepository.Edit(result);
                    _industryTypeRepository.Save();
                }
            }
            var vmResult = new MasterIndustryTypeVM();
            // The mapped result replaces the empty view model created just above.
            vmResult = _mapper.Map<MasterIndustryTypeVM>(result);
            // EditingByName is the holder's first and last name joined by a space. It is null when
            // no one holds the lock.
            if (vmResult != null)
                vmResult.EditingByName = _userRepository.Query()
                        .Where(x => x.Id == result.EditingBy)
                        .Select(x => x.FirstName + " " + x.LastName)
                        .FirstOrDefault();
            return await Task.FromResult(vmResult);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _industryTypeRepository.GetById(id);
            // Nothing changes when the row is missing or the lock belongs to another user, so only
            // the holder can release it.
            if (result?.EditingBy == userid)
            {
                result.EditingBy = null;
                await _industryTypeRepository.EditAsync(result);
                await _industryTypeRepository.SaveAsync();
            }
        }
        public async Task<PaginationResult<ViewMasterIndustryTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // The total is counted in a separate query over all non-deleted rows, apart from the
            // page.
            var totalItems = _industryTypeRepository.Query().Where(w => w.IsDelete == false).Count();           
            var result = _industryTypeRepository.Query()
            .Where(w => w.IsDelete == false)
            .OrderByDescending(x => x.Id)
            .Skip((pageNumber - 1) * pageSize)
            .Take(pageSize)
            .Select(x => new ViewMasterIndustryTypeVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                SapCode = x.SapCode,
                Type = x.Type,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            })
            .ToList();
            var paginationResult = new PaginationResult<ViewMasterIndustryTypeVM>
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };

            // The queries above run synchronously, and the result is only wrapped in a completed
            // task.
            return await Task.FromResult(paginationResult);
        }
    }
}
