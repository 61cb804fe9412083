/*
 * Customer category lookup holding a code and a type text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCustomerCategory : BaseEntity
    {
        public string? Code { get; set; }
        public string? Type { get; set; }
    }
}
