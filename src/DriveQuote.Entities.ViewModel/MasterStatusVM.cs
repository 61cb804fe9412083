/*
 * Describes a status by Name with two flags, IsDefault and IsClosingStatus, in full, create, edit
 * and view shapes.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterStatusVM : LogUpdateVM
    {
        public string? Name { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>
        /// Both flags are plain bools, so either defaults to false when not given, and a single row
        /// may set both.
        /// </summary>
        public bool IsClosingStatus { get; set; }
    }
    public class CreateMasterStatusVM
    {
        public string? Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsClosingStatus { get; set; }
    }
    public class EditMasterStatusVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsClosingStatus { get; set; }
    }
    public class ViewMasterStatusVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsClosingStatus { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
