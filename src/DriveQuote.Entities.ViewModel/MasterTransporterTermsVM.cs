/*
 * Pairs a SapCode with a transporter Term in full, create, edit and view shapes, with the same
 * layout as the freight term records.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterTransporterTermsVM : LogUpdateVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class CreateMasterTransporterTermsVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class EditMasterTransporterTermsVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
    }
    public class ViewMasterTransporterTermsVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Term { get; set; }
        /// <summary>
        /// Text, not DateTime, so any formatting happens before it is set.
        /// </summary>
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
