/*
 * Extends IBaseService<Modules> with only a full list of ModuleVM and a by-id read.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IModuleService : IBaseService<Modules>
    {
        Task<List<ModuleVM>> GetAllData();
        /// <summary>
        /// Takes no user id, unlike the other GetDataById contracts here.
        /// </summary>
        Task<ModuleByIdVM> GetDataById(int id);
    }
}
