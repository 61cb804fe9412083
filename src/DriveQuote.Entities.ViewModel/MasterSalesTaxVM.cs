/*
 * Holds a sales tax Type in full, create, edit and view shapes, where only edit and view derive
 * from BaseEntityVM and only view adds text dates.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterSalesTaxVM : LogUpdateVM
    {
        public string? Type { get; set; }
    }
    public class CreateMasterSalesTaxVM
    {
        public string? Type { get; set; }
    }
    public class EditMasterSalesTaxVM : BaseEntityVM
    {
        public string? Type { get; set; }
    }
    public class ViewMasterSalesTaxVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
