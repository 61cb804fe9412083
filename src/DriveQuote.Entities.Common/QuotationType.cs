/*
 * Types are numbered from PP 0 to Seeding 10, so an unset value reads as PP.
 */
namespace DriveQuote.Entities.Common
{
    public enum QuotationType
    {
        PP,
        SD,
        Normal,
        STD,
        Kit,
        Parts,
        Sublet,
        MainCatalog,
        Promotional,
        Drive,
        Seeding
    }
}
