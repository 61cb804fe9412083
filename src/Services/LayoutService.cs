/*
 * Reads and saves per-user layout settings through a repository taken from the unit of work.
 * GetLayout fetches the first "Layout Settings" row on page "Common" for a user, and Upsert
 * updates a matching row or inserts a new one, then saves.
 */
using Contract.Common;
using Entities.Models;
using Services.Contracts;

namespace Services
{
    public class LayoutService : ILayoutService
    {
        private readonly IRepository<Layout> _layoutRepository;
        public LayoutService(IUnitOfWork unitOfWork)
        {
            _layoutRepository = unitOfWork.GetRepository<Layout>();
        }
        public async Task<Layout> GetLayout(int UserId, string Pagename = "")
        {
            // Returns null when no row matches.
            return await Task.FromResult(_layoutRepository.Query().Where(x => x.UserId == UserId && x.Field == "Layout Settings" && x.PageName == "Common").FirstOrDefault());
        }
        public async Task Upsert(Layout layout)
        {
            var existData = _layoutRepository.Query().Where(x => x.PageName.ToLower() == layout.PageName.ToLower() && x.Field == layout.Field && x.UserId == layout.UserId).FirstOrDefault();
            // On a match, the incoming entity takes the stored Id so the edit targets that row
            // instead of adding a duplicate.
            if (existData != null && existData.Id > 0)
            {
                layout.Id = existData.Id;
                await _layoutRepository.EditAsync(layout);
            }
            else
                await _layoutRepository.AddAsync(layout);
            await _layoutRepository.SaveAsync();
        }
    }
}
