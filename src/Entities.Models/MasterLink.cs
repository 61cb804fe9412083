/*
 * Describes a link by file name and path or by reference link, grouped by seeding category and
 * type values.
 */
namespace Entities.Models
{
    public class MasterLink : BaseEntity
    {
        public string? Name { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? ReferenceLink { get; set; }
        public string? SeedingLinkCategoryValue { get; set; }
        public string? SeedingLinkTypeValue { get; set; }
    }
}
