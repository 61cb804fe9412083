/*
 * Holds one complaint type as text besides the base fields.
 */
namespace Entities.Models
{
    public class MasterComplaintType : BaseEntity
    {
        public string? Type { get; set; }
    }
}
