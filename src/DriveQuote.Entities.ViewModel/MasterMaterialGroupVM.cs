/*
 * Holds a material group name as full record, create, edit and view shapes, plus a filter shape.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterMaterialGroupVM : LogUpdateVM
    {
        public string? MaterialGroup { get; set; }
    }
    public class CreateMasterMaterialGroupVM
    {
        public string? MaterialGroup { get; set; }
    }
    public class EditMasterMaterialGroupVM : BaseEntityVM
    {
        public string? MaterialGroup { get; set; }
    }
    public class ViewMasterMaterialGroupVM : BaseEntityVM
    {
        public string? MaterialGroup { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    /// <summary>
    /// Has no base class and a single nullable MaterialGroup, so it carries no Id.
    /// </summary>
    public class ViewMaterialGroupByFilterVM
    {
        public string? MaterialGroup { get; set; }
    }
}
