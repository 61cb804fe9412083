using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCustomer : BaseEntity
    {
        public string? CustomerCode { get; set; }
        public string? CustomerName { get; set; }
        public SeedingCustomerType? CustomerType { get; set; }
        public string? Name { get; set; }
        public int SeedingCustomerCategoryId { get; set; }
    }
}
