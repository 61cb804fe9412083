/*
 * Holds an XML info entry as Code, Description and integer Priority in full, create, edit and view
 * shapes.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterXMLInfoVM : LogUpdateVM
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// An int that defaults to 0 when not supplied and is held the same way in every shape.
        /// </summary>
        public int Priority { get; set; }
    }
    public class CreateMasterXMLInfoVM
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        public int Priority { get; set; }
    }
    public class EditMasterXMLInfoVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        public int Priority { get; set; }
    }
    public class ViewMasterXMLInfoVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        public int Priority { get; set; }
        /// <summary>
        /// Text dates, set only on the view shape.
        /// </summary>
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
