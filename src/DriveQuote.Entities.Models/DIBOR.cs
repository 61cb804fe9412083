/*
 * Links a GBRR string to type, paint, speciality and DIBES fields. Its MotorFlange is a decimal,
 * unlike the int in DIBComboRPMAndRatio.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBOR : BaseEntity
    {
        public string? GBRR { get; set; }
        public string? TypeR { get; set; }
        public string? Paint { get; set; }
        public string? SpecialityGB { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public decimal? MotorFlange { get; set; }
    }
}
