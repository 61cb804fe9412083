/*
 * One priced row keyed by a Combo string. It holds GBRR, motor, stages and brake strings, an
 * optional int MotorFlange and an optional decimal Price.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBComboRPMAndRatio : BaseEntity
    {
        public string? Combo { get; set; }
        public string? GBRR { get; set; }
        public string? Motor { get; set; }
        public int? MotorFlange { get; set; }
        public string? Stages { get; set; }
        public decimal? Price { get; set; }
        public string? Brake { get; set; }
        public string? RS { get; set; }
        public string? V { get; set; }
    }
}
