/*
 * Branch that belongs to one region and lists its employee mappings.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterBranch : BaseEntity
    {
        public int MasterRegionId { get; set; }
        public MasterRegion? MasterRegion { get; set; }
        /// <summary>
        /// A new instance starts with an empty, non-null list.
        /// </summary>
        public ICollection<MappingEmployeeBranch> MappingEmployeeBranch { get; set; } = new List<MappingEmployeeBranch>();
        public string? Name { get; set; }
    }
}
