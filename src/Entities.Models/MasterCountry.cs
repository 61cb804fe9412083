namespace Entities.Models
{
    public class MasterCountry : BaseEntity
    {
        public DateTime? LicenceValidUpto { get; set; }
    }
}
