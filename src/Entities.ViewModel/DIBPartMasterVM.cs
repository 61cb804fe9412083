/*
 * Carries DIB part master rows as Motor and PartNumber text in by-id, create, edit, list and
 * filter shapes. CreateDIBPartMasterVM and the Motor-only filter are the two shapes with no base
 * class.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class DIBPartMasterVM : LogUpdateVM
    {
        public string? Motor { get; set; }
        public string? PartNumber { get; set; }
    }
    public class CreateDIBPartMasterVM
    {
        public string? Motor { get; set; }
        public string? PartNumber { get; set; }
    }
    public class EditDIBPartMasterVM : BaseEntityVM
    {
        public string? Motor { get; set; }
        public string? PartNumber { get; set; }
    }
    public class ViewDIBPartMasterVM : BaseEntityVM
    {
        public string? Motor { get; set; }
        public string? PartNumber { get; set; }
    }
    public class ViewDIBPartMasterByFilterVM
    {
        public string? Motor { get; set; }
    }
}
