/*
 * For each frame size, a B5 flange ring number and a non-brake price, all nullable.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBFlangePrice : BaseEntity
    {
        public string? FrameSize { get; set; }
        public int? B5FlangeRingTanNo { get; set; }
        public decimal? NonBrakePrice { get; set; }
    }
}
