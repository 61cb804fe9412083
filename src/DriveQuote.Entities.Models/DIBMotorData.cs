/*
 * Describes one motor type with DIBES and DIBESNo. Only MotorSpeed and MotorPower are numeric.
 * Brake, current, frequency, thermal class, voltage, fan, back-stop torque and lift-off speed are
 * strings, so sorting or comparing them is done as text, not as numbers.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBMotorData : BaseEntity
    {
        public string? MotorType { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public decimal? MotorSpeed { get; set; }
        public decimal? MotorPower { get; set; }
        public string? BrakeVoltage { get; set; }
        public string? BrakeRectifier { get; set; }
        public string? BrakeTorque { get; set; }
        public string? CyclicDurationFactor { get; set; }
        public string? RatedCurrent { get; set; }
        public string? MotorFrequency { get; set; }
        public string? ThermalClass { get; set; }
        public string? COS { get; set; }
        public string? MotorVoltage { get; set; }
        public string? ForceCoolingFan { get; set; }
        public string? BackStopTorque { get; set; }
        public string? LiftOffSpeed { get; set; }
    }
}
