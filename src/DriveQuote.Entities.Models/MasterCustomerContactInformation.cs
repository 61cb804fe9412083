/*
 * Contact row for one customer, with name, email, mobile and a primary-contact flag.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCustomerContactInformation : BaseEntity
    {
        public string? ContactPerson { get; set; }
        public int MasterCustomerId { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Mobile { get; set; }
        /// <summary>
        /// Only a flag; nothing here limits a customer to a single primary contact.
        /// </summary>
        public bool IsPrimaryContact { get; set; }
    }
}
