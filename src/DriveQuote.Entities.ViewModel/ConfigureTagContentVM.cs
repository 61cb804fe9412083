/*
 * Shapes tag content as a listing row, a by-id view, a create input holding only Tag, and an edit
 * input that adds nothing to BaseEntityVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class ConfigureTagContentVM : BaseEntityVM
    {
        public string? Tag { get; set; }
        public string? FilePath { get; set; }
    }
    public class ConfigureTagContentByIdVM : LogUpdateVM
    {
        public string? Tag { get; set; }
        public string? FilePath { get; set; }
    }
    public class CreateConfigureTagContentVM
    {
        public string? Tag { get; set; }
    }
    public class EditConfigureTagContentVM : BaseEntityVM
    {
    }
}
