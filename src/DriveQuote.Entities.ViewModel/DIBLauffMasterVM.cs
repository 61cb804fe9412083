/*
 * Holds one LauffNo record in three shapes: a view on LogUpdateVM, a create input with no base,
 * and an edit input on BaseEntityVM. All three carry the same fifteen nullable fields.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class DIBLauffMasterVM : LogUpdateVM
    {
        public string? LauffNo { get; set; }
        public string? PartNO { get; set; }
        public string? FrameSize { get; set; }
        public string? Type { get; set; }
        /// <summary>
        /// Flange is a decimal here; HRPosition and the two voltage fields are ints, and the rest
        /// are strings.
        /// </summary>
        public decimal? Flange { get; set; }
        public string? TF { get; set; }
        public string? TW { get; set; }
        public string? IP { get; set; }
        public string? TerminalBox { get; set; }
        public string? CableEntry { get; set; }
        public int? HRPosition { get; set; }
        public string? Rectifier136 { get; set; }
        public int? Voltage550 { get; set; }
        public int? Voltage575 { get; set; }
        public string? GearUnitType { get; set; }
    }
    /// <summary>
    /// The create input has the same fields without a base class, so it declares no id.
    /// </summary>
    public class CreateDIBLauffMasterVM
    {
        public string? LauffNo { get; set; }
        public string? PartNO { get; set; }
        public string? FrameSize { get; set; }
        public string? Type { get; set; }
        public decimal? Flange { get; set; }
        public string? TF { get; set; }
        public string? TW { get; set; }
        public string? IP { get; set; }
        public string? TerminalBox { get; set; }
        public string? CableEntry { get; set; }
        public int? HRPosition { get; set; }
        public string? Rectifier136 { get; set; }
        public int? Voltage550 { get; set; }
        public int? Voltage575 { get; set; }
        public string? GearUnitType { get; set; }
    }
    /// <summary>
    /// The edit input has the same fields on BaseEntityVM, not on LogUpdateVM as the view is.
    /// </summary>
    public class EditDIBLauffMasterVM : BaseEntityVM
    {
        public string? LauffNo { get; set; }
        public string? PartNO { get; set; }
        public string? FrameSize { get; set; }
        public string? Type { get; set; }
        public decimal? Flange { get; set; }
        public string? TF { get; set; }
        public string? TW { get; set; }
        public string? IP { get; set; }
        public string? TerminalBox { get; set; }
        public string? CableEntry { get; set; }
        public int? HRPosition { get; set; }
        public string? Rectifier136 { get; set; }
        public int? Voltage550 { get; set; }
        public int? Voltage575 { get; set; }
        public string? GearUnitType { get; set; }
    }
}
