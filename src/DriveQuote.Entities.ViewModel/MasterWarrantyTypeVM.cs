/*
 * Describes a warranty type by Type, a whole number of WarrantyDays and a Description, in the
 * full, create, edit and view shapes.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterWarrantyTypeVM : LogUpdateVM
    {
        public string? Type { get; set; }
        /// <summary>
        /// An int count of days, 0 when omitted, and the same field and type repeat in all four
        /// shapes.
        /// </summary>
        public int WarrantyDays { get; set; }
        public string? Description { get; set; }
    }
    public class CreateMasterWarrantyTypeVM
    {
        public string? Type { get; set; }
        public int WarrantyDays { get; set; }
        public string? Description { get; set; }
    }
    public class EditMasterWarrantyTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public int WarrantyDays { get; set; }
        public string? Description { get; set; }
    }
    public class ViewMasterWarrantyTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public int WarrantyDays { get; set; }
        public string? Description { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
