/*
 * Describes a parameter entry of Description, MainColumn with its MainColumnValue, a
 * ConditionalColumn, an Operation string and an IsPerformOperation flag, in full, create, edit and
 * view shapes. All column and operation fields are plain nullable strings, so these classes place
 * no limit on their values.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterXMLParametersVM : LogUpdateVM
    {
        public string? Description { get; set; }
        public string? MainColumn { get; set; }
        public string? MainColumnValue { get; set; }
        public string? ConditionalColumn { get; set; }
        public string? Operation { get; set; }
        /// <summary>
        /// Plain bool, false when a request omits it, and set independently of whether Operation
        /// has a value.
        /// </summary>
        public bool IsPerformOperation { get; set; }
    }
    public class CreateMasterXMLParametersVM
    {
        public string? Description { get; set; }
        public string? MainColumn { get; set; }
        public string? MainColumnValue { get; set; }
        public string? ConditionalColumn { get; set; }
        public string? Operation { get; set; }
        public bool IsPerformOperation { get; set; }
    }
    public class EditMasterXMLParametersVM : BaseEntityVM
    {
        public string? Description { get; set; }
        public string? MainColumn { get; set; }
        public string? MainColumnValue { get; set; }
        public string? ConditionalColumn { get; set; }
        public string? Operation { get; set; }
        public bool IsPerformOperation { get; set; }
    }
    public class ViewMasterXMLParametersVM : BaseEntityVM
    {
        public string? Description { get; set; }
        public string? MainColumn { get; set; }
        public string? MainColumnValue { get; set; }
        public string? ConditionalColumn { get; set; }
        public string? Operation { get; set; }
        public bool IsPerformOperation { get; set; }
        /// <summary>
        /// Dates appear only on the view shape and are held as strings.
        /// </summary>
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
