/*
 * Reads and writes the supply master records through a repository taken from the unit of work, and
 * leaves soft-deleted rows out of every listing. Create and Modify map view models to entities and
 * set the audit fields; Modify calls GetDataById to copy the creator fields from the stored row.
 * GetDataById also works as an edit lock: when a user id is passed and nobody holds the record,
 * that user is saved in EditingBy. CancelEditingById releases the lock only for the user who holds
 * it.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterSEWFOCSupplyService(IUnitOfWork unitOfWork, IMapper mapper) : BaseService<MasterSEWFOCSupply>(unitOfWork, mapper), IMasterSEWFOCSupplyService
    {
        private readonly IRepository<MasterSEWFOCSupply> _masterSEWFOCSupplyRepository = unitOfWork.GetRepository<MasterSEWFOCSupply>();
        /// <summary>
        /// Used only to turn the lock holder's id into a display name.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();

        public async Task Create(CreateMasterSEWFOCSupplyVM masterSEWFOCSupplyVM, int? userid)
        {
            var masterSEWFOCSupply = _mapper.Map<MasterSEWFOCSupply>(masterSEWFOCSupplyVM);
            // Uses the server's local time, not UTC.
            masterSEWFOCSupply.CreatedDate = DateTime.Now;
            masterSEWFOCSupply.CreatedBy = userid;
            await _masterSEWFOCSupplyRepository.AddAsync(masterSEWFOCSupply);
            await _masterSEWFOCSupplyRepository.SaveAsync();
        }

        public async Task Modify(EditMasterSEWFOCSupplyVM masterSEWFOCSupplyVM, int? userid)
        {
            // Mapping builds a new entity from the view model, so its creator fields would be
            // overwritten with whatever the view model holds unless they are copied below.
            var masterSEWFOCSupply = _mapper.Map<MasterSEWFOCSupply>(masterSEWFOCSupplyVM);
            masterSEWFOCSupply.ModifiedBy = userid;
            // Passing no user id here means the lookup never takes the edit lock. If no stored row
            // is found, the creator fields keep their mapped values.
            var result = await GetDataById(masterSEWFOCSupply.Id);
            if (result != null)
            {
                masterSEWFOCSupply.CreatedBy = result.CreatedBy;
                masterSEWFOCSupply.CreatedDate = result.CreatedDate;
            }
            await _masterSEWFOCSupplyRepository.EditAsync(masterSEWFOCSupply);
            await _masterSEWFOCSupplyRepository.SaveAsync();
        }

        public async Task<List<ViewMasterSEWFOCSupplyVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Rows are sorted newest first by descending Id, and each date is formatted to a
            // string or left null.
            var masterSEWFOCSupplyList = _masterSEWFOCSupplyRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterSEWFOCSupplyVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).OrderByDescending(x => x.Id).ToList();
            // The query has already run synchronously through ToList; Task.FromResult only wraps
            // the list.
            return await Task.FromResult(masterSEWFOCSupplyList);
        }

        public async Task<PaginationResult<ViewMasterSEWFOCSupplyVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();

            // The same filtered query feeds both the total count and the page, so TotalItems
            // counts every non-deleted row, not just the page.
            var query = _masterSEWFOCSupplyRepository.Query()
                        .Where(w => w.IsDelete == false);

            // Count total records before applying pagination
            int totalCount = query.Count();

            // Apply pagination
            var paginatedQuery = query.OrderByDescending(x => x.Id)
                                    .Skip((pageNumber - 1) * pageSize)
                                    .Take(pageSize);

            // Select the relevant fields
            var selectedQuery = paginatedQuery.Select(x => new ViewMasterSEWFOCSupplyVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).ToList();

            // Return the pagination result
            return await Task.FromResult(new PaginationResult<ViewMasterSEWFOCSupplyVM>
            {
                Items = selectedQuery,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            });
        }

        public async Task<MasterSEWFOCSupplyVM> GetDataById(int id, int? userid = null)
        {
            MasterSEWFOCSupplyVM masterSEWFOCSupplyVM = new MasterSEWFOCSupplyVM();
            var result = _masterSEWFOCSupplyRepository.GetById(id);
            // The lock is taken only when it is free. If another user already holds it, it is left
            // unchanged and EditingByName names that holder, so callers can tell the record is
            // taken.
            if (userid != null && result != null && result.EditingBy == null)
            {
                result.EditingBy = userid;
                _masterSEWFOCSupplyRepository.Edit(result);
                _masterSEWFOCSupplyRepository.Save();
            }
            masterSEWFOCSupplyVM = _mapper.Map<MasterSEWFOCSupplyVM>(result);
            // Skips the name lookup when mapping gives no object for a missing record. The name is
            // first name, a space, then last name, or null when nobody holds the lock.
            if (masterSEWFOCSupplyVM != null)
                masterSEWFOCSupplyVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return await Task.FromResult(masterSEWFOCSupplyVM);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterSEWFOCSupplyRepository.GetById(id);
            // Only the holder can release the lock: if user 5 holds it, a call with user 7 changes
            // nothing.
            if (result != null && result.EditingBy != null && result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterSEWFOCSupplyRepository.EditAsync(result);
                await _masterSEWFOCSupplyRepository.SaveAsync();
            }
        }
    }
}
