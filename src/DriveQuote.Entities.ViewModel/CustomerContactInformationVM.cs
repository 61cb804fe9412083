/*
 * Three shapes of one customer contact share the same five fields; only the create input lacks a
 * BaseEntityVM base. MasterCustomerId is a plain int and IsPrimaryContact a plain bool, so when
 * omitted they arrive as zero and false rather than null.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class CustomerContactInformationVM : BaseEntityVM
    {
        public int MasterCustomerId { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Mobile { get; set; }
        public bool IsPrimaryContact { get; set; }
    }
    public class CreateCustomerContactInformation
    {
        public int MasterCustomerId { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Mobile { get; set; }
        public bool IsPrimaryContact { get; set; }
    }
    public class ViewCustomerContactInformation : BaseEntityVM
    {
        public int MasterCustomerId { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Mobile { get; set; }
        public bool IsPrimaryContact { get; set; }
    }
}
