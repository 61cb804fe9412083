/*
 * Returns one page of roles. It builds a dynamic filter and sort from the request, optionally
 * narrows by a case-insensitive role-name match, then reads both the page and the total count from
 * the same query.
 */
using Contract.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using Services.Contracts;
using System.Linq.Dynamic.Core;

namespace Services
{
    public class RoleService : BaseService<Role>, IRoleService
    {
        private readonly IRepository<Role> _roleRepository;
        public RoleService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
            _roleRepository = unitOfWork.GetRepository<Role>();
        }

        /// <summary>
        /// Data Paginanted based on sortorder and filters
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        public async Task<ReturnBy<Role>> GetPaginated(PaginationBy search)
        {
            try
            {
                // Falls back to sorting by Id; the column name is applied as a dynamic LINQ
                // string.
                var orderByColumn = string.IsNullOrEmpty(search.OrderBy) ? "Id" : search.OrderBy;
                var where = Search.WhereString(search);
                var roles = !string.IsNullOrEmpty(search.CommonSearch)
                    ? _roleRepository.Query().Where(where).Where(w => w.RoleName.ToLower().Contains(search.CommonSearch.ToLower())).AsQueryable().OrderBy(orderByColumn)
                    : _roleRepository.Query().Where(where).AsQueryable().OrderBy(orderByColumn);

                ReturnBy<Role> roleView = new ReturnBy<Role>();
                // PageIndex counts from zero: index 2 with size 10 skips 20 rows and takes rows 21
                // to 30.
                roleView.list = await roles.Skip(search.PageIndex * search.PageSize).Take(search.PageSize).ToListAsync();
                roleView.insertbtn = true;
                roleView.editbtn = true;
                roleView.deletebtn = true;
                // The count runs on the filtered query before paging, so it gives the total number
                // of matches, not the page length.
                roleView.RecordCount = await roles.CountAsync();
                return await Task.FromResult(roleView);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
