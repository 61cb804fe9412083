/*
 * Groups files, each a name and a path, under one document number.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class ZipAttachmentVM
    {
        public string? DocumentNo { get; set; }
        /// <summary>
        /// Files has no initializer, so it is null until a caller assigns it.
        /// </summary>
        public List<ZipAttachmentFileVM> Files { get; set; }
    }
    public class ZipAttachmentFileVM
    {
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
    }
}
