/*
 * Manages master priority order type records through a repository taken from the unit of work,
 * using AutoMapper to convert between entities and view models. Create and Modify set audit fields
 * before saving. Modify reads the stored row through GetDataById to carry over CreatedBy and
 * CreatedDate. GetDataById also works as a soft edit lock: when given a user id and nobody holds
 * the row, it records that user in EditingBy and saves, and CancelEditingById clears the lock only
 * for its holder. GetAllData lists rows not flagged as deleted, highest Id first, with formatted
 * dates.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterPriorityOrderTypeService : BaseService<MasterPriorityOrderType>, IMasterPriorityOrderTypeService
    {
        private readonly IRepository<MasterPriorityOrderType> _masterPriorityOrderTypeRepository;
        private readonly IRepository<User> _userRepository;
        public MasterPriorityOrderTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterPriorityOrderTypeRepository = unitOfWork.GetRepository<MasterPriorityOrderType>();
            // Within this class the user repository is used only to turn the EditingBy id into a
            // display name.
            _userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// Create
        /// </summary>
        /// <param name="createMasterPriorityOrderTypeVM">CreateMasterPriorityOrderTypeVM</param>
        /// <param name="userid">current user id</param>
        /// <returns></returns>
        public async Task Create(CreateMasterPriorityOrderTypeVM createMasterPriorityOrderTypeVM, int? userid)
        {
            var masterPriorityOrderType = _mapper.Map<MasterPriorityOrderType>(createMasterPriorityOrderTypeVM);
            // CreatedBy may be null when no current user id is supplied.
            masterPriorityOrderType.CreatedBy = userid;
            masterPriorityOrderType.CreatedDate = DateTime.Now;
            await _masterPriorityOrderTypeRepository.AddAsync(masterPriorityOrderType);
            await _masterPriorityOrderTypeRepository.SaveAsync();
        }

        /// <summary>
        /// Editing
        /// </summary>
        /// <param name="editMasterPriorityOrderTypeVM">EditMasterPriorityOrderTypeVM</param>
        /// <param name="userid">current user id</param>
        /// <returns></returns>
        public async Task Modify(EditMasterPriorityOrderTypeVM editMasterPriorityOrderTypeVM, int? userid)
        {
            // The entity is built fresh from the edit view model, so fields the view model lacks
            // must be restored from the stored row before saving.
            var priorityOrderType = _mapper.Map<MasterPriorityOrderType>(editMasterPriorityOrderTypeVM);
            priorityOrderType.ModifiedBy = userid;
            // No user id is passed here, so this lookup never takes the edit lock.
            var priorityOrderTypeVM = await GetDataById(editMasterPriorityOrderTypeVM.Id);
            // If no stored row is found, the creation fields keep whatever the mapping produced.
            if(priorityOrderTypeVM != null)
            {
                priorityOrderType.CreatedBy = priorityOrderTypeVM.CreatedBy;
                priorityOrderType.CreatedDate = priorityOrderTypeVM.CreatedDate;
            }
            await _masterPriorityOrderTypeRepository.EditAsync(priorityOrderType);
            await _masterPriorityOrderTypeRepository.SaveAsync();
        }

        /// <summary>
        /// Get all MasterPriorityOrderType
        /// </summary>
        /// <returns></returns>
        public async Task<List<ViewMasterPriorityOrderTypeVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Deleted rows are filtered out before projection. Null dates stay null instead of
            // being formatted.
            return await _masterPriorityOrderTypeRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterPriorityOrderTypeVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Type = x.Type,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).OrderByDescending(x => x.Id).ToListAsync();
        }

        /// <summary>
        /// Get data by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<MasterPriorityOrderTypeVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterPriorityOrderTypeRepository.GetById(id);

            // if found, check to see if that MasterPriorityOrderType isn't being edited by other ppl
            if (userid != null && result != null) // userid not null
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterPriorityOrderTypeRepository.Edit(result);
                    _masterPriorityOrderTypeRepository.Save();
                }

            // If the row was not found, the mapping yields null and the name lookup below is
            // skipped.
            var viewModel = _mapper.Map<MasterPriorityOrderTypeVM>(result);
            if (viewModel != null)
                viewModel.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + ' ' + x.LastName).FirstOrDefault();
            // All the work above runs synchronously. Task.FromResult only wraps the finished view
            // model to fit the async signature.
            return await Task.FromResult(viewModel);
        }

        /// <summary>
        /// Cancel editing MasterPriorityOrderType
        /// </summary>
        /// <param name="id">MasterPriorityOrderType id</param>
        /// <param name="userid">current user id</param>
        /// <returns></returns>
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterPriorityOrderTypeRepository.GetById(id);

            // Release the editing lock held by the current user
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterPriorityOrderTypeRepository.EditAsync(result);
                await _masterPriorityOrderTypeRepository.SaveAsync();
            }
        }

    }
}
