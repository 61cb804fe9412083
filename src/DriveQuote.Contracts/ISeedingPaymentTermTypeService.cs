/*
 * Adds to the SeedingPaymentTermType base service an async GetAllData that returns
 * SeedingPaymentTermTypeVM items.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingPaymentTermTypeService : IBaseService<SeedingPaymentTermType>
    {
        Task<List<SeedingPaymentTermTypeVM>> GetAllData();
    }
}
