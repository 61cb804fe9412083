/*
 * Holds a country name and an optional licence valid-until date.
 */
namespace Entities.Models
{
    public class MasterCountry : BaseEntity
    {
        public string? Name { get; set; }
        public DateTime? LicenceValidUpto { get; set; }
    }
}
