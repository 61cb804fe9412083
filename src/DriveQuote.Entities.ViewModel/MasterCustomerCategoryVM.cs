/*
 * Defines the read, create, edit and view shapes for a customer category that holds a Code and a
 * Type; the create shape has no base class, and only the view shape adds created and modified
 * dates as strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterCustomerCategoryVM : LogUpdateVM
    {
        public string? Code { get; set; }
        public string? Type { get; set; }
    }
    public class CreateMasterCustomerCategoryVM
    {
        public string? Code { get; set; }
        public string? Type { get; set; }
    }
    public class EditMasterCustomerCategoryVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? Type { get; set; }
    }
    public class ViewMasterCustomerCategoryVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
