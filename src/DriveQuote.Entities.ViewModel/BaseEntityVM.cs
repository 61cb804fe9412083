/*
 * Base view model with an id and an active flag, an audit subclass adding creator, modifier and
 * editor fields, and an id-value pair for selections.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class BaseEntityVM
    {
        public int Id { get; set; }
        public bool IsActive { get; set; }
    }

    public class LogUpdateVM : BaseEntityVM
    {
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
        /// <summary>
        /// EditingByName holds a display name kept beside the EditingBy key.
        /// </summary>
        public int? EditingBy { get; set; }
        public string? EditingByName { get; set; }
    }

    public class SelectionDataVM
    {
        public int Id { get; set; }
        public string? Value { get; set; }
    }
}
