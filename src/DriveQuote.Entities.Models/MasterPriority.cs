using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterPriority : BaseEntity
    {
        public string? Name { get; set; }
    }
}
