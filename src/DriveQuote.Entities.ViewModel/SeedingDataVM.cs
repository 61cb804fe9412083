/*
 * Bundles many lookup lists into one object so a single response can carry them all; each list is
 * nullable and starts null, so a reader must check before enumerating. Most entries share the Id
 * and Name pair of SeedingCommonDataVM; the empty subclasses only give each list its own type
 * name, one subclass adds a default flag, and the currency entry carries four optional decimals
 * instead.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingDataVM
    {
        public List<SeedingCodeofNatureVM>? SeedingCodeofNatureList { get; set; }
        public List<SeedingBoxTypeVM>? SeedingBoxTypeList { get; set; }
        public List<SeedingComplaintAcceptedStatusVM>? SeedingComplaintAcceptedStatusList { get; set; }
        public List<SeedingComplaintDocumentTypeVM>? SeedingComplaintDocumentTypeList { get; set; }
        public List<SeedingOrderTypeVM>? SeedingOrderTypeList { get; set; }
        public List<SeedingNatureRootCauseVM>? SeedingNatureRootCauseList { get; set; }
        public List<SeedingComplaintStatusVM>? SeedingComplaintStatusList { get; set; }
        public List<SeedingValidityTypeVM>? SeedingValidityTypeList { get; set; }
        /// <summary>
        /// Names from here on start in lowercase unlike the rest; a serializer without a naming
        /// policy writes them as spelled, so renaming one changes what a client reads.
        /// </summary>
        public List<SeedingDesignationLevelVM>? seedingDesignationLevelList { get; set; }
        public List<SeedingPriceTypeVM>? seedingPriceTypeList { get; set; }
        public List<SeedingCurrencyTypeVM>? seedingCurrencyTypeList { get; set; }
        public List<SeedingSelectCustomerTypeVM>? seedingSelectCustomerTypeList { get; set; }
        /// <summary>
        /// Quotation and customer types use the common Id and Name shape here, not the Value shape
        /// of SeedingQuotationTypeVM and SeedingCustomerTypeVM.
        /// </summary>
        public List<SeedingCommonDataVM>? seedingQuotationTypeList { get; set; }
        public List<SeedingCommonDataVM>? seedingCustomerTypeList { get; set; }
        public List<SeedingCommonDataVM>? seedingLinkCategoryList { get; set; }
        public List<SeedingCommonDataVM>? seedingLinkTypeList { get; set; }
        public List<SeedingCommonDataVM>? seedingMasterTypeList { get; set; }
        public List<SeedingCommonDataVM>? seedingOEFTypeList { get; set; }
        public List<SeedingCommonDataVM>? seedingPaymentTermTypeList { get; set; }
        public List<SeedingCommonDataVM>? seedingTextRequiredOnInvoiceList { get; set; }
        public List<SeedingCommonDataVM>? SeedingPackingForwardingValueTypeList { get; set; }
        public List<SeedingCommonDataVM>? SeedingCOPSStatusList { get; set; }
        /// <summary>
        /// Unlike its neighbours this list holds currency figures, not Id and Name pairs.
        /// </summary>
        public List<SeedingCurrencyDataVM>? SeedingCurrencyData { get; set; }
        public List<SeedingCommonDataVM>? SeedingCompanyTypeList { get; set; }
        public List<SeedingCommonDataVM>? SeedingSalesDistrictList { get; set; }
        /// <summary>
        /// Category entries carry the full SeedingCustomerCategoryVM, with code, name and four
        /// factors.
        /// </summary>
        public List<SeedingCustomerCategoryVM>? SeedingCustomerCategoryList { get; set; }
        public List<SeedingCommonDataVM>? SeedingApprovalEventList { get; set; }
        public List<SeedingCommonDataVM>? SeedingApprovalStatusList { get; set; }
        public List<SeedingCommonDataVM>? SeedingDisassemblyCategoryList { get; set; }
        public List<SeedingCommonDataVM>? SeedingAdvancePayableList { get; set; }
        public List<SeedingCommonDataVM>? SeedingWarrantyCriteriaList { get; set; }
        public List<SeedingCommonDataVM>? SeedingCustomerAprovalTypeList { get; set; }
    }
    /// <summary>
    /// Id is a string here, not an int.
    /// </summary>
    public class SeedingCommonDataVM
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
    }
    /// <summary>
    /// The empty subclasses add no members; they only name the kind of each list.
    /// </summary>
    public class SeedingCodeofNatureVM : SeedingCommonDataVM
    {
    }
    public class SeedingBoxTypeVM : SeedingCommonDataVM
    {
    }
    public class SeedingComplaintDocumentTypeVM : SeedingCommonDataVM
    {
    }
    public class SeedingOrderTypeVM : SeedingCommonDataVM
    {
    }
    public class SeedingNatureRootCauseVM : SeedingCommonDataVM
    {
    }
    public class SeedingComplaintStatusVM : SeedingCommonDataVM
    {
    }
    public class SeedingValidityTypeVM : SeedingCommonDataVM
    {
    }
    public class SeedingDesignationLevelVM : SeedingCommonDataVM
    {
    }
    public class SeedingPriceTypeVM : SeedingCommonDataVM
    {
    }
    public class SeedingCurrencyTypeVM : SeedingCommonDataVM
    {
    }
    public class SeedingSelectCustomerTypeVM : SeedingCommonDataVM
    {
    }
    /// <summary>
    /// The only subclass with a member of its own, the IsDefault flag, which starts false.
    /// </summary>
    public class SeedingComplaintAcceptedStatusVM : SeedingCommonDataVM
    {
        public bool IsDefault { get; set; }
    }
    /// <summary>
    /// Stands apart from SeedingCommonDataVM: four optional decimals and no Id or Name.
    /// </summary>
    public class SeedingCurrencyDataVM
    {
        public decimal? SurchargePer { get; set; }
        public decimal? Euro { get; set; }
        public decimal? EuroPP { get; set; }
        public decimal? Dollar { get; set; }
    }
}
