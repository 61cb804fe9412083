/*
 * Carries a shipment mode Name as a full record on LogUpdateVM, a create input without a base
 * class, and edit and view forms on BaseEntityVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterShipmentModeVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterShipmentModeVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterShipmentModeVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterShipmentModeVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
