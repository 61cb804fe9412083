/*
 * Customer record with code, name, a category key, and nullable sales office, industry and plant
 * keys, plus approval state.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCustomer : BaseEntity
    {
        public string? CustomerCode { get; set; }
        /// <summary>
        /// A navigation with no key property declared here; the other references are bare integer
        /// keys.
        /// </summary>
        public SeedingCustomerType? CustomerType { get; set; }
        public string? Name { get; set; }
        public int SeedingCustomerCategoryId { get; set; }
        public int? MasterSalesOfficeId { get; set; }
        public int? MasterIndustryTypeId { get; set; }
        public int? MasterPlantId { get; set; }
        public string? SeedingMasterTypeValue { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
    }
}
