namespace Entities.ViewModel
{
    public class ViewAttachmentVM
    {
        public int Id { get; set; }
        public string? FileName { get; set; }
        public string? Path { get; set; }
        public string? DocumentName { get; set; }
        public string? DocumentPath { get; set; }
    }
}
