/*
 * Extends the generic service for ConfigureLoginImage with listing, lookup, cancelling edits, and
 * creation and modification that carry a file path.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IConfigureLoginImageService : IBaseService<ConfigureLoginImage>
    {
        Task<List<ConfigureLoginImageVM>> GetAllData();
        Task<ConfigureLoginImageByIdVM> GetDataById(int id, int? userId);
        /// <summary>
        /// The file path travels as a separate argument beside the view model on both create and
        /// modify.
        /// </summary>
        Task Create(CreateConfigureLoginImageVM createConfigureLoginImageVM, int? userid, string FilePath);
        Task Modify(EditConfigureLoginImageVM editConfigureLoginImageVM, int? userId, string FilePath);
        Task CancelEditingById(int id, int userid);
    }
}
