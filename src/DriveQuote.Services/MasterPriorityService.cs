/*
 * Manages master priority records: creating and editing them, listing the non-deleted ones in full
 * or by page, and tracking which user is currently editing a record. Writes go through the
 * priority repository from the unit of work, and each change is saved straight away. Whenever a
 * new or edited record is marked default, the default flag is first cleared from every stored
 * record. GetDataById claims an edit lock by setting EditingBy when given a user id,
 * CancelEditingById releases it only for that same user, and Modify reuses GetDataById to carry
 * the original creation audit fields onto the incoming entity.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterPriorityService : BaseService<MasterPriority>, IMasterPriorityService
    {
        /// <summary>
        /// Both repositories come from the same unit of work passed to the base service; the user
        /// repository is read only to resolve the editor's display name.
        /// </summary>
        private readonly IRepository<MasterPriority> _masterPriorityRepository;
        private readonly IRepository<User> _userRepository;


        public MasterPriorityService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterPriorityRepository = unitOfWork.GetRepository<MasterPriority>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task Create(CreateMasterPriorityVM createMasterPriorityVM, int? userid)
        {
            MasterPriority masterPriorityentity = _mapper.Map<MasterPriority>(createMasterPriorityVM);
            masterPriorityentity.CreatedDate = DateTime.Now;
            masterPriorityentity.CreatedBy = userid;
            // Every record currently flagged default is unset and saved one at a time before the
            // insert, so afterwards the new record is the only default among stored rows.
            if (masterPriorityentity.IsDefault)
            {
                var result = _masterPriorityRepository.FindAll(x => x.IsDefault == true).ToList();
                if (result != null)
                {
                    foreach (var priority in result)
                    {
                        priority.IsDefault = false;
                        await _masterPriorityRepository.EditAsync(priority);
                        await _masterPriorityRepository.SaveAsync();
                    }
                }
            }
            await _masterPriorityRepository.AddAsync(masterPriorityentity);
            await _masterPriorityRepository.SaveAsync();

        }


        public async Task Modify(EditMasterPriorityVM editMasterPriorityVM, int? userid)
        {
            MasterPriority masterPriorityentity = _mapper.Map<MasterPriority>(editMasterPriorityVM);
            masterPriorityentity.ModifiedBy = userid;
            // Called without a user id, so no edit lock is claimed here; it only supplies the
            // stored CreatedBy and CreatedDate so the replacement entity keeps them.
            var findMatchedPriority = await GetDataById(editMasterPriorityVM.Id);
            if (findMatchedPriority != null)
            {
                masterPriorityentity.CreatedBy = findMatchedPriority.CreatedBy;
                masterPriorityentity.CreatedDate = findMatchedPriority.CreatedDate;
            }
            // Same clearing step as in Create; a record that was already default is unset here too
            // and then written back with the flag from the incoming model.
            if (masterPriorityentity.IsDefault)
            {
                var result = _masterPriorityRepository.FindAll(x => x.IsDefault == true).ToList();
                if (result != null)
                {
                    foreach (var priority in result)
                    {
                        priority.IsDefault = false;
                        await _masterPriorityRepository.EditAsync(priority);
                        await _masterPriorityRepository.SaveAsync();
                    }
                }
            }
            // The mapped entity replaces the stored values as a whole, so any field the view model
            // does not carry is written with whatever the mapping produced.
            await _masterPriorityRepository.EditAsync(masterPriorityentity);
            await _masterPriorityRepository.SaveAsync();

        }

        public async Task<List<ViewMasterPriorityVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Soft-deleted rows are excluded and the newest ids come first; dates are turned into
            // formatted strings, or stay null when never set.
            return _masterPriorityRepository
                .Query()
                .Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterPriorityVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    Color = x.Color,
                    IsDefault = x.IsDefault,
                    Priority = x.Priority,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
                })
                .OrderByDescending(x => x.Id)
                .ToList();
        }

        public async Task<PaginationResult<ViewMasterPriorityVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {

            var dateFormatConverter = new DateFormatConverter();
                var query = _masterPriorityRepository.Query().Where(w => w.IsDelete == false);
                // The count is taken before paging, so TotalItems covers all non-deleted rows, not
                // just the current page.
                int totalCount = query.Count();

                // Pages are numbered from 1: for page 3 with size 10 the query skips 20 rows and
                // takes the next 10, in descending id order.
                var result = query
                    .OrderByDescending(x => x.Id)
                    .Skip((pageNumber - 1) * pageSize)
                    .Take(pageSize)
                .Select(x => new ViewMasterPriorityVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    Color = x.Color,
                    IsDefault = x.IsDefault,
                    Priority = x.Priority,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
                }).ToList();
            
               // The result is built synchronously and only wrapped in a completed task to match
               // the async signature.
               return await Task.FromResult(new PaginationResult<ViewMasterPriorityVM>
                {
                    Items = result,
                    PageNumber = pageNumber,
                    PageSize = pageSize,
                    TotalItems = totalCount,

                });
            



        }

        /// <summary>
        /// When a user id is given and the record has no current editor, that user becomes the
        /// editor and the change is saved at once; an existing editor is kept.
        /// </summary>
        public async Task<MasterPriorityVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterPriorityRepository.GetById(id);
            if (userid.HasValue)
            {
                if (result != null)
                {
                    if (result.EditingBy == null)
                    {
                        result.EditingBy = userid;
                        _masterPriorityRepository.Edit(result);
                        _masterPriorityRepository.Save();
                    }
                }
            }
            var response = new MasterPriorityVM();
            response = _mapper.Map<MasterPriorityVM>(result);
            if (result != null)
            {
                // Resolves the editor's first and last name joined by a space; it stays null when
                // nobody is editing.
                response.EditingByName = _userRepository
                            .Query()
                            .Where(x => x.Id == result.EditingBy)
                            .Select(x => x.FirstName + " " + x.LastName)
                            .FirstOrDefault();
            }

            return await Task.FromResult(response);
        }


        public async Task CancelEditingById(int id, int userid)
        {
            var findMatchedMasterPriority = _masterPriorityRepository.GetById(id);
            // The lock is released only by the user who holds it; for anyone else the call leaves
            // the record unchanged.
            if (findMatchedMasterPriority.EditingBy == userid)
            {
                findMatchedMasterPriority.EditingBy = null;
                await _masterPriorityRepository.EditAsync(findMatchedMasterPriority);
                await _masterPriorityRepository.SaveAsync();
            }

        }



    }
}
