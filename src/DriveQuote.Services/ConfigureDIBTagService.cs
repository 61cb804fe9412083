/*
 * Manages configuration tag records through repositories taken from the unit of work: it lists
 * records not flagged IsDelete, loads one by id, creates new ones and updates existing ones. The
 * EditingBy field acts as an editing claim that GetDataById sets and CancelEditingById clears.
 * GetDataById claims an unclaimed record for the requesting user. CancelEditingById releases the
 * claim only for the user who holds it. Modify rebuilds the entity from the incoming view model,
 * so it copies the creation audit values from the stored row before saving.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Newtonsoft.Json;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class ConfigureDIBTagService : BaseService<ConfigureDIBTag>, IConfigureDIBTagService
    {

        #region Properties

        private readonly IRepository<ConfigureDIBTag> _configureDIBTagRepository;
        private readonly IRepository<User> _userRepository;

        #endregion

        #region Constructor

        public ConfigureDIBTagService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _configureDIBTagRepository = unitOfWork.GetRepository<ConfigureDIBTag>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Method to get all Data
        /// </summary>
        /// <returns>Task of List of ConfigureDIBTagVM</returns>
        public async Task<List<ConfigureDIBTagVM>> GetAllData()
        {
            var dateformatConverter = new DateFormatConverter();
            // Rows with IsDelete set are left out, and each date is turned into a formatted string
            // by DateFormatConverter; a null CreatedDate or ModifiedDate stays null. The method
            // awaits nothing, so the list is built synchronously before the task is returned.
            var configureDIBTags = _configureDIBTagRepository.Query().Where(w => w.IsDelete == false).Select(x => new ConfigureDIBTagVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Key = x.Key,
                Value = x.Value,
                CreatedDate = x.CreatedDate != null ? dateformatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateformatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).ToList();

            return configureDIBTags;
        }

        /// <summary>
        /// This method gets data by Id
        /// </summary>
        /// <param name="id">Configure Dib Tag identifier</param>
        /// <returns>Task of ConfigureDIBTagByIdVM</returns>
        public async Task<ConfigureDIBTagByIdVM> GetDataById(int id, int? userId)
        {
            ConfigureDIBTag result = _configureDIBTagRepository.GetById(id);

            // A claim is only made when a user id is given and the record exists. If another user
            // already holds it, it is not overwritten. For example, if user 5 holds the record and
            // user 7 opens it, EditingBy stays 5 and user 5's name is returned.
            if (userId != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userId;
                    _configureDIBTagRepository.Edit(result);
                    _configureDIBTagRepository.Save();
                }
            }

            var configureDIBTag = _mapper.Map<ConfigureDIBTagByIdVM>(result);
            // When EditingBy is null, no user matches the filter, so FirstOrDefault leaves
            // EditingByName null.
            if (configureDIBTag != null)
                configureDIBTag.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName)?.FirstOrDefault();

            return await Task.FromResult(configureDIBTag);
        }

        /// <summary>
        /// This method is used to create
        /// </summary>
        /// <param name="createConfigureDIBTagVM">Configure Dib Tag attribute</param>
        /// <param name="userid">User identifier</param>
        /// <returns>Task</returns>
        public async Task Create(CreateConfigureDIBTagVM createConfigureDIBTagVM, int? userid)
        {
            var configureDIBTag = _mapper.Map<ConfigureDIBTag>(createConfigureDIBTagVM);
            // CreatedDate uses local server time, not UTC.
            configureDIBTag.CreatedDate = DateTime.Now;
            configureDIBTag.CreatedBy = userid;

            await _configureDIBTagRepository.AddAsync(configureDIBTag);
            await _configureDIBTagRepository.SaveAsync();
        }

        /// <summary>
        /// Method to modify existing ConfigureDIBTag
        /// </summary>
        /// <param name="editConfigureDIBTagVM">Configure Dib Tag Attribute</param>
        /// <param name="userId">User identifier</param>
        /// <returns>Task</returns>
        public async Task Modify(EditConfigureDIBTagVM editConfigureDIBTagVM, int? userId)
        {
            // The entity is built from the view model rather than loaded, so creation fields would
            // otherwise carry only what the mapping supplies.
            var configureDIBTag = _mapper.Map<ConfigureDIBTag>(editConfigureDIBTagVM);
            configureDIBTag.ModifiedBy = userId;
            configureDIBTag.ModifiedDate = DateTime.Now;

            // If no stored record is found, CreatedBy and CreatedDate keep their mapped values and
            // the edit is still attempted.
            var result = await GetById(editConfigureDIBTagVM.Id);
            if (result != null)
            {
                configureDIBTag.CreatedBy = result.CreatedBy;
                configureDIBTag.CreatedDate = result.CreatedDate;
            }
            await _configureDIBTagRepository.EditAsync(configureDIBTag);
            await _configureDIBTagRepository.SaveAsync();
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _configureDIBTagRepository.GetById(id);
            // The null-conditional makes a missing record compare as not equal, so the call does
            // nothing. For example, if user 5 holds the record and user 7 cancels, the claim stays
            // with user 5.
            if (result?.EditingBy == userid)
            {
                result.EditingBy = null;
                await _configureDIBTagRepository.EditAsync(result);
                await _configureDIBTagRepository.SaveAsync();
            }
        }

        #endregion
    }
}
