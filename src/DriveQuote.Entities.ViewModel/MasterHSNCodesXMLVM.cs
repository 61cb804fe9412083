/*
 * Maps a GermanCode to an IndianCode with a GST rate, in the same four shapes as the other master
 * records: full, create, edit and view.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterHSNCodesXMLVM : LogUpdateVM
    {
        public string? GermanCode { get; set; }
        public string? IndianCode { get; set; }
        /// <summary>
        /// A decimal value type, so a request that leaves it out gives 0 rather than null.
        /// </summary>
        public decimal GST { get; set; }
    }
    public class CreateMasterHSNCodesXMLVM
    {
        public string? GermanCode { get; set; }
        public string? IndianCode { get; set; }
        public decimal GST { get; set; }
    }
    public class EditMasterHSNCodesXMLVM : BaseEntityVM
    {
        public string? GermanCode { get; set; }
        public string? IndianCode { get; set; }
        public decimal GST { get; set; }
    }
    public class ViewMasterHSNCodesXMLVM : BaseEntityVM
    {
        public string? GermanCode { get; set; }
        public string? IndianCode { get; set; }
        public decimal GST { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
