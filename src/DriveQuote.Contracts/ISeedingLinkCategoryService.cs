/*
 * Adds to its base service an async GetAllData that returns SeedingLinkCategoryVM items.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingLinkCategoryService : IBaseService<SeedingLinkCategory>
    {
        Task<List<SeedingLinkCategoryVM>> GetAllData();
    }
}
