/*
 * Holds a spare part list row with PartNumber, PartNumber1 and MaterialGroup in the four master
 * shapes, plus a filter shape.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterSparePartListVM : LogUpdateVM
    {
        public string? PartNumber { get; set; }
        /// <summary>
        /// Kept alongside PartNumber in each of the four master shapes, while the filter shape
        /// leaves it out.
        /// </summary>
        public string? PartNumber1 { get; set; }
        public string? MaterialGroup { get; set; }
    }
    public class CreateMasterSparePartListVM
    {
        public string? PartNumber { get; set; }
        public string? PartNumber1 { get; set; }
        public string? MaterialGroup { get; set; }
    }
    public class EditMasterSparePartListVM : BaseEntityVM
    {
        public string? PartNumber { get; set; }
        public string? PartNumber1 { get; set; }
        public string? MaterialGroup { get; set; }
    }
    public class ViewMasterSparePartListVM : BaseEntityVM
    {
        public string? PartNumber { get; set; }
        public string? PartNumber1 { get; set; }
        public string? MaterialGroup { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    /// <summary>
    /// Filter input with no base class or Id, holding only PartNumber and MaterialGroup.
    /// </summary>
    public class ViewSparePartByFilterVM
    {
        public string? PartNumber { get; set; }
        public string? MaterialGroup { get; set; }
    }
}
