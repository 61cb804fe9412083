/*
 * Manages customer category records: creating and updating them with audit fields, listing the
 * ones not soft-deleted, fetching one while claiming an edit lock, and releasing that lock. Modify
 * calls GetDataById without a user id, so it reads the stored row without claiming the lock and
 * copies its creation fields onto the mapped entity. GetDataById with a user id marks the record
 * as being edited by that user only when nobody holds it, and CancelEditingById clears the mark
 * only for that same user. Both repositories come from the unit of work passed to the constructor.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Services.Common;

namespace DriveQuote.Services
{
    public class MasterCustomerCategoryService : BaseService<MasterCustomerCategory>,IMasterCustomerCategoryService
    {
        private readonly IRepository<MasterCustomerCategory> _masterCustomerCategoryRepository;
        private readonly IRepository<User> _userRepository;

        public MasterCustomerCategoryService(IUnitOfWork unitOfWork, IMapper mapper)
            : base(unitOfWork, mapper)
        {
            _masterCustomerCategoryRepository = unitOfWork.GetRepository<MasterCustomerCategory>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        /// <summary>
        /// Maps the view model, stamps the creator and the local current time, then adds and saves
        /// the record.
        /// </summary>
        public async Task Create(CreateMasterCustomerCategoryVM createMasterCustomerCategoryVM, int? userid)
        {
            MasterCustomerCategory masterCustomerCategory = _mapper.Map<CreateMasterCustomerCategoryVM, MasterCustomerCategory>(createMasterCustomerCategoryVM);
            masterCustomerCategory.CreatedBy = userid;
            masterCustomerCategory.CreatedDate = DateTime.Now;
            await _masterCustomerCategoryRepository.AddAsync(masterCustomerCategory);
            await _masterCustomerCategoryRepository.SaveAsync();
        }

        public async Task Modify(EditMasterCustomerCategoryVM editMasterCustomerCategoryVM, int? userid)
        {
            MasterCustomerCategory customerCategory = _mapper.Map<EditMasterCustomerCategoryVM, MasterCustomerCategory>(editMasterCustomerCategoryVM);
            customerCategory.ModifiedBy = userid;
            // No user id is passed, so this lookup never claims the edit lock. When the row
            // exists, its CreatedBy and CreatedDate are carried over so the edit keeps the
            // original creation stamp. When it does not exist, the mapped values are saved as they
            // are.
            MasterCustomerCategoryVM oldItem = await GetDataById(editMasterCustomerCategoryVM.Id);
            if (oldItem != null)
            {
                customerCategory.CreatedBy = oldItem.CreatedBy;
                customerCategory.CreatedDate = oldItem.CreatedDate;
            }
            await _masterCustomerCategoryRepository.EditAsync(customerCategory);
            await _masterCustomerCategoryRepository.SaveAsync();
        }

        public async Task<List<ViewMasterCustomerCategoryVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Rows with IsDelete true are left out. Dates become formatted strings, and a null
            // date stays null. Rows are ordered by Id, highest first, so Ids 3, 7 and 5 come back
            // as 7, 5, 3.
            return _masterCustomerCategoryRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterCustomerCategoryVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Code = x.Code,
                Type = x.Type,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).OrderByDescending(x => x.Id).ToList();
        }

        public async Task<MasterCustomerCategoryVM?> GetDataById(int id, int? userid = null)
        {
            var result = _masterCustomerCategoryRepository.GetById(id);
            // The lock is claimed only when a user id is given, the row exists and EditingBy is
            // empty. If user 4 asks for a row already held by user 9, user 9 stays as the holder.
            if (userid.HasValue && result != null && result.EditingBy == null)
            {
                result.EditingBy = userid.Value;
                _masterCustomerCategoryRepository.Edit(result);
                _masterCustomerCategoryRepository.Save();
            }
            MasterCustomerCategoryVM masterCustomerCategoryVM = _mapper.Map<MasterCustomerCategoryVM>(result);
            if (masterCustomerCategoryVM != null)
                masterCustomerCategoryVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();

            return await Task.FromResult(masterCustomerCategoryVM);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterCustomerCategoryRepository.GetById(id);
            // Only the user who holds the lock can release it. A call from any other user changes
            // nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterCustomerCategoryRepository.EditAsync(result);
                await _masterCustomerCategoryRepository.SaveAsync();
            }
        }
    }
}
