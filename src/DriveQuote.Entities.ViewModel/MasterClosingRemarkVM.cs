/*
 * Carries closing remark data between callers and the service in four shapes: a result looked up
 * by module, create input with no Id, edit input with an Id, and a list row. The list row adds the
 * module name and the creation and modification dates, already formatted as strings by the
 * service.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterClosingRemarkVM : LogUpdateVM
    {
        public int ModulesId { get; set; }
        public string? Remarks { get; set; }
        public bool IsDefault { get; set; }
    }
    public class CreateMasterClosingRemarkVM
    {
        public int ModulesId { get; set; }
        public string? Remarks { get; set; }
        public bool IsDefault { get; set; }
    }
    public class EditMasterClosingRemarkVM : BaseEntityVM
    {
        public int ModulesId { get; set; }
        public string? Remarks { get; set; }
        public bool IsDefault { get; set; }
    }
    public class ViewMasterClosingRemarkVM : BaseEntityVM
    {
        public int ModulesId { get; set; }
        public string? ModuleName { get; set; }
        public string? Remarks { get; set; }
        public bool IsDefault { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
