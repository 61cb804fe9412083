/*
 * Records a move from FromEmployeeId to ToEmployeeId with a COPS status string and remarks. It
 * holds no header id.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class COPSHistory : BaseEntity
    {
        public int FromEmployeeId { get; set; }
        public int ToEmployeeId { get; set; }
        public string? SeedingCopsStatusValue { get; set; }
        public string? Remarks { get; set; }
    }
}
