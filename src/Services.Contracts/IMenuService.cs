/*
 * Contract that gives the MenuView entries for a role id.
 */
using Entities.Models;

namespace Services.Contracts
{
    public interface IMenuService
    {
        List<MenuView> GetMasterMenuData(int roleId);
    }
}
