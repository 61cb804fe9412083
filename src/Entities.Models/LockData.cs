/*
 * Pairs an optional employee id with one text value.
 */
namespace Entities.Models
{
    public class LockData : BaseEntity
    {
        public int? MasterEmployeeId { get; set; }
        public string? Value { get; set; }
    }
}
