using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCustomer : BaseEntity
    {
        public string? Name { get; set; }
        public int SeedingCustomerCategoryId { get; set; }
    }
}
