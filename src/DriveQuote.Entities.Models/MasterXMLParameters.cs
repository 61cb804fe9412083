/*
 * Describes a conditional column operation: main column and its value, conditional column,
 * operation text, and a flag whether to perform it.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterXMLParameters : BaseEntity
    {
        public string? Description { get; set; }
        public string? MainColumn { get; set; }
        public string? MainColumnValue { get; set; }
        public string? ConditionalColumn { get; set; }
        public string? Operation { get; set; }
        public bool IsPerformOperation { get; set; }
    }
}
