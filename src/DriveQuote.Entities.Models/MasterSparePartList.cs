using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterSparePartList : BaseEntity
    {
        public string? PartNumber { get; set; }
        public string? PartNumber1 { get; set; }
        public string? MaterialGroup { get; set; }
    }
}
