/*
 * Provides listing, paging, lookup, create and update operations for tax class records, plus a
 * simple edit lock, all through repositories taken from one unit of work. The list and page
 * methods skip soft-deleted rows (IsDelete) and turn dates into strings. GetDataById can claim the
 * lock by setting EditingBy, and CancelEditingById releases it only for the user who holds it.
 * Modify rebuilds the entity from the incoming view model and recovers the creation audit fields
 * through GetDataById, which it calls without a user id so that no lock is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Contract.Common;

using AutoMapper;

using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;
using Entities.Models;
using Services.Common;
using DriveQuote.Services.Common;

namespace DriveQuote.Services
{
    public class MasterTaxClassService : BaseService<MasterTaxClass>, IMasterTaxClassService
    {
        readonly IRepository<MasterTaxClass> _masterTaxClassRepository;
        readonly IRepository<User> _userRepository;
        public MasterTaxClassService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterTaxClassRepository = unitOfWork.GetRepository<MasterTaxClass>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task<List<ViewMasterTaxClassVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            return _masterTaxClassRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterTaxClassVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).OrderByDescending(x => x.Id).ToList();
        }
        public async Task<PaginationResult<ViewMasterTaxClassVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            int totalCount = _masterTaxClassRepository.Query().Where(w => w.IsDelete == false).Count();
            // Rows are ordered by descending Id before paging, so that each page is stable. Skip
            // is (pageNumber - 1) * pageSize: page 3 with size 10 skips 20 rows and returns the
            // 21st to 30th. The count above is a separate query with the same filter, so
            // TotalItems covers every non-deleted row, not just this page.
            var result = _masterTaxClassRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize)
                .Select(x => new ViewMasterTaxClassVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                }).ToList();

            var paginatedResult = new PaginationResult<ViewMasterTaxClassVM>
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount,
            };

            return await Task.FromResult(paginatedResult);
        }

        public async Task<MasterTaxClassVM> GetDataById(int id, int? userid = null)
        {
            MasterTaxClass result = _masterTaxClassRepository.GetById(id);
            // A lifted comparison with a null userid is false, so a null or non-positive id reads
            // the record without locking it. The lock is set only when nobody holds it, so a
            // record held by another user comes back with that holder unchanged.
            if (userid > 0 && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterTaxClassRepository.Edit(result);
                    _masterTaxClassRepository.Save();
                }
            }
            MasterTaxClassVM resultVM = new MasterTaxClassVM();
            resultVM = _mapper.Map<MasterTaxClassVM>(result);

            if (resultVM != null)
                resultVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();

            return await Task.FromResult(resultVM);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            MasterTaxClass result = _masterTaxClassRepository.GetById(id);
            // For a missing record this is null, which never equals userid, so nothing is saved.
            // Only the current holder can clear the lock.
            if (result?.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterTaxClassRepository.EditAsync(result);
                await _masterTaxClassRepository.SaveAsync();
            }
        }

        public async Task Create(CreateMasterTaxClassVM createMasterTaxClassVM, int? userid)
        {
            MasterTaxClass taxClass = _mapper.Map<MasterTaxClass>(createMasterTaxClassVM);
            taxClass.CreatedDate = DateTime.Now;
            taxClass.CreatedBy = userid;
            await _masterTaxClassRepository.AddAsync(taxClass);
            await _masterTaxClassRepository.SaveAsync();
        }

        public async Task Modify(EditMasterTaxClassVM editMasterTaxClassVM, int? userid)
        {
            // The entity mapped from the edit model does not carry the original creation audit
            // values, so they are copied from the stored record below before the whole entity is
            // saved.
            MasterTaxClass taxClass = _mapper.Map<MasterTaxClass>(editMasterTaxClassVM);
            taxClass.ModifiedBy = userid;
            
            var result = await GetDataById(editMasterTaxClassVM.Id);
            if(result != null)
            {
                taxClass.CreatedBy = result.CreatedBy;
                taxClass.CreatedDate = result.CreatedDate;
            }
            
            await _masterTaxClassRepository.EditAsync(taxClass);
            await _masterTaxClassRepository.SaveAsync();
        }
    }
}
