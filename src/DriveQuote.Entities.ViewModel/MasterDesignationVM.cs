/*
 * Defines the read, create, edit and view shapes for a designation that holds a Code, a
 * Description and a SeedingDesignationLevelValue; only the view shape adds date strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterDesignationVM : LogUpdateVM
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// The level is carried as a string value rather than an id, so all four shapes pass it as
        /// text.
        /// </summary>
        public string? SeedingDesignationLevelValue { get; set; }
    }
    public class CreateMasterDesignationVM
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        public string? SeedingDesignationLevelValue { get; set; }
    }
    public class EditMasterDesignationVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        public string? SeedingDesignationLevelValue { get; set; }
    }
    public class ViewMasterDesignationVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? Description { get; set; }
        public string? SeedingDesignationLevelValue { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
