/*
 * Defines the read, create, edit and view shapes for a reason record with a Name, a department id
 * and a SeedingWarrantyCriteriaValue.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterFOCReasonVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        /// <summary>
        /// Like the view shape, the read shape carries DepartmentName alongside MasterDepartmentId,
        /// and it is the only shape that adds IsDelete.
        /// </summary>
        public string? DepartmentName { get; set; }
        public string? Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public string? SeedingWarrantyCriteriaValue { get; set; }
    }
    public class CreateMasterFOCReasonVM
    {
        public string? Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public string? SeedingWarrantyCriteriaValue { get; set; }
    }
    public class EditMasterFOCReasonVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public string? SeedingWarrantyCriteriaValue { get; set; }
    }
    public class ViewMasterFOCReasonVM : BaseEntityVM
    {
        public string? Name { get; set; }
        /// <summary>
        /// MasterDepartmentId is a plain int in every shape, so a request that omits it reads 0
        /// rather than null.
        /// </summary>
        public int MasterDepartmentId { get; set; }
        public string? SeedingWarrantyCriteriaValue { get; set; }
        public string? DepartmentName { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
