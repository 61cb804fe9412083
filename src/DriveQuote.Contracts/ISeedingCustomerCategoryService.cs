/*
 * Adds to the SeedingCustomerCategory base service a list read, a by-id view read, an async Modify
 * and CancelEditingById. CancelEditingById is the only one of these that requires a non-null user
 * id.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingCustomerCategoryService : IBaseService<SeedingCustomerCategory>
    {
        Task CancelEditingById(int id, int userId);
        Task<List<SeedingCustomerCategoryVM>> GetAllData();
        Task<SeedingCustomerCategoryByIdVM> GetDataById(int id, int? userId = null);
        Task Modify(EditSeedingCustomerCategoryVM seedingCustomerCategoryVM, int? userId);
    }
}
