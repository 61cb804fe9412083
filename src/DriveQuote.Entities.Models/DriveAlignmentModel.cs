namespace DriveQuote.Entities.Models
{
    /// <summary>A Lauff master part suggested for a drive's alignment.</summary>
    public class DriveAlignmentModel
    {
        public int Id { get; set; }
        public string? LauffNo { get; set; }
        public string? PartNO { get; set; }
        public string? Type { get; set; }
        public string? FrameSize { get; set; }
    }
}
