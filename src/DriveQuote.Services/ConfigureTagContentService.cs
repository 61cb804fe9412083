/*
 * Manages tag content records. It lists the records not marked deleted, loads one by id, creates
 * and modifies records with audit fields and a file path, and looks up a file path by tag. Loading
 * a record by id with a user id places a soft edit lock in EditingBy. CancelEditingById clears
 * that lock, but only for the user who holds it.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class ConfigureTagContentService : BaseService<ConfigureTagContent>, IConfigureTagContentService
    {
        private readonly IRepository<ConfigureTagContent> _configureTagContentRepository;
        private readonly IRepository<User> _userRepository;
        public ConfigureTagContentService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _configureTagContentRepository = unitOfWork.GetRepository<ConfigureTagContent>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task<List<ConfigureTagContentVM>> GetAllData()
        {
            // Soft-deleted rows are filtered here. Sorting by Tag happens later, in memory, on the
            // mapped view models.
            var tagContents = _configureTagContentRepository.FindAll(x => !x.IsDelete);

            return await Task.FromResult(_mapper.Map<List<ConfigureTagContentVM>>(tagContents).OrderBy(x => x.Tag).ToList());
        }

        public async Task<ConfigureTagContentByIdVM> GetDataById(int id, int? userId)
        {
            var result = _configureTagContentRepository.GetById(id);
            // The lock is only taken when a user id is given and the record exists. An existing
            // lock is never overwritten, so the first user to open the record keeps it.
            if (userId != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userId;
                    _configureTagContentRepository.Edit(result);
                    _configureTagContentRepository.Save();
                }
            }
            var tagContentVM = _mapper.Map<ConfigureTagContentByIdVM>(result);
            // The name comes from whoever holds the lock after the step above. For example, if
            // user 7 opens an unlocked record, the name of user 7 is returned. If nobody holds the
            // lock, or no user matches, EditingByName stays null.
            if (tagContentVM != null)
                tagContentVM.EditingByName = _userRepository.Query()
                 .Where(x => x.Id == result.EditingBy)
                 .Select(x => x.FirstName + " " + x.LastName)
                 .FirstOrDefault();
            return await Task.FromResult(tagContentVM);
        }

        public async Task Create(CreateConfigureTagContentVM createConfigureTagContentVM, int? userid, string FilePath)
        {
            var TagContent = _mapper.Map<ConfigureTagContent>(createConfigureTagContentVM);
            TagContent.CreatedDate = DateTime.Now;
            TagContent.CreatedBy = userid;
            TagContent.FilePath = FilePath;
            await _configureTagContentRepository.AddAsync(TagContent);
            await _configureTagContentRepository.SaveAsync();
        }

        public async Task Modify(EditConfigureTagContentVM editConfigureTagContentVM, int? userId, string FilePath)
        {
            // A fresh entity is built from the view model instead of updating the loaded one. When
            // the stored record is found, its creator, creation date and Tag are copied over, so
            // an edit cannot change the tag or drop creation audit data.
            var TagContent = _mapper.Map<ConfigureTagContent>(editConfigureTagContentVM);
            TagContent.ModifiedBy = userId;
            TagContent.ModifiedDate = DateTime.Now;
            TagContent.FilePath = FilePath;
            var res = await GetById(editConfigureTagContentVM.Id);
            if (res != null)
            {
                TagContent.CreatedBy = res.CreatedBy;
                TagContent.CreatedDate = res.CreatedDate;
                TagContent.Tag = res.Tag;
            }
            await _configureTagContentRepository.EditAsync(TagContent);
            await _configureTagContentRepository.SaveAsync();
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _configureTagContentRepository.GetById(id);
            // Only the lock holder can release it. For example, user 5 cannot clear a lock held by
            // user 3.
            if (result != null && result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _configureTagContentRepository.EditAsync(result);
                await _configureTagContentRepository.SaveAsync();
            }
        }

        public async Task<string> GetFilePathByTag(string tag)
        {
            var res = await _configureTagContentRepository.FindAsync(x => x.Tag == tag);
            // When no record matches the tag, null is returned.
            if (res != null)
            {
                return res.FilePath;
            }
            return null;
        }
    }
}
