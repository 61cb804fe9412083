/*
 * Records one step between two employees with a status and remarks; both employee ids are
 * non-nullable.
 */
namespace Entities.Models
{
    public class ComplaintHistory : BaseEntity
    {
        public int FromEmployeeId { get; set; }
        public int ToEmployeeId { get; set; }
        public string? SeedingComplaintStatus { get; set; }
        public string? Remarks { get; set; }
    }
}
