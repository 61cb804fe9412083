/*
 * One order number for a COPS header, with a nullable flow-assigned flag.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class COPSOrderNumber : BaseEntity
    {
        public int COPSHeaderId { get; set; }
        public string? OrderNumber { get; set; }
        public bool? IsFlowAssigned { get; set; }
    }
}
