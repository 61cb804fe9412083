/*
 * Defines the read, create, edit and view shapes for a cost-of-disassembly record with one Name;
 * the create shape carries only the Name, and the view shape adds created and modified date
 * strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterCostOfDisassemblyVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterCostOfDisassemblyVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterCostOfDisassemblyVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterCostOfDisassemblyVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
