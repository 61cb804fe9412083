/*
 * Defines the read, create, edit and view shapes for a delivery term that holds a SapCode and a
 * Term text; only the view shape adds created and modified dates, kept as strings rather than
 * DateTime values.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterDeliveryTermsVM : LogUpdateVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class CreateMasterDeliveryTermsVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class EditMasterDeliveryTermsVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class ViewMasterDeliveryTermsVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
