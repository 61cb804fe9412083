using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterBranch : BaseEntity
    {
        public string? Name { get; set; }
    }
}
