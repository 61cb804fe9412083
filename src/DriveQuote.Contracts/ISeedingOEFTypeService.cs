/*
 * Adds to its base service an async GetAllData that returns a SeedingOEFTypeVM list.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingOEFTypeService : IBaseService<SeedingOEFType>
    {
        Task<List<SeedingOEFTypeVM>> GetAllData();
    }
}
