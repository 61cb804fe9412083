/*
 * Holds one GST term as text besides the base fields.
 */
namespace Entities.Models
{
    public class MasterGSTTerm : BaseEntity
    {
        public string? Term { get; set; }
    }
}
