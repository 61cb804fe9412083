/*
 * Lookup entity holding one department name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterDepartment : BaseEntity
    {
        public string? Name { get; set; }
    }
}
