/*
 * Adds to the SeedingQuotationType base service an async GetAllData that returns
 * SeedingQuotationTypeVM items.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingQuotationTypeService : IBaseService<SeedingQuotationType>
    {
        Task<List<SeedingQuotationTypeVM>> GetAllData();
    }
}
