/*
 * Typed on SeedingLinkType, yet its GetAllData returns one SeedingDataVM object, not a list.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingDataService : IBaseService<SeedingLinkType>
    {
        Task<SeedingDataVM> GetAllData();
    }
}
