/*
 * Order company lookup holding an account code and an account name.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterOrderCompany : BaseEntity
    {
        public string? AccountCode { get; set; }
        public string? AccountName { get; set; }
    }
}
