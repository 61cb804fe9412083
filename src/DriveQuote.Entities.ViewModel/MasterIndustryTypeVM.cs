/*
 * Holds an industry type, a SapCode and a Type, as a full record, a create input without any base
 * class, an edit input and a list view.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterIndustryTypeVM : LogUpdateVM
    {
        public string? SapCode { get; set; }
        public string? Type { get; set; }
    }
    public class CreateMasterIndustryTypeVM
    {
        public string? SapCode { get; set; }
        public string? Type { get; set; }
    }
    public class EditMasterIndustryTypeVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Type { get; set; }
    }
    public class ViewMasterIndustryTypeVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Type { get; set; }
        /// <summary>
        /// Text, so any date formatting is done before it is set.
        /// </summary>
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
