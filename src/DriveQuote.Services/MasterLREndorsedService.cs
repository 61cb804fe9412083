/*
 * Manages master LR endorsed records: it creates, edits, lists, pages and fetches them, and it
 * releases an editing claim. It uses two repositories taken from the same unit of work. Fetching
 * with a user id claims the record by setting EditingBy when nobody holds it, and
 * CancelEditingById releases the claim only for that same user. Modify reads the stored row
 * through GetDataById first, so the creation audit fields survive the mapped overwrite.
 */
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
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterLREndorsedService : BaseService<MasterLREndorsed>, IMasterLREndorsedService
    {
        private readonly IRepository<MasterLREndorsed> _masterLREndorsedRepository;
        
        /// <summary>
        /// Used only to turn the EditingBy id into a display name in GetDataById.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;

        public MasterLREndorsedService(IUnitOfWork unitOfWork, AutoMapper.IMapper mapper)
                : base(unitOfWork, mapper)
        {
            _masterLREndorsedRepository = unitOfWork.GetRepository<MasterLREndorsed>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        public async Task Create(CreateMasterLREndorsedVM masterLREndorsedVM, int? userid)
        {
            var master = _mapper.Map<MasterLREndorsed>(masterLREndorsedVM);
            // Stamped with the server's local clock, not UTC.
            master.CreatedDate = System.DateTime.Now;
            master.CreatedBy = userid;

            await _masterLREndorsedRepository.AddAsync(master);
            await _masterLREndorsedRepository.SaveAsync();
        }

        public async Task Modify(EditMasterLREndorsedVM masterLREndorsedVM, int? userid)
        {
            var master = _mapper.Map<MasterLREndorsed>(masterLREndorsedVM);
            master.ModifiedBy = userid;

            // No user id is passed here, so this lookup never claims the record. If the row is
            // found, its CreatedBy and CreatedDate replace whatever the edit model mapped. If it
            // is not found, the mapped values are kept.
            var getMasterLREndorsedById = await GetDataById(masterLREndorsedVM.Id);

            if (getMasterLREndorsedById != null)
            {
                master.CreatedBy = getMasterLREndorsedById.CreatedBy;
                master.CreatedDate = getMasterLREndorsedById.CreatedDate;
            }

            await _masterLREndorsedRepository.EditAsync(master);
            await _masterLREndorsedRepository.SaveAsync();
        }

        public async Task<List<ViewMasterLREndorsedVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Soft-deleted rows are left out and the newest ids come first. A null date becomes a
            // null string instead of a formatted one.
            return _masterLREndorsedRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterLREndorsedVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).OrderByDescending(x => x.Id).ToList();
        }

        public async Task<PaginationResult<ViewMasterLREndorsedVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            var allData = _masterLREndorsedRepository.Query().Where(w => w.IsDelete == false);

            // The count is taken on the filtered query before paging, so TotalItems covers every
            // non-deleted row. For example, pageNumber 2 and pageSize 10 skip 10 rows and take up
            // to the next 10 by descending id.
            var totalItems = allData.Count();
            var items = allData.OrderByDescending(x => x.Id)
            .Skip((pageNumber - 1) * pageSize)
            .Take(pageSize)
            .Select(x => new ViewMasterLREndorsedVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != default(DateTime?) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).ToList();

            // All the work above is synchronous; Task.FromResult only wraps the finished result.
            return await Task.FromResult(new PaginationResult<ViewMasterLREndorsedVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        public async Task<MasterLREndorsedVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterLREndorsedRepository.GetById(id);

            if (userid != null)
            {
                // The claim is taken only when the record is free. If another user already holds
                // it, their claim stays, and EditingByName tells the caller who that is.
                if (result != null && result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterLREndorsedRepository.Edit(result);
                    _masterLREndorsedRepository.Save();
                }
            }

            var lrEndorsedVM = _mapper.Map<MasterLREndorsedVM>(result);
            if (lrEndorsedVM != null)
            {
                // Joins first and last name with a space. The result is null when no user matches
                // EditingBy, including when nobody holds the record.
                lrEndorsedVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }

            return await Task.FromResult(lrEndorsedVM);
        }

		public async Task CancelEditingById(int id, int userid)
		{
			var master = _masterLREndorsedRepository.GetById(id);

			// A call from any user other than the claim holder changes nothing.
			if (master.EditingBy == userid)
			{
				master.EditingBy = null;
				await _masterLREndorsedRepository.EditAsync(master);
				await _masterLREndorsedRepository.SaveAsync();
			}
		}
    }
}
