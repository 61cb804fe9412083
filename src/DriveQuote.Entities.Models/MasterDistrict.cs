/*
 * Entity that adds no members of its own beyond BaseEntity.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterDistrict : BaseEntity
    {
    }
}
