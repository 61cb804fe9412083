/*
 * Defines the shapes of motor data: a view and an edit shape built on BaseEntityVM, a create shape
 * with no base, a by-id shape built on LogUpdateVM, and a filter by motor type, with all four main
 * shapes carrying the same seventeen fields. After them come small pairs of an id with one value
 * each, for motor types, cable entries, brake voltages, rectifiers and torques.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class DIBMotorDataVM : BaseEntityVM
    {
        public string? MotorType { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        /// <summary>
        /// Only speed and power are numbers; the other measures, such as current and voltage, are
        /// kept as text, so they cannot be compared numerically without parsing.
        /// </summary>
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
    /// <summary>
    /// Has no base type, unlike the other three shapes, so nothing beyond these seventeen fields
    /// arrives on create.
    /// </summary>
    public class CreateDIBMotorDataVM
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
    /// <summary>
    /// Matches DIBMotorDataVM member for member, including its BaseEntityVM base.
    /// </summary>
    public class EditDIBMotorDataVM : BaseEntityVM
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
    /// <summary>
    /// Built on LogUpdateVM instead of BaseEntityVM, so it takes whatever that base adds to the
    /// record.
    /// </summary>
    public class ViewDIBMotorDataByIdVM : LogUpdateVM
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
    /// <summary>
    /// The only filter field is the motor type text.
    /// </summary>
    public class ViewDIBMotorDataByFilterVM
    {
        public string? MotorType { get; set; }
    }
    /// <summary>
    /// Names the id MotorId rather than Id, unlike the pairs below it.
    /// </summary>
    public class MainGroup3VM
    {
        public int MotorId { get; set; }
        public string? MotorType { get; set; }
    }
    public class TBCableEntryVM
    {
        public int Id { get; set; }
        public string? TBCableEntryValue { get; set; }
    }
    /// <summary>
    /// Besides its value, each brake voltage entry carries a rectifier text, spelled BreakRectifier
    /// here and BrakeRectifier elsewhere.
    /// </summary>
    public class BrakeVoltageVM
    {
        public int Id { get; set; }
        public string? BrakeVoltageValue { get; set; }
        public string? BreakRectifier { get; set; }
    }
    public class BrakeRectifierVM
    {
        public int Id { get; set; }
        public string? BrakeRectifierValue { get; set; }
    }
    public class BrakeTorqueVM
    {
        public int Id { get; set; }
        public string? BrakeTorqueValue { get; set; }
    }
}
