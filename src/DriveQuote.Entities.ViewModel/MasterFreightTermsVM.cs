/*
 * Carries a freight term, a SapCode with its Term, in four shapes: a full record, a create input
 * with no base class, an edit input and a list view.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterFreightTermsVM : LogUpdateVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class CreateMasterFreightTermsVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class EditMasterFreightTermsVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class ViewMasterFreightTermsVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
        /// <summary>
        /// Held as text, not DateTime, so values arrive already formatted.
        /// </summary>
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
