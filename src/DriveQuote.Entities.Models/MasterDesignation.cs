/*
 * Designation with code and description, carrying its level both as a value string and as an
 * integer order.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterDesignation : BaseEntity
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        public string? SeedingDesignationLevelValue { get; set; }
        public int SeedingDesignationLevelOrder { get; set; }
    }
}
