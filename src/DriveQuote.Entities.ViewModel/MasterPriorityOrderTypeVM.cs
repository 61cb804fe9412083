/*
 * Holds a priority order Type in the four master shapes, where only the full record sits on
 * LogUpdateVM and only the view adds CreatedDate and ModifiedDate as text.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterPriorityOrderTypeVM : LogUpdateVM
    {
        public string? Type { get; set; }
    }
    public class CreateMasterPriorityOrderTypeVM
    {
        public string? Type { get; set; }
    }
    public class EditMasterPriorityOrderTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
    }
    public class ViewMasterPriorityOrderTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
