/*
 * Adds to the SeedingCustomerType base service an async GetAllData that returns
 * SeedingCustomerTypeVM items.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingCustomerTypeService : IBaseService<SeedingCustomerType>
    {
        Task<List<SeedingCustomerTypeVM>> GetAllData();
    }
}
