/*
 * Moves payment terms as a Code, a Term and a SeedingPaymentTermTypeValue in by-id, create, edit
 * and list shapes. The list shape adds created and modified dates as text; create alone has no
 * base class.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class MasterPaymentTermsVM : LogUpdateVM
    {
        public string? Code { get; set; }
        /// <summary>
        /// Held as plain text rather than an id.
        /// </summary>
        public string? SeedingPaymentTermTypeValue { get; set; }
        public string? Term { get; set; }
    }
    public class CreateMasterPaymentTermsVM
    {
        public string? Code { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        public string? Term { get; set; }
    }
    public class EditMasterPaymentTermsVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        public string? Term { get; set; }
    }
    public class ViewMasterPaymentTermsVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        public string? Term { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
