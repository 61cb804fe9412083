/*
 * For each frame size: non-brake, extra and brake option prices as nullable decimals, plus ten
 * nullable int columns from MotorFlange105 to MotorFlange550. A flange value without one of those
 * ten property names has no column here, so storing it needs a new property.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBMotorPrice : BaseEntity
    {
        public string? FrameSize { get; set; }
        public decimal? NonBrake { get; set; }
        public decimal? ExtraPrice { get; set; }
        public decimal? BrakeOption { get; set; }
        public decimal? BrakeOptionPrice { get; set; }
        public int? MotorFlange105 { get; set; }
        public int? MotorFlange120 { get; set; }
        public int? MotorFlange160 { get; set; }
        public int? MotorFlange200 { get; set; }
        public int? MotorFlange250 { get; set; }
        public int? MotorFlange300 { get; set; }
        public int? MotorFlange350 { get; set; }
        public int? MotorFlange400 { get; set; }
        public int? MotorFlange450 { get; set; }
        public int? MotorFlange550 { get; set; }
    }
}
