/*
 * Manages region records through repositories taken from a shared unit of work, and lists only
 * rows whose IsDelete flag is false. Reads come in two paging styles: GetAllDataByPagination takes
 * a 1-based page number, and GetPaginated takes a zero-based page index with dynamic filter and
 * sort strings. GetDataById can place an editing lock by storing the caller in EditingBy.
 * CancelEditingById clears that lock, but only for the user who holds it. Modify reads the stored
 * row first so the creator and creation date carry over to the edited entity.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using AutoMapper.QueryableExtensions;
using System;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Services.Common;
using Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;

namespace DriveQuote.Services
{
    public class MasterRegionService : BaseService<MasterRegion>, IMasterRegionService
    {
        private readonly IRepository<MasterRegion> _regionRepository;
        private readonly IRepository<User> _userRepository;
        /// <summary>
        /// Both repositories come from the same unit of work that the base service receives.
        /// </summary>
        public MasterRegionService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _regionRepository = unitOfWork.GetRepository<MasterRegion>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// Stamps the creator and the local server time, then saves at once.
        /// </summary>
        public async Task Create(CreateMasterRegionVM createMasterRegionVM, int? userid)
        {
            var result = _mapper.Map<CreateMasterRegionVM, MasterRegion>(createMasterRegionVM);
            result.CreatedBy = userid;
            result.CreatedDate = DateTime.Now;
            await _regionRepository.AddAsync(result);
            await _regionRepository.SaveAsync();
        }

        public async Task<List<ViewMasterRegionVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Runs synchronously with the newest Id first. A missing CreatedDate becomes the
            // default value, and a missing ModifiedDate becomes null.
            var result = _regionRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterRegionVM
            {Id=x.Id,IsActive=x.IsActive,Name=x.Name 
            , CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : default,
            ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).OrderByDescending(x => x.Id).ToList();
            return await Task.FromResult(result);
        }

        public async Task<PaginationResult<ViewMasterRegionVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            var regions = _regionRepository.Query().Where(w => w.IsDelete == false);
            // The count is taken before paging, so TotalItems covers every non-deleted row, not
            // just the page.
            var totalCount = regions.Count();

            // pageNumber is 1-based: page 3 with size 10 skips 20 rows. Ordering comes before Skip
            // so that pages follow a fixed sequence.
            List<ViewMasterRegionVM> result = regions.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterRegionVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name
           ,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : default,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterRegionVM> { Items = result, PageNumber = pageNumber, PageSize = pageSize, TotalItems = totalCount });
        }

        public async Task<MasterRegionVM> GetDataById(int id, int? userid = null)
        {
            MasterRegionVM result = new();
            var region = _regionRepository.GetById(id);
       
            // The lock is only taken when a user is given and the region exists, and an existing
            // holder is never replaced. Calls without a userid only read.
            if(userid !=null && region!=null)
        { 
                if(region.EditingBy == null)
            {
                    region.EditingBy = userid;
                _regionRepository.Edit(region);
                _regionRepository.Save();
            }
            }
            result = _mapper.Map<MasterRegionVM>(region);

            if (result != null)
                result.EditingByName =  _userRepository.Query().Where(x => x.Id == region.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();

            return await Task.FromResult(result);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var region= _regionRepository.GetById(id);
            // Any other user, or an unlocked row, leaves the record untouched.
            if (region.EditingBy == userid)
            {
                region.EditingBy = null;
                await _regionRepository.EditAsync(region);
                await _regionRepository.SaveAsync();
            }
        }

        public async Task<ReturnBy<MasterRegionVM>> GetPaginated(PaginationBy search)
        {
            try
            {
                // Falls back to sorting by Id. The sort and filter strings are applied as dynamic
                // LINQ expressions.
                var orderBy = string.IsNullOrEmpty(search.OrderBy) ? "Id" : search.OrderBy;
                var whereString = Search.WhereString(search);
                IQueryable<MasterRegion> query;
                if (!string.IsNullOrEmpty(search.CommonSearch))
                {  
         // Lowercases both sides so the free-text match on Name ignores case.
         query = _regionRepository.Query().Where(whereString).Where(w => w.IsDelete == false).Where(w => w.Name.ToLower().Contains(search.CommonSearch.ToLower())).OrderBy(orderBy).AsQueryable();

                }
                else
                {
                     query = _regionRepository.Query().Where(whereString).Where(w => w.IsDelete == false).OrderBy(orderBy).AsQueryable();

                }

                ReturnBy<MasterRegionVM> obj = new();

                // PageIndex is zero-based: index 2 with size 10 skips 20 rows. The record count
                // runs over the whole filtered query, not the page.
                obj.list = await query.Skip(search.PageIndex * search.PageSize).Take(search.PageSize).ProjectTo<MasterRegionVM>(_mapper.ConfigurationProvider).ToListAsync();
                obj.RecordCount = await query.CountAsync();
                return await Task.FromResult(obj);

            }
            catch (Exception)
            {
                throw;
            }
        }
        public async Task Modify(EditMasterRegionVM editMasterRegionVM, int? userid)
        {
            var region = _mapper.Map<EditMasterRegionVM, MasterRegion>(editMasterRegionVM);
            region.ModifiedBy = userid;

            // Called without a userid, so reading the stored record here does not take the editing
            // lock.
            var masterRegionVM = await GetDataById(editMasterRegionVM.Id);
            if (masterRegionVM != null)
            {
                region.CreatedBy = masterRegionVM.CreatedBy;
                region.CreatedDate = masterRegionVM.CreatedDate;
            }

            await _regionRepository.EditAsync(region);
            await _regionRepository.SaveAsync();
        }
    }
}
