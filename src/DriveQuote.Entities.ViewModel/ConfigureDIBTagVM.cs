/*
 * Gives one key and value pair four shapes: a listing row that adds created and modified dates as
 * text, a by-id view on LogUpdateVM, a create input with no base class, and an edit input on
 * BaseEntityVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class ConfigureDIBTagVM : BaseEntityVM
    {
        public string? Key { get; set; }
        public string? Value { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    public class ConfigureDIBTagByIdVM : LogUpdateVM
    {
        public string? Key { get; set; }
        public string? Value { get; set; }
    }
    public class CreateConfigureDIBTagVM
    {
        public string? Key { get; set; }
        public string? Value { get; set; }
    }
    public class EditConfigureDIBTagVM : BaseEntityVM
    {
        public string? Key { get; set; }
        public string? Value { get; set; }
    }
}
