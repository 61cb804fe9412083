using Contract.Common;
using DriveQuote.Entities.Models;

namespace Services.Common
{
    public static class FolderRepositoryExtensions
    {
        /// <summary>The path configured for the folder of that name.</summary>
        public static string? FindRelativePath(this IRepository<MasterFolder> folders, string name) => folders.Find(x => x.Name == name)?.RelativePath;
    }
}
