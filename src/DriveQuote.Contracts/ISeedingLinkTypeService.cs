/*
 * Shares the SeedingLinkType base with ISeedingDataService but returns a list of
 * SeedingLinkTypeVM.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingLinkTypeService : IBaseService<SeedingLinkType>
    {
        Task<List<SeedingLinkTypeVM>> GetAllData();
    }
}
