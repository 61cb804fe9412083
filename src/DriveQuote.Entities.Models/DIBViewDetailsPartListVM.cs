/*
 * Carries a DIB view selection as plain properties: int main groups 1 and 3, a string main group 2
 * and MainGroup3, frame size, part type, DIBES fields, flange and brake values, and other option
 * strings. It derives from no base class, so it has no id or audit fields.
 */
namespace DriveQuote.Entities.Models
{
    /// <summary>The drive chosen on the DIB view: main groups and options that select its parts.</summary>
    public class DIBViewDetailsPartListVM
    {
        /// <summary>
        /// Non-nullable, so an unset group 1 or 3 reads as 0 rather than null.
        /// </summary>
        public int ParamMainGroup1 { get; set; }
        public string? ParamMainGroup2 { get; set; }
        public int ParamMainGroup3 { get; set; }
        public string? MainGroup3 { get; set; }
        public string? FrameSize { get; set; }
        public string? PartType { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public string? LIAFlange { get; set; }
        public string? BreakAccessory { get; set; }
        public string? BreakFlangeThickness { get; set; }
        public string? BreakVDC { get; set; }
        public string? BreakSRVoltage { get; set; }
        public string? TF { get; set; }
        public string? IP { get; set; }
        public string? TW { get; set; }
        public string? HRHF { get; set; }
        public string? HrPosition { get; set; }
        public string? TbCableEntry { get; set; }
        public string? Break_rectifier { get; set; }
        public string? DIBRFlange { get; set; }
        public string? DIBRFramSize { get; set; }
        public string? DIBMotorDataBrakeVoltage { get; set; }
    }
}
