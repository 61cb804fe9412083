/*
 * Adds to the SeedingMasterType base service an async GetAllData that returns SeedingMasterTypeVM
 * items.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingMasterTypeService : IBaseService<SeedingMasterType>
    {
        Task<List<SeedingMasterTypeVM>> GetAllData();
    }
}
