/*
 * Extends the generic service for ConfigureTagContent with listing, lookup, file-path-bearing
 * create and modify, cancelling edits and resolving a file path from a tag string.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IConfigureTagContentService : IBaseService<ConfigureTagContent>
    {
        Task<List<ConfigureTagContentVM>> GetAllData();
        Task<ConfigureTagContentByIdVM> GetDataById(int id, int? userId);
        Task Create(CreateConfigureTagContentVM createConfigureTagContentVM, int? userid, string FilePath);
        Task Modify(EditConfigureTagContentVM editConfigureTagContentVM, int? userId, string FilePath);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// The lookup is keyed by tag text rather than by id and yields the stored path as a
        /// string.
        /// </summary>
        Task<string> GetFilePathByTag(string tag);
    }
}
