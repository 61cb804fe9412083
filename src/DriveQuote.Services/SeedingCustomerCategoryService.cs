/*
 * Manages seeding customer categories: it lists non-deleted records, loads one record while
 * claiming an edit lock, releases that lock, and saves edits. The lock is the EditingBy field.
 * GetDataById sets it to the given user when it is empty, and CancelEditingById clears it only for
 * that same user. Modify calls GetDataById without a user, so it never claims the lock, and
 * overwrites the stored creation data, code and name onto the mapped input before saving.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Services.Common;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class SeedingCustomerCategoryService : BaseService<SeedingCustomerCategory>, ISeedingCustomerCategoryService
    {
        private readonly IRepository<SeedingCustomerCategory> _seedingCustomerCategoryRepository;
        private readonly IRepository<User> _userRepository;
        public SeedingCustomerCategoryService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _seedingCustomerCategoryRepository = unitOfWork.GetRepository<SeedingCustomerCategory>();
            _userRepository = unitOfWork.GetRepository<User>();
        }      

        public async Task CancelEditingById(int id, int userId)
        {
            var data = _seedingCustomerCategoryRepository.GetById(id);
            // If the record is missing, data?.EditingBy is null, which never equals an int, so
            // nothing happens. The same applies when another user holds the lock.
            if (data?.EditingBy == userId)
            {
                data.EditingBy = null;
                await _seedingCustomerCategoryRepository.EditAsync(data);
                await _seedingCustomerCategoryRepository.SaveAsync();
            }
        }

        public async Task<List<SeedingCustomerCategoryVM>> GetAllData()
        {
            // Rows flagged IsDelete are left out. The query runs synchronously and its result is
            // wrapped in a completed task.
            var customerCategory = _seedingCustomerCategoryRepository.FindAll(x => x.IsDelete == false);            
            return await Task.FromResult(_mapper.Map<List<SeedingCustomerCategoryVM>>(customerCategory).ToList());
        }

        public async Task<SeedingCustomerCategoryByIdVM> GetDataById(int id, int? userId = null)
        {
            var customerCategory = _seedingCustomerCategoryRepository.GetById(id);

            if(userId != null && customerCategory != null)
            {
                // A lock held by another user is left unchanged. The caller can see the holder
                // through EditingBy and EditingByName.
                if(customerCategory.EditingBy == null)
                {
                    customerCategory.EditingBy = userId;
                    _seedingCustomerCategoryRepository.Edit(customerCategory);
                    _seedingCustomerCategoryRepository.Save();
                }
            }

            // This reloads the row by id and returns null when none exists. EditingByName joins
            // the editor's first and last name with a space, or stays null when no user matches
            // EditingBy.
            return await Task.FromResult(_seedingCustomerCategoryRepository.Query().Where(w => w.Id == id).Select(x => new SeedingCustomerCategoryByIdVM()
            {
                Id = x.Id,
                Code = x.Code,
                Name = x.Value,
                CountryFactorSpare = x.CountryFactorSpare,
                CountryFactorUnits = x.CountryFactorUnits,
                DiscountSpare = x.DiscountSpare,
                DiscountUnit = x.DiscountUnit,
                CreatedBy = x.CreatedBy,
                CreatedDate = x.CreatedDate,
                IsActive = x.IsActive,
                IsDelete = x.IsDelete,
                EditingBy = x.EditingBy,
                EditingByName = _userRepository.Query().Where(u => u.Id == x.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault()
            }).FirstOrDefault());
        }

        public async Task Modify(EditSeedingCustomerCategoryVM seedingCustomerCategoryVM, int? userId)
        {
            var customerCategory = _mapper.Map<SeedingCustomerCategory>(seedingCustomerCategoryVM);
            // ModifiedBy stays null when no user is passed.
            customerCategory.ModifiedBy = userId;

            // bind field from database
            var customerCategoryDB = await GetDataById(seedingCustomerCategoryVM.Id);
            // When no stored record is found, the mapped input is saved as it is.
            if(customerCategoryDB != null)
            {
                customerCategory.CreatedBy = customerCategoryDB.CreatedBy;
                customerCategory.CreatedDate = customerCategoryDB.CreatedDate;
                customerCategory.Code = customerCategoryDB.Code;
                // The view model's Name holds the entity's Value, so it is copied back into Value.
                customerCategory.Value = customerCategoryDB.Name;
            }



            await _seedingCustomerCategoryRepository.EditAsync(customerCategory);
            await _seedingCustomerCategoryRepository.SaveAsync();
        }
    }
}
