/*
 * Designation level value with an integer Order stored beside it.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingDesignationLevel : BaseEntity
    {
        public string? Value { get; set; }
        public int Order { get; set; }
    }
}
