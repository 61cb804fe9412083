/*
 * Holds only a ComplaintId besides the inherited BaseEntity fields.
 */
namespace Entities.Models
{
    public class ComplaintRemark : BaseEntity
    {
        public int ComplaintId { get; set; }
    }
}
