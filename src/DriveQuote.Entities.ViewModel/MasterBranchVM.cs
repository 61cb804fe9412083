/*
 * Defines the read, create, edit and view shapes for a branch, each tied to a region by
 * MasterRegionId.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterBranchVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        /// <summary>
        /// The read and view shapes carry RegionName alongside MasterRegionId, while the create and
        /// edit shapes carry only the id.
        /// </summary>
        public string? RegionName { get; set; }
        public int MasterRegionId { get; set; }
        public string? Name { get; set; }
    }
    public class CreateBranchVM
    {
        public int MasterRegionId { get; set; }
        public string? Name { get; set; }
    }
    public class EditBranchVM : BaseEntityVM
    {
        public int MasterRegionId { get; set; }
        public string? Name { get; set; }
    }
    public class ViewBranchVM : BaseEntityVM
    {
        public int MasterRegionId { get; set; }
        public string? Name { get; set; }
        public string? RegionName { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
