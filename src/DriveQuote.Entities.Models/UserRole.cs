using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class UserRole : BaseEntity
    {
        public string? Name { get; set; }
    }
}
