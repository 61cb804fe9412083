/*
 * Holds a state with SapCode and Name under a country by MasterCountryId. The read shapes also
 * carry CountryName, and the full record adds IsDelete.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterStateVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public string? CountryName { get; set; }
        /// <summary>
        /// Plain int key, so an omitted country defaults to 0 rather than null.
        /// </summary>
        public int MasterCountryId { get; set; }
        public string? SapCode { get; set; }
        public string? Name { get; set; }
    }
    public class CreateMasterStateVM
    {
        public int MasterCountryId { get; set; }
        public string? SapCode { get; set; }
        public string? Name { get; set; }
    }
    public class EditMasterStateVM : BaseEntityVM
    {
        public int MasterCountryId { get; set; }
        public string? SapCode { get; set; }
        public string? Name { get; set; }
    }
    public class ViewMasterStateVM : BaseEntityVM
    {
        public int MasterCountryId { get; set; }
        public string? SapCode { get; set; }
        public string? Name { get; set; }
        /// <summary>
        /// Country text for display, since create and edit carry only the id.
        /// </summary>
        public string? CountryName { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
