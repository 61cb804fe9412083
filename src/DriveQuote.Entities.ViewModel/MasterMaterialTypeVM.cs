/*
 * Holds a material Type with its CommonTermFactor in the usual full, create, edit and view shapes.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterMaterialTypeVM : LogUpdateVM
    {
        public string? Type { get; set; }
        /// <summary>
        /// Decimal and non-nullable, so an omitted factor defaults to 0 in every shape of this
        /// file.
        /// </summary>
        public decimal CommonTermFactor { get; set; }
    }
    public class CreateMasterMaterialTypeVM
    {
        public string? Type { get; set; }
        public decimal CommonTermFactor { get; set; }
    }
    public class EditMasterMaterialTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public decimal CommonTermFactor { get; set; }
    }
    public class ViewMasterMaterialTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public decimal CommonTermFactor { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
