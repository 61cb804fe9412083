/*
 * State with its SapCode and name, belonging to one country through a required key.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterState : BaseEntity
    {
        public int MasterCountryId { get; set; }
        public MasterCountry? MasterCountry { get; set; }
        public string? SapCode { get; set; }
        public string? Name { get; set; }
    }
}
