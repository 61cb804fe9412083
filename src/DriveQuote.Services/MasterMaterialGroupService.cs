/*
 * Manages material group records through repositories from one unit of work: creation and edits
 * that fill audit fields, lists of rows not soft-deleted (newest Id first, optionally paged and
 * filtered by name), and an edit lock kept in EditingBy. GetDataById takes the lock when given a
 * user id, and Modify also uses it to read back the stored creation values. CancelEditingById
 * releases the lock, but only for the user who holds it.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;

namespace DriveQuote.Services
{
    public class MasterMaterialGroupService : BaseService<MasterMaterialGroup>, IMasterMaterialGroupService
    {
        readonly Contract.Common.IRepository<MasterMaterialGroup> _masterMaterialGroupRepository;
        readonly Contract.Common.IRepository<User> _userRepository;

        public MasterMaterialGroupService(Contract.Common.IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterMaterialGroupRepository = unitOfWork.GetRepository<MasterMaterialGroup>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task Create(CreateMasterMaterialGroupVM createMasterMaterialGroupVM, int? userid)
        {
            MasterMaterialGroup materialGroup = _mapper.Map<MasterMaterialGroup>(createMasterMaterialGroupVM);
            // CreatedBy may be null when no user id is given, and CreatedDate uses the server's
            // local time.
            materialGroup.CreatedBy = userid;
            materialGroup.CreatedDate = DateTime.Now;
            await _masterMaterialGroupRepository.AddAsync(materialGroup);
            await _masterMaterialGroupRepository.SaveAsync();
        }

        public async Task Modify(EditMasterMaterialGroupVM editMasterMaterialGroupVM, int? userid)
        {
            // The entity is built from the view model rather than loaded from the store, so the
            // stored creation fields must be copied onto it before saving.
            MasterMaterialGroup materialGroup = _mapper.Map<MasterMaterialGroup>(editMasterMaterialGroupVM);
            materialGroup.ModifiedBy = userid;
            // No user id is passed here, so this lookup only reads the row and never takes the
            // edit lock.
            var data = await GetDataById(editMasterMaterialGroupVM.Id);
            if(data != null)
            {
                materialGroup.CreatedBy = data.CreatedBy;
                materialGroup.CreatedDate = data.CreatedDate;
            }
            
            await _masterMaterialGroupRepository.EditAsync(materialGroup);
            await _masterMaterialGroupRepository.SaveAsync();
        }

        public async Task<List<ViewMasterMaterialGroupVM>> GetAllData()
        {
            // Rows with IsDelete set are left out, and the query runs synchronously even though
            // the method is async.
            var materialgroup = _masterMaterialGroupRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).ToList();
            return _mapper.Map<List<ViewMasterMaterialGroupVM>>(materialgroup);
        }

        public async Task<PaginationResult<ViewMasterMaterialGroupVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var converter = new DateFormatConverter();
            var query = _masterMaterialGroupRepository.Query().Where(w => w.IsDelete == false);
            // The count is taken before paging, so TotalItems covers every matching row, not just
            // one page.
            var totalCount = query.Count();
            // Pages are 1-based: for pageNumber 3 and pageSize 10 it skips 20 rows and returns
            // rows 21 to 30.
            var materialGroup = query.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return await Task.FromResult(new PaginationResult<ViewMasterMaterialGroupVM>
            {
                Items = _mapper.Map<List<ViewMasterMaterialGroupVM>>(materialGroup),
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount,
            });
        }

        public async Task<MasterMaterialGroupVM> GetDataById(int id, int? userid = null)
        {
            var MaterialGroup = _masterMaterialGroupRepository.GetById(id);
            if (userid != null && MaterialGroup != null)
            {
                // The lock is claimed only when nobody holds it; if another user already holds it,
                // the row is left as it is.
                if (MaterialGroup.EditingBy == null)
                {
                    MaterialGroup.EditingBy = userid;
                    _masterMaterialGroupRepository.Edit(MaterialGroup);
                    _masterMaterialGroupRepository.Save();
                }
            }
            // The row is read again after the possible save, so the result shows the EditingBy
            // value that was just set.
            var MaterialGroupData = _masterMaterialGroupRepository.Query().Where(w => w.Id == id).FirstOrDefault();
            var MaterialGroupVM = _mapper.Map<MasterMaterialGroupVM>(MaterialGroupData);

            if (MaterialGroupVM != null)
            {
                // This builds the holder's display name as first name, a space, then last name. It
                // is null when no lock is held or no user matches.
                MaterialGroupVM.EditingByName = _userRepository.Query().Where(x => x.Id == MaterialGroupVM.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }

            return await Task.FromResult(MaterialGroupVM);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var MaterialGroup = _masterMaterialGroupRepository.GetById(id);
            // A call from any user other than the holder changes nothing.
            if (MaterialGroup.EditingBy == userid)
            {
                MaterialGroup.EditingBy = null;
                await _masterMaterialGroupRepository.EditAsync(MaterialGroup);
                await _masterMaterialGroupRepository.SaveAsync();
            }
        }

        public async Task<PaginationResult<ViewMasterMaterialGroupVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewMaterialGroupByFilterVM filterVM)
        {
            var converter = new DateFormatConverter();
            // The name filter is handed to WhereIf with a flag that is false for null or empty
            // text. It matches trimmed, lower-cased substrings, so "pipe" matches " Pipes ".
            var query = _masterMaterialGroupRepository.Query()
                               .WhereIf(!string.IsNullOrEmpty(filterVM.MaterialGroup), e => e.MaterialGroup.ToLower().Trim().Contains(filterVM.MaterialGroup.Trim().ToLower()))
                               .Where(w => w.IsDelete == false);

            var totalCount = query.Count();
            var MaterialGroup = query.OrderByDescending(x => x.Id)
                                           .Skip((pageNumber - 1) * pageSize)
                                           .Take(pageSize)
                                           .ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterMaterialGroupVM>
            {
                Items = _mapper.Map<List<ViewMasterMaterialGroupVM>>(MaterialGroup),
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount,
            });
        }
    }
}
