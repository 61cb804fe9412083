/*
 * Extends the generic service for ConfigureDIBTag with listing, lookup by id, creation,
 * modification and cancelling an edit, each tied to a user id.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IConfigureDIBTagService : IBaseService<ConfigureDIBTag>
    {
        Task<List<ConfigureDIBTagVM>> GetAllData();
        Task<ConfigureDIBTagByIdVM> GetDataById(int id, int? userId);
        /// <summary>
        /// On create and modify the user id is nullable, while CancelEditingById requires one.
        /// </summary>
        Task Create(CreateConfigureDIBTagVM createConfigureDIBTagVM, int? userid);
        Task Modify(EditConfigureDIBTagVM editConfigureDIBTagVM, int? userId);
        Task CancelEditingById(int id, int userid);
    }
}
