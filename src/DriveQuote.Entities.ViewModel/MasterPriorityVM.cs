/*
 * Describes a priority level by Name, Color, an IsDefault flag and an integer Priority, in full,
 * create, edit and view shapes.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterPriorityVM : LogUpdateVM
    {
        public string? Name { get; set; }
        public string? Color { get; set; }
        /// <summary>
        /// A plain bool per record, false when a request omits it.
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// An int, so an omitted value is 0, and the same field also appears on the create, edit
        /// and view forms.
        /// </summary>
        public int Priority { get; set; }
    }
    public class CreateMasterPriorityVM
    {
        public string? Name { get; set; }
        public string? Color { get; set; }
        public bool IsDefault { get; set; }
        public int Priority { get; set; }
    }
    public class EditMasterPriorityVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? Color { get; set; }
        public bool IsDefault { get; set; }
        public int Priority { get; set; }
    }
    public class ViewMasterPriorityVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? Color { get; set; }
        public bool IsDefault { get; set; }
        public int Priority { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
