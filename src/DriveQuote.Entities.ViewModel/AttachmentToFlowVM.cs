/*
 * The name and path the flow-conversion file helpers return.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class AttachmentToFlowVM
    {
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
    }
}
