/*
 * Builds one view model that holds the lookup lists a client needs, read from many lookup tables
 * through repositories taken from a shared unit of work. The constructor fetches one repository
 * per table. GetAllData then walks these repositories one after another, keeps only rows whose
 * IsDelete flag is false, and copies each kept row into a small view model. Most lists put the
 * row's Value into both Id and Name. The COPS status and customer category lists take a Code from
 * the row instead, and the currency entry is built from the single newest MasterCurrency row
 * rather than from a list of rows. All reads are synchronous, and the finished result is only
 * wrapped in a completed task.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
  /// <summary>
  /// Typed on SeedingLinkType for its base class, yet GetAllData reads link types through its own
  /// repository field, like every other table here. The unit of work and mapper are also passed to
  /// the base constructor.
  /// </summary>
  public class SeedingDataService : BaseService<SeedingLinkType>, ISeedingDataService
  {
    /// <summary>
    /// Each repository field serves one lookup table. It is assigned once in the constructor and
    /// then only read, by GetAllData.
    /// </summary>
    private readonly IRepository<SeedingCodeofNature> _seedingCodeofNatureRepository;
    private readonly IRepository<SeedingBoxType> _seedingBoxTypeRepository;
    private readonly IRepository<SeedingComplaintAcceptedStatus> _seedingComplaintAcceptedStatusRepository;
    private readonly IRepository<SeedingOrderType> _seedingOrderTypeRepository;
    private readonly IRepository<SeedingNatureRootCause> _seedingNatureRootCauseRepository;
    private readonly IRepository<SeedingComplaintStatus> _seedingComplaintStatusRepository;
    private readonly IRepository<SeedingComplaintDocumentType> _seedingComplaintDocumentTypeRepository;
    private readonly IRepository<SeedingValidityType> _seedingValidityTypeRepository;
    private readonly IRepository<SeedingDesignationLevel> _seedingDesignationLevelRepository;
    private readonly IRepository<SeedingPriceType> _seedingPriceTypeRepository;
    private readonly IRepository<SeedingCurrencyType> _seedingCurrencyTypeRepository;
    private readonly IRepository<SeedingSelectCustomerType> _seedingSelectCustomerTypeRepository;
    private readonly IRepository<SeedingQuotationType> _seedingQuotationTypeRepository;
    private readonly IRepository<SeedingCustomerType> _seedingCustomerTypeRepository;
    private readonly IRepository<SeedingLinkCategory> _seedingLinkCategoryRepository;
    private readonly IRepository<SeedingLinkType> _seedingLinkTypeRepository;
    private readonly IRepository<SeedingMasterType> _seedingMasterTypeRepository;
    private readonly IRepository<SeedingOEFType> _seedingOEFTypeRepository;
    private readonly IRepository<SeedingPaymentTermType> _seedingPaymentTermTypeRepository;
    private readonly IRepository<SeedingTextRequiredOnInvoice> _seedingTextRequiredOnInvoiceRepository;
    private readonly IRepository<SeedingPackingForwardingValueType> _seedingPackingForwardingValueTypeRepository;
    private readonly IRepository<SeedingCOPSStatus> _seedingCOPSStatusRepository;
    private readonly IRepository<SeedingCompanyType> _seedingCompanyTypeRepository;
    private readonly IRepository<SeedingSalesDistrict> _seedingSalesDistrictRepository;
    private readonly IRepository<SeedingCustomerCategory> _seedingCustomerCategoryRepository;
    /// <summary>
    /// Unlike the neighbouring fields, this table is not read as a list: GetAllData takes only its
    /// newest non-deleted row by EffectiveFrom.
    /// </summary>
    private readonly IRepository<MasterCurrency> _masterCurrencyRepository;
    private readonly IRepository<SeedingApprovalEvent> _seedingApprovalEventRepository;
    private readonly IRepository<SeedingApprovalStatus> _seedingApprovalStatusRepository;
    private readonly IRepository<SeedingDisassemblyCategory> _seedingDisassemblyCategoryRepository;
    private readonly IRepository<SeedingAdvancePayable> _seedingAdvancePayableRepository;
    private readonly IRepository<SeedingWarrantyCriteria> _seedingWarrantyCriteriaRepository;
    private readonly IRepository<SeedingCustomerAprovalType> _seedingCustomerAprovalTypeRepository;
    /// <summary>
    /// Every field is filled from the same unitOfWork instance that the base class receives, so all
    /// reads in GetAllData go through that one unit of work.
    /// </summary>
    public SeedingDataService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
    {
      this._seedingCodeofNatureRepository = unitOfWork.GetRepository<SeedingCodeofNature>();
      this._seedingBoxTypeRepository = unitOfWork.GetRepository<SeedingBoxType>();
      this._seedingComplaintAcceptedStatusRepository = unitOfWork.GetRepository<SeedingComplaintAcceptedStatus>();
      this._seedingComplaintDocumentTypeRepository = unitOfWork.GetRepository<SeedingComplaintDocumentType>();
      this._seedingNatureRootCauseRepository = unitOfWork.GetRepository<SeedingNatureRootCause>();
      this._seedingOrderTypeRepository = unitOfWork.GetRepository<SeedingOrderType>();
      this._seedingComplaintStatusRepository = unitOfWork.GetRepository<SeedingComplaintStatus>();
      this._seedingValidityTypeRepository = unitOfWork.GetRepository<SeedingValidityType>();
      this._seedingDesignationLevelRepository = unitOfWork.GetRepository<SeedingDesignationLevel>();
      this._seedingPriceTypeRepository = unitOfWork.GetRepository<SeedingPriceType>();
      this._seedingCurrencyTypeRepository = unitOfWork.GetRepository<SeedingCurrencyType>();
      this._seedingSelectCustomerTypeRepository = unitOfWork.GetRepository<SeedingSelectCustomerType>();
      this._seedingQuotationTypeRepository = unitOfWork.GetRepository<SeedingQuotationType>();
      this._seedingCustomerTypeRepository = unitOfWork.GetRepository<SeedingCustomerType>();
      this._seedingLinkCategoryRepository = unitOfWork.GetRepository<SeedingLinkCategory>();
      this._seedingLinkTypeRepository = unitOfWork.GetRepository<SeedingLinkType>();
      this._seedingMasterTypeRepository = unitOfWork.GetRepository<SeedingMasterType>();
      this._seedingOEFTypeRepository = unitOfWork.GetRepository<SeedingOEFType>();
      this._seedingPaymentTermTypeRepository = unitOfWork.GetRepository<SeedingPaymentTermType>();
      this._seedingTextRequiredOnInvoiceRepository = unitOfWork.GetRepository<SeedingTextRequiredOnInvoice>();
      this._seedingPackingForwardingValueTypeRepository = unitOfWork.GetRepository<SeedingPackingForwardingValueType>();
      this._seedingCOPSStatusRepository = unitOfWork.GetRepository<SeedingCOPSStatus>();
      this._seedingCompanyTypeRepository = unitOfWork.GetRepository<SeedingCompanyType>();
      this._seedingSalesDistrictRepository = unitOfWork.GetRepository<SeedingSalesDistrict>();
      this._seedingCustomerCategoryRepository = unitOfWork.GetRepository<SeedingCustomerCategory>();
      this._masterCurrencyRepository = unitOfWork.GetRepository<MasterCurrency>();
      this._seedingApprovalEventRepository=unitOfWork.GetRepository<SeedingApprovalEvent>();
      this._seedingApprovalStatusRepository = unitOfWork.GetRepository<SeedingApprovalStatus>();
      this._seedingDisassemblyCategoryRepository = unitOfWork.GetRepository<SeedingDisassemblyCategory>();
      this._seedingAdvancePayableRepository = unitOfWork.GetRepository<SeedingAdvancePayable>();
      this._seedingWarrantyCriteriaRepository = unitOfWork.GetRepository<SeedingWarrantyCriteria>();
      this._seedingCustomerAprovalTypeRepository = unitOfWork.GetRepository<SeedingCustomerAprovalType>();
    }
    /// <summary>
    /// Returns a freshly built SeedingDataVM on every call; no result is cached between calls. A
    /// table with no non-deleted rows yields an empty list, not null. Items keep the order in which
    /// FindAll yields them, since no list is sorted. Only the currency lookup orders its rows, and
    /// that is to pick a single row. Despite the async signature, the method contains no awaited
    /// I/O, and all repository reads run before the task is returned.
    /// </summary>
    public async Task<SeedingDataVM> GetAllData() 
    {
      // Each local list is filled by its own loop and then assigned to the matching property of
      // seedingData. A list that is declared but never assigned would leave that property at
      // whatever default SeedingDataVM gives it.
      var seedingData = new SeedingDataVM();
      var codeOfNatureList = new List<SeedingCodeofNatureVM>();
      var boxTypeList = new List<SeedingBoxTypeVM>();
      var complaintAcceptedStatusList = new List<SeedingComplaintAcceptedStatusVM>();
      var ComplaintDocumentTypeList = new List<SeedingComplaintDocumentTypeVM>();
      var orderTypeList = new List<SeedingOrderTypeVM>();
      var natureRootCauseList = new List<SeedingNatureRootCauseVM>();
      var complaintStatusList = new List<SeedingComplaintStatusVM>();
      var validityTypeList = new List<SeedingValidityTypeVM>();
      var designationLevelList = new List<SeedingDesignationLevelVM>();
      var priceTypeList = new List<SeedingPriceTypeVM>();
      var currencyTypeList = new List<SeedingCurrencyTypeVM>();
      var selectCustomerTypeList = new List<SeedingSelectCustomerTypeVM>();
      // From here on, most lists share the generic SeedingCommonDataVM shape, an Id and Name pair,
      // instead of a dedicated view model type per table.
      var quotationTypeList = new List<SeedingCommonDataVM>();
      var customerTypeList = new List<SeedingCommonDataVM>();
      var linkCategoryList = new List<SeedingCommonDataVM>();
      var linkTypeList = new List<SeedingCommonDataVM>();
      var masterTypeList = new List<SeedingCommonDataVM>();
      var oefTypeList = new List<SeedingCommonDataVM>();
      var paymentTermTypeList = new List<SeedingCommonDataVM>();
      var textRequiredOnInvoiceList = new List<SeedingCommonDataVM>();
      var packingForwardingValueTypeList = new List<SeedingCommonDataVM>();
      var copsStatusList = new List<SeedingCommonDataVM>();
      // This list uses its own view model because its items carry a Code rather than an Id.
      var customerCategoryList = new List<SeedingCustomerCategoryVM>();
      var companyTypeList = new List<SeedingCommonDataVM>();
      var salesDistrictList = new List<SeedingCommonDataVM>();
      var approvalEventList = new List<SeedingCommonDataVM>();
      var approvalStatusList = new List<SeedingCommonDataVM>();
      var disassemblyList = new List<SeedingCommonDataVM>();
      var advancePayableList = new List<SeedingCommonDataVM>();
      var warrantyCriteriaList = new List<SeedingCommonDataVM>();
      var customerAprovalTypeList = new List<SeedingCommonDataVM>();

      // FindAll gets a predicate that drops soft-deleted rows. A row whose Value is v becomes an
      // item with Id = v and Name = v, so the key the client receives is the same as the text it
      // shows. Most loops below follow this pattern.
      foreach (var codeOfNature in this._seedingCodeofNatureRepository.FindAll(x => !x.IsDelete))
      {
        codeOfNatureList.Add(new SeedingCodeofNatureVM() { Id = codeOfNature.Value, Name = codeOfNature.Value });
      }
      seedingData.SeedingCodeofNatureList = codeOfNatureList;

      foreach (var boxType in this._seedingBoxTypeRepository.FindAll(x => !x.IsDelete))
      {
        boxTypeList.Add(new SeedingBoxTypeVM() { Id = boxType.Value, Name = boxType.Value });
      }
      seedingData.SeedingBoxTypeList = boxTypeList;

      foreach (var complaintAcceptedStatus in this._seedingComplaintAcceptedStatusRepository.FindAll(x => !x.IsDelete))
      {
        // This is the only list that copies the row's IsDefault flag into its items. The other
        // view models are filled with Id and Name only, or with Code and Name.
        complaintAcceptedStatusList.Add(new SeedingComplaintAcceptedStatusVM() { Id = complaintAcceptedStatus.Value, Name = complaintAcceptedStatus.Value, IsDefault = complaintAcceptedStatus.IsDefault });
      }
      seedingData.SeedingComplaintAcceptedStatusList = complaintAcceptedStatusList;

      foreach (var complaintDocumentType in this._seedingComplaintDocumentTypeRepository.FindAll(x => !x.IsDelete))
      {
        ComplaintDocumentTypeList.Add(new SeedingComplaintDocumentTypeVM() { Id = complaintDocumentType.Value, Name = complaintDocumentType.Value });
      }
      seedingData.SeedingComplaintDocumentTypeList = ComplaintDocumentTypeList;

      foreach (var orderType in this._seedingOrderTypeRepository.FindAll(x => !x.IsDelete))
      {
        orderTypeList.Add(new SeedingOrderTypeVM() { Id = orderType.Value, Name = orderType.Value });
      }
      seedingData.SeedingOrderTypeList = orderTypeList;

      foreach (var natureRootCause in this._seedingNatureRootCauseRepository.FindAll(x => !x.IsDelete))
      {
        natureRootCauseList.Add(new SeedingNatureRootCauseVM() { Id = natureRootCause.Value, Name = natureRootCause.Value });
      }
      seedingData.SeedingNatureRootCauseList = natureRootCauseList;

      foreach (var complaintStatus in this._seedingComplaintStatusRepository.FindAll(x => !x.IsDelete))
      {
        complaintStatusList.Add(new SeedingComplaintStatusVM() { Id = complaintStatus.Value, Name = complaintStatus.Value });
      }
      seedingData.SeedingComplaintStatusList = complaintStatusList;

      foreach (var validityType in this._seedingValidityTypeRepository.FindAll(x => !x.IsDelete))
      {
        validityTypeList.Add(new SeedingValidityTypeVM() { Id = validityType.Value, Name = validityType.Value });
      }
      seedingData.SeedingValidityTypeList = validityTypeList;

      foreach (var designationLevel in this._seedingDesignationLevelRepository.FindAll(x => !x.IsDelete))
      {
        designationLevelList.Add(new SeedingDesignationLevelVM() { Id = designationLevel.Value, Name = designationLevel.Value });
      }
      // The property names in this group start with a lowercase letter, unlike the rest. Each
      // assignment must match the property name exactly as declared in SeedingDataVM.
      seedingData.seedingDesignationLevelList = designationLevelList;

      foreach (var priceType in this._seedingPriceTypeRepository.FindAll(x => !x.IsDelete))
      {
        priceTypeList.Add(new SeedingPriceTypeVM() { Id = priceType.Value, Name = priceType.Value });
      }
      seedingData.seedingPriceTypeList = priceTypeList;

      foreach (var currencyType in this._seedingCurrencyTypeRepository.FindAll(x => !x.IsDelete))
      {
        currencyTypeList.Add(new SeedingCurrencyTypeVM() { Id = currencyType.Value, Name = currencyType.Value });
      }
      seedingData.seedingCurrencyTypeList = currencyTypeList;

      foreach (var selectCustomerType in this._seedingSelectCustomerTypeRepository.FindAll(x => !x.IsDelete))
      {
        selectCustomerTypeList.Add(new SeedingSelectCustomerTypeVM() { Id = selectCustomerType.Value, Name = selectCustomerType.Value });
      }
      seedingData.seedingSelectCustomerTypeList = selectCustomerTypeList;

      // The quotation, customer, link, master, OEF, payment term and invoice text lists all use
      // SeedingCommonDataVM. In each of them Id repeats Value, exactly as in the dedicated view
      // models above.
      foreach (var quotationType in this._seedingQuotationTypeRepository.FindAll(x => !x.IsDelete))
      {
        quotationTypeList.Add(new SeedingCommonDataVM() { Id = quotationType.Value, Name = quotationType.Value });
      }
      seedingData.seedingQuotationTypeList = quotationTypeList;

      foreach (var customerType in this._seedingCustomerTypeRepository.FindAll(x => !x.IsDelete))
      {
        customerTypeList.Add(new SeedingCommonDataVM() { Id = customerType.Value, Name = customerType.Value });
      }
      seedingData.seedingCustomerTypeList = customerTypeList;

      foreach (var linkCategory in this._seedingLinkCategoryRepository.FindAll(x => !x.IsDelete))
      {
        linkCategoryList.Add(new SeedingCommonDataVM() { Id = linkCategory.Value, Name = linkCategory.Value });
      }
      seedingData.seedingLinkCategoryList = linkCategoryList;

      foreach (var linkType in this._seedingLinkTypeRepository.FindAll(x => !x.IsDelete))
      {
        linkTypeList.Add(new SeedingCommonDataVM() { Id = linkType.Value, Name = linkType.Value });
      }
      seedingData.seedingLinkTypeList = linkTypeList;

      foreach (var masterType in this._seedingMasterTypeRepository.FindAll(x => !x.IsDelete))
      {
        masterTypeList.Add(new SeedingCommonDataVM() { Id = masterType.Value, Name = masterType.Value });
      }
      seedingData.seedingMasterTypeList = masterTypeList;

      foreach (var oefType in this._seedingOEFTypeRepository.FindAll(x => !x.IsDelete))
      {
        oefTypeList.Add(new SeedingCommonDataVM() { Id = oefType.Value, Name = oefType.Value });
      }
      seedingData.seedingOEFTypeList = oefTypeList;

      foreach (var paymentTermType in this._seedingPaymentTermTypeRepository.FindAll(x => !x.IsDelete))
      {
        paymentTermTypeList.Add(new SeedingCommonDataVM() { Id = paymentTermType.Value, Name = paymentTermType.Value });
      }
      seedingData.seedingPaymentTermTypeList = paymentTermTypeList;

      foreach (var textRequiredOnInvoice in this._seedingTextRequiredOnInvoiceRepository.FindAll(x => !x.IsDelete))
      {
        textRequiredOnInvoiceList.Add(new SeedingCommonDataVM() { Id = textRequiredOnInvoice.Value, Name = textRequiredOnInvoice.Value });
      }
      seedingData.seedingTextRequiredOnInvoiceList = textRequiredOnInvoiceList;

      // Here the assignment switches back to a capitalised property name,
      // SeedingPackingForwardingValueTypeList.
      foreach (var packingForwardingValueType in this._seedingPackingForwardingValueTypeRepository.FindAll(x => !x.IsDelete))
      {
        packingForwardingValueTypeList.Add(new SeedingCommonDataVM() { Id = packingForwardingValueType.Value, Name = packingForwardingValueType.Value });
      }
      seedingData.SeedingPackingForwardingValueTypeList = packingForwardingValueTypeList;

      foreach (var copsStatus in this._seedingCOPSStatusRepository.FindAll(x => !x.IsDelete))
      {
        // Unlike most lists, Id comes from the row's Code and Name from its Value. Here the key
        // sent to the client can therefore differ from the displayed text.
        copsStatusList.Add(new SeedingCommonDataVM() { Id = copsStatus.Code, Name = copsStatus.Value });
      }
      seedingData.SeedingCOPSStatusList = copsStatusList;
      // Takes all non-deleted currency rows, orders them by EffectiveFrom from newest to oldest,
      // and keeps the first. For example, with two rows whose EffectiveFrom values differ, the row
      // with the later value is chosen. If two rows share the latest EffectiveFrom, the pick
      // depends on the order FindAll yields them in.
      var masterCurrency = this._masterCurrencyRepository.FindAll(x => !x.IsDelete).OrderByDescending(x => x.EffectiveFrom).FirstOrDefault();
      // FirstOrDefault gives null when every currency row is deleted or the table is empty. In
      // that case SeedingCurrencyData is never assigned and keeps SeedingDataVM's default.
      if(masterCurrency != null)
      {
        // The currency data is returned as a list that holds exactly one element, built from the
        // chosen row.
        var currency = new List<SeedingCurrencyDataVM>();
        // RevisedEuroPer from the row is exposed under the name SurchargePer. Euro, EuroPP and
        // Dollar are copied under their own names.
        currency.Add(new SeedingCurrencyDataVM() { SurchargePer = masterCurrency.RevisedEuroPer, Euro = masterCurrency.Euro, EuroPP = masterCurrency.EuroPP, Dollar = masterCurrency.Dollar });
        seedingData.SeedingCurrencyData = currency;
      }
      // The remaining lookups resume the Value-into-Id-and-Name pattern, with one exception:
      // customer categories use Code.
      foreach (var companyType in this._seedingCompanyTypeRepository.FindAll(x => !x.IsDelete))
      {
        companyTypeList.Add(new SeedingCommonDataVM() { Id = companyType.Value, Name = companyType.Value });
      }
      seedingData.SeedingCompanyTypeList = companyTypeList;

      foreach (var salesDistrict in this._seedingSalesDistrictRepository.FindAll(x => !x.IsDelete))
      {
        salesDistrictList.Add(new SeedingCommonDataVM() { Id = salesDistrict.Value, Name = salesDistrict.Value });
      }
      seedingData.SeedingSalesDistrictList = salesDistrictList;

      foreach (var customerCategory in this._seedingCustomerCategoryRepository.FindAll(x => !x.IsDelete))
      {
        // This item gets Code from the row's Code and Name from its Value, and sets no Id. Code
        // therefore serves as the key here.
        customerCategoryList.Add(new SeedingCustomerCategoryVM() { Code = customerCategory.Code, Name = customerCategory.Value });
      }
      seedingData.SeedingCustomerCategoryList = customerCategoryList;

       // Approval events and approval statuses are read the same way as the other common lists:
       // Value in both Id and Name, soft-deleted rows skipped.
       foreach (var approvalEvent in this._seedingApprovalEventRepository.FindAll(x => !x.IsDelete))
      {
        approvalEventList.Add(new SeedingCommonDataVM() { Id = approvalEvent.Value, Name = approvalEvent.Value });
      }
      seedingData.SeedingApprovalEventList = approvalEventList;

      foreach (var approvalStatus in this._seedingApprovalStatusRepository.FindAll(x => !x.IsDelete))
      {
        approvalStatusList.Add(new SeedingCommonDataVM() { Id = approvalStatus.Value, Name = approvalStatus.Value });
      }
      seedingData.SeedingApprovalStatusList = approvalStatusList;

      // Items from the disassembly category table go into a property named
      // SeedingDisassemblyCategoryList, even though the local list is named disassemblyList.
      foreach (var disassemblyCategory in this._seedingDisassemblyCategoryRepository.FindAll(x => !x.IsDelete))
      {
        disassemblyList.Add(new SeedingCommonDataVM() { Id = disassemblyCategory.Value, Name = disassemblyCategory.Value });
      }
      seedingData.SeedingDisassemblyCategoryList = disassemblyList;

      // Advance payable, warranty criteria and customer approval type rows follow the same
      // Value-into-Id-and-Name mapping.
      foreach (var advancePayableType in this._seedingAdvancePayableRepository.FindAll(x => !x.IsDelete))
      {
        advancePayableList.Add(new SeedingCommonDataVM() { Id = advancePayableType.Value, Name = advancePayableType.Value });
      }
      seedingData.SeedingAdvancePayableList = advancePayableList;

      foreach (var warrantyCriteria in this._seedingWarrantyCriteriaRepository.FindAll(x => !x.IsDelete))
      {
        warrantyCriteriaList.Add(new SeedingCommonDataVM() { Id = warrantyCriteria.Value, Name = warrantyCriteria.Value });
      }
      seedingData.SeedingWarrantyCriteriaList = warrantyCriteriaList;

      // The customer approval type field, view model property and entity all use the spelling
      // Aprovaltype as written. Any reference to them must keep that spelling.
      foreach (var customerAprovalType in this._seedingCustomerAprovalTypeRepository.FindAll(x => !x.IsDelete))
      {
        customerAprovalTypeList.Add(new SeedingCommonDataVM() { Id = customerAprovalType.Value, Name = customerAprovalType.Value });
      }
      seedingData.SeedingCustomerAprovalTypeList = customerAprovalTypeList;

      // Task.FromResult wraps the already finished view model in a completed task, so awaiting it
      // returns at once. Every repository read above has already run synchronously on the calling
      // thread.
      return await Task.FromResult(seedingData);
    }
  }
}
