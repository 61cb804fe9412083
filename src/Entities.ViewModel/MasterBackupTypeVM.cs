/*
 * Moves backup type records as ShortName and Type in by-id, create, edit and list shapes. Only the
 * list shape adds created and modified dates, as text, and only create lacks a base class.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class MasterBackupTypeVM : LogUpdateVM
    {
        public string? ShortName { get; set; }
        public string? Type { get; set; }
    }
    public class CreateMasterBackupTypeVM
    {
        public string? ShortName { get; set; }
        public string? Type { get; set; }
    }
    public class EditMasterBackupTypeVM : BaseEntityVM
    {
        public string? ShortName { get; set; }
        public string? Type { get; set; }
    }
    public class ViewMasterBackupTypeVM : BaseEntityVM
    {
        public string? ShortName { get; set; }
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
