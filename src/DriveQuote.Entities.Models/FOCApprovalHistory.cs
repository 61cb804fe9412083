/*
 * History row for one approval step from one employee to another, with event and status held as
 * value strings.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class FOCApprovalHistory : BaseEntity
    {
        public int FromEmployeeId { get; set; }
        public int ToEmployeeId { get; set; }
        public string? SeedingApprovalEventValue { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
    }
}
