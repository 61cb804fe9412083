/*
 * Manages master status records: creating and editing them, listing non-deleted ones in full or by
 * page, and tracking which user is editing a record. Create and Modify keep the closing and
 * default flags with one holder by clearing them on existing records before saving. GetDataById
 * reads a record and, when given a user id, claims it for that user through EditingBy;
 * CancelEditingById releases that claim only for the same user. Modify calls GetDataById without a
 * user id to carry over the original creation audit fields.
 */
#nullable disable
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using Contract.Common;
using Entities.Models;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;


namespace DriveQuote.Services
{
    public class MasterStatusService : BaseService<MasterStatus>, IMasterStatusService
    {
        /// <summary>
        /// Status reads and writes go through this repository; the user repository only resolves
        /// editor names.
        /// </summary>
        private readonly IRepository<MasterStatus> _masterStatusRepository;
        private readonly IRepository<User> _userRepository;
        public MasterStatusService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterStatusRepository = unitOfWork.GetRepository<MasterStatus>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        public async Task Create(CreateMasterStatusVM createMasterStatusVM, int? userid)
        {
            // A new closing status first clears the flag on every existing record that has it,
            // saving each one separately, so the new record ends up the only one flagged.
            if (createMasterStatusVM.IsClosingStatus)
            {
                var existingClosingMasterStatus = _masterStatusRepository.FindAll(x => x.IsClosingStatus).ToList();
                if (existingClosingMasterStatus != null)
                {
                    foreach (var item in existingClosingMasterStatus)
                    {
                        item.IsClosingStatus = false;
                        await _masterStatusRepository.EditAsync(item);
                        await _masterStatusRepository.SaveAsync();
                    }
                }
            }

            // The default flag is handled the same way as the closing flag above.
            if (createMasterStatusVM.IsDefault)
            {
                var existingDefaultMasterStatus = _masterStatusRepository.FindAll(x => x.IsDefault).ToList();
                if (existingDefaultMasterStatus != null)
                {
                    foreach (var item in existingDefaultMasterStatus)
                    {
                        item.IsDefault = false;
                        await _masterStatusRepository.EditAsync(item);
                        await _masterStatusRepository.SaveAsync();
                    }
                }
            }

            // Only the creation audit fields are set here; everything else comes from the mapping.
            var masterstatus = _mapper.Map<CreateMasterStatusVM, MasterStatus>(createMasterStatusVM);
            masterstatus.CreatedBy = userid;
            masterstatus.CreatedDate = DateTime.Now;

            await _masterStatusRepository.AddAsync(masterstatus);
            await _masterStatusRepository.SaveAsync();
        }
        public async Task Modify(EditMasterStatusVM editMasterStatusVM, int? userid)
        {
            // A fresh entity is built from the view model rather than loading the stored one, so
            // the creation audit fields have to be restored further down.
            var masterstatus = _mapper.Map<EditMasterStatusVM, MasterStatus>(editMasterStatusVM);
            masterstatus.ModifiedBy = userid;

            if (editMasterStatusVM.IsClosingStatus)
            {
                // Unlike Create, only the single record Find returns is cleared, and it is saved
                // synchronously.
                var existingClosingMasterStatus = _masterStatusRepository.Find(x => x.IsClosingStatus);
                if (existingClosingMasterStatus != null)
                {
                    existingClosingMasterStatus.IsClosingStatus = false;
                    _masterStatusRepository.Edit(existingClosingMasterStatus);
                    _masterStatusRepository.Save();
                }
            }

            if (editMasterStatusVM.IsDefault)
            {
                var existingDefaultMasterStatus = _masterStatusRepository.Find(x => x.IsDefault);
                if (existingDefaultMasterStatus != null)
                {
                    existingDefaultMasterStatus.IsDefault = false;
                    _masterStatusRepository.Edit(existingDefaultMasterStatus);
                    _masterStatusRepository.Save();
                }
            }

            // No user id is passed, so this read does not claim EditingBy; it only supplies the
            // stored CreatedBy and CreatedDate.
            var data = await GetDataById(editMasterStatusVM.Id);
            if (data != null)
            {
                masterstatus.CreatedBy = data.CreatedBy;
                masterstatus.CreatedDate = data.CreatedDate;
            }

            await _masterStatusRepository.EditAsync(masterstatus);
            await _masterStatusRepository.SaveAsync();
        }

        public async Task<List<ViewMasterStatusVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Soft-deleted records are excluded, dates become formatted strings with null dates
            // staying null, and the newest Id comes first.
            return _masterStatusRepository.Query().Where(w => w.IsDelete == false)
                    .Select(x => new ViewMasterStatusVM()
                    {
                        Id = x.Id,
                        IsActive = x.IsActive,
                        Name = x.Name,
                        IsDefault = x.IsDefault,
                        IsClosingStatus = x.IsClosingStatus,
                        CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate!.Value) : null,
                        ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate!.Value) : null
                    })
                    .OrderByDescending(x => x.Id).ToList();
        }
        public async Task<PaginationResult<ViewMasterStatusVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            var query = _masterStatusRepository.Query().Where(w => w.IsDelete == false);

            // Counted on the filtered query before paging, so TotalItems covers all non-deleted
            // records, not just this page.
            var totalCount = query.Count();

            // Pages are 1-based: pageNumber 3 with pageSize 10 skips 20 rows and takes rows 21 to
            // 30.
            var items = query
                            .OrderByDescending(x => x.Id)
                            .Skip((pageNumber - 1) * pageSize)
                            .Take(pageSize)
                            .Select(x => new ViewMasterStatusVM()
                            {
                                Id = x.Id,
                                IsActive = x.IsActive,
                                Name = x.Name,
                                IsDefault = x.IsDefault,
                                IsClosingStatus = x.IsClosingStatus,
                                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate!.Value) : null,
                                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate!.Value) : null
                            })
                            .ToList();



            // The work above runs synchronously; Task.FromResult only wraps the finished result.
            return await Task.FromResult(new PaginationResult<ViewMasterStatusVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            });
        }
        public async Task<MasterStatusVM> GetDataById(int id, int? userid = null)
        {
            MasterStatusVM data = new();
            var result = _masterStatusRepository.GetById(id);

            // Update empty EditingBy if not filled 
            if (userid != null && result != null)
            {
                // Only an unset EditingBy is claimed, so a record already held by another user
                // keeps its editor.
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterStatusRepository.Edit(result);
                    _masterStatusRepository.Save();
                }
            }

            // EditingByName joins the editor's first and last name with a space and stays null
            // when no user matches.
            data = _mapper.Map<MasterStatusVM>(result);
            if (data != null)
                data.EditingByName = await _userRepository.Query().Where(x => x.Id == result!.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefaultAsync();

            return data;
        }

        // Cancel existing editing
        public async Task CancelEditingById(int id, int userid)
        {
            // For a missing record, data?.EditingBy is null and never equals userid, so nothing
            // happens; a user also cannot release another user's claim.
            var data = _masterStatusRepository.GetById(id);
            if (data?.EditingBy == userid)
            {
                data.EditingBy = null;
                await _masterStatusRepository.EditAsync(data);
                await _masterStatusRepository.SaveAsync();
            }
        }
    }
}
