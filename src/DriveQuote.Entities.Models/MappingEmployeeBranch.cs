/*
 * Join row pairing one employee key with one branch key.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MappingEmployeeBranch : BaseEntity
    {
        public int MasterEmployeeId { get; set; }
        public int MasterBranchId { get; set; }
    }
}
