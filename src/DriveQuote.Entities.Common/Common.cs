/*
 * Nests SalesRoleType, numbered Sales 0, AreaSalesManager 1 and TerritorySalesManager 2.
 */
namespace DriveQuote.Entities.Common
{
    public static class Common
    {
        public enum SalesRoleType
        {
            Sales,
            AreaSalesManager,
            TerritorySalesManager
        }
    }
}
