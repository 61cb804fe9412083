/*
 * Builds the navigation menu for a role. Active, view-enabled permissions select the menus, which
 * are grouped by parent, and each group becomes one child menu named after its parent and holding
 * sorted leaf links. The result is a single MenuView.
 */
using Contract.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Contracts;

namespace Services
{
    public class MenuService : IMenuService
    {
        private readonly IRepository<Menu> _menuRepository;
        private readonly IRepository<MenuPermission> _menuPermissionRepository;

        public MenuService(IUnitOfWork unitOfWork)
        {
            _menuRepository = unitOfWork.GetRepository<Menu>();
            _menuPermissionRepository = unitOfWork.GetRepository<MenuPermission>();
        }

        //Fetch Master Menu
        public List<MenuView> GetMasterMenuData(int roleId)
        {
            List<MenuView> ViewMenu = new List<MenuView>();
            List<ChildMenu> childMenus = new List<ChildMenu>();
            List<LeafData> leafDatas = new List<LeafData>();
            LeafData leafData;

            List<MenuPermission> menuPermissions = _menuPermissionRepository.Query().Where(x => x.RoleId == roleId && x.IsView && x.IsActive).ToList();
            // Grouping by ParentId makes one group per parent, and top-level menus fall into the
            // null-key group.
            var menus = _menuRepository.Query().Where(x => menuPermissions.Select(x => x.MenuId).Contains(x.Id)).ToList().GroupBy(x => x.ParentId).ToList();
            foreach (var item in menus)
            {
                leafDatas = new List<LeafData>();

                // Menus without a parent are not emitted as entries themselves; they appear only
                // through the parent lookup below.
                if (item.Key != null)
                {
                    item.ToList().OrderBy(x => x.Sorting).ToList().ForEach(x =>
                    {
                        leafData = new LeafData() { SubMenuName = x.Name, Link = x.Link };
                        leafDatas.Add(leafData);
                    });

                    // Every item in a group shares the key, so the first ParentId is the key. The
                    // parent is read even if it has no permission row. For example, items 3
                    // (Sorting 1) and 2 (Sorting 2) under parent 1 give one child menu named after
                    // menu 1, with leaves 3 then 2.
                    var parentMenu = _menuRepository.Find(x => x.Id == item.Select(x => x.ParentId).FirstOrDefault());
                    ChildMenu childMenu = new ChildMenu()
                    {
                        LeafData = leafDatas,
                        ParentId = parentMenu.ParentId,
                        MenuName = parentMenu.Name,
                        Icon = parentMenu.Icon,
                        Sorting = parentMenu.Sorting
                    };
                    childMenus.Add(childMenu);
                }
            }

            MenuView menuView = new MenuView()
            {
                ChildData = childMenus.OrderBy(x => x.Sorting).ToList(),
            };

            ViewMenu.Add(menuView);

            return ViewMenu;
        }
    }
}
