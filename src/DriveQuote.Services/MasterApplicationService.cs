/*
 * Manages MasterApplication records through the unit-of-work repository: a filtered, sorted, paged
 * search, creation, modification, plain and paged listings, and lookup by id with a per-user
 * editing lock. Every listing leaves out rows whose IsDelete flag is set. GetDataById claims a
 * free record for a user by storing that user in EditingBy, and CancelEditingById clears the lock
 * only for the user who holds it. Modify calls GetDataById without a user id, so it reads the
 * stored creation audit fields without claiming the lock. Each write is followed at once by a save
 * call.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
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
    public class MasterApplicationService : BaseService<MasterApplication>, IMasterApplicationService
    {
        private readonly IRepository<MasterApplication> _applicationRepository;
        private readonly Contract.Common.IRepository<global::Entities.Models.User> _userRepository;

        public MasterApplicationService(IUnitOfWork unitOfWork, IMapper mapper) 
            : base(unitOfWork, mapper)
        {
            _applicationRepository = unitOfWork.GetRepository<MasterApplication>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        public async Task<ReturnBy<MasterApplicationVM>> GetPaginated(PaginationBy search)
        {
            try
            {
                // Order and filter are strings that System.Linq.Dynamic.Core parses at runtime, so
                // an empty OrderBy falls back to ordering by "Id".
                string orderbyStr = string.IsNullOrEmpty(search.OrderBy) ? "Id" : search.OrderBy;
                string wherestr = Search.WhereString(search);

                IQueryable<MasterApplication> query;
                if (!string.IsNullOrEmpty(search.CommonSearch))
                {
                    // Both sides are lower-cased, so the free-text search on Name ignores case.
                    query = _applicationRepository.Query().Where(wherestr).Where(w => !w.IsDelete && w.Name.ToLower().Contains(search.CommonSearch.ToLower())).AsQueryable()
                        .OrderBy(orderbyStr);
                }
                else
                {
                    query = _applicationRepository.Query().Where(wherestr).Where(w => !w.IsDelete).AsQueryable()
                        .OrderBy(orderbyStr);
                }
                // PageIndex is zero-based: with PageIndex 2 and PageSize 10, 20 rows are skipped
                // and 10 are taken; ProjectTo maps the rows inside the query.
                var result = new ReturnBy<MasterApplicationVM>
                {
                    list = await query.Skip(search.PageIndex * search.PageSize).Take(search.PageSize).ProjectTo<MasterApplicationVM>(_mapper.ConfigurationProvider).ToListAsync()
                };

                // The count runs on the query before Skip/Take, so RecordCount is the total number
                // of matches, not the size of the page.
                result.RecordCount = await query.CountAsync();

                return await Task.FromResult(result);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task Create(CreateMasterApplicationVM createMasterApplicationVM, int? userid)
        {
            var application = _mapper.Map<MasterApplication>(createMasterApplicationVM);
            // CreatedDate uses local server time, and CreatedBy stays null when no user id is
            // given.
            application.CreatedBy = userid;
            application.CreatedDate = DateTime.Now;
            await _applicationRepository.AddAsync(application);
            await _applicationRepository.SaveAsync();
        }

        public async Task Modify(EditMasterApplicationVM editMasterApplicationVM, int? userid)
        {
            // The entity built here is a new instance from the view model, so the creation audit
            // fields have to be copied from the stored row before saving.
            MasterApplication application = _mapper.Map<MasterApplication>(editMasterApplicationVM);

            application.ModifiedBy = userid;

            // No user id is passed, so this lookup never sets EditingBy.
            var editData = await GetDataById(editMasterApplicationVM.Id);

            // When no row with this id exists, the creation fields keep whatever values the
            // mapping produced.
            if(editData != null)
            {
                application.CreatedBy = editData.CreatedBy;
                application.CreatedDate = editData.CreatedDate;
            }

            await _applicationRepository.EditAsync(application);
            await _applicationRepository.SaveAsync();
        }

        public async Task<List<ViewMasterApplicationVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            // ToList runs the query synchronously, and dates are formatted to strings inside the
            // projection; rows come back with the highest Id first.
            var lstMasterApplication = _applicationRepository.Query().Where(w => !w.IsDelete).Select(x =>

               new ViewMasterApplicationVM

               {
                   Id = x.Id,
                   IsActive = x.IsActive,
                   Name = x.Name,

                   CreatedDate = x.CreatedDate == null ? null : dateFormatConverter.FormatDateTime(x.CreatedDate.Value),
                   ModifiedDate = x.ModifiedDate == null ? null : dateFormatConverter.FormatDateTime(x.ModifiedDate.Value),
               }).OrderByDescending(x => x.Id).ToList();

            return lstMasterApplication;
        }

        public async Task<MasterApplicationVM> GetDataById(int id, int? userid=null)
        {
            try
            {
                var result = _applicationRepository.GetById(id);

                // The lock is claimed only when a user id is given, the record exists and no one
                // holds it; a record already held by another user is left unchanged.
                if(userid.HasValue && result != null)
                {
                    if (result.EditingBy == null)
                    {
                        result.EditingBy = userid;
                        _applicationRepository.Edit(result);
                        _applicationRepository.Save();
                    }
                }
                
                var res = new MasterApplicationVM();
                
                res = _mapper.Map<MasterApplicationVM>(result);
                
                if (res != null && result != null)
                {
                    // Gives the lock holder's first and last name joined by a space; when
                    // EditingBy is null no user matches and the name is null.
                    res.EditingByName = _userRepository
                        .Query()     
                        .Where(x=>x.Id == result.EditingBy)
                        .Select(x => x.FirstName + " " + x.LastName)
                        .FirstOrDefault();
                }
                
                return await Task.FromResult(res);
            }
            catch (Exception)
            {

                throw;
            }
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _applicationRepository.GetById(id);
            // Only the user who currently holds the lock can release it; for anyone else the call
            // does nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _applicationRepository.EditAsync(result);
                await _applicationRepository.SaveAsync();
            }
        }

        public async Task<PaginationResult<ViewMasterApplicationVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            try
            {
                var dateFormatConverter = new DateFormatConverter();

                var query = _applicationRepository.Query().Where(w => !w.IsDelete);

                // The total is counted on the filtered query before paging, so it covers every
                // page.
                var totalItems = query.Count();

                // pageNumber is one-based: page 3 with pageSize 10 skips 20 rows and takes the
                // next 10, ordered by descending Id.
                var data = query.OrderByDescending(x => x.Id).Skip(((pageNumber - 1) * pageSize)).Take(pageSize);

                var applications = data.Select(x => new ViewMasterApplicationVM()

                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,

                    CreatedDate = x.CreatedDate == null ? null : dateFormatConverter.FormatDateTime(x.CreatedDate.Value),
                    ModifiedDate = x.ModifiedDate == null ? null : dateFormatConverter.FormatDateTime(x.ModifiedDate.Value)
                }).ToList();

                // Echoes the requested page number and size beside the items, so the caller can
                // compute the page count from TotalItems.
                var result = new PaginationResult<ViewMasterApplicationVM>()
                {
                    Items = applications,
                    PageNumber = pageNumber,
                    PageSize = pageSize,
                    TotalItems = totalItems
                };
                return await Task.FromResult(result);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
