using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCustomerContactInformation : BaseEntity
    {
        public string? ContactPerson { get; set; }
    }
}
