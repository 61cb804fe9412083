/*
 * Holds one closing remark with its module id and module name, plus delete and default flags.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterClosingRemarkByIdVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public int ModulesId { get; set; }
        public string? ModuleName { get; set; }
        public string? Remarks { get; set; }
        public bool IsDefault { get; set; }
    }
}
