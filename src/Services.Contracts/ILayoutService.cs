/*
 * Contract for reading a user's Layout, optionally by page name, and upserting one.
 */
using Entities.Models;

namespace Services.Contracts
{
    public interface ILayoutService
    {
        Task<Layout> GetLayout(int UserId, string Pagename = "");
        Task Upsert(Layout layout);
    }
}
