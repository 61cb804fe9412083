/*
 * Join row pairing a sales office key with an employee key; MasterSalesOffice.EmployeeIds holds
 * these.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MappingSalesOfficeEmployeeEmail : BaseEntity
    {
        public int MasterSalesOfficeId { get; set; }
        public int MasterEmployeeId { get; set; }
    }
}
