using AutoMapper;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using PeldaTec.Entities.ViewModel;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace Services.Common
{
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<MasterRegion, MasterRegionVM>();
            CreateMap<CreateMasterRegionVM, MasterRegion>();
            CreateMap<EditMasterRegionVM, MasterRegion>();

            // Group 2: organisation, customer and terms masters
            CreateMap<CreateBranchVM, MasterBranch>();
            CreateMap<EditBranchVM, MasterBranch>();
            CreateMap<CreateMasterStateVM, MasterState>();
            CreateMap<EditMasterStateVM, MasterState>();
            CreateMap<MasterCountry, MasterCountryVM>();
            CreateMap<CreateMasterCountryVM, MasterCountry>();
            CreateMap<EditMasterCountryVM, MasterCountry>();
            CreateMap<CreateMasterSalesOfficeVM, MasterSalesOffice>();
            CreateMap<EditMasterSalesOfficeVM, MasterSalesOffice>();
            CreateMap<SalesOfficeEmployeeEmail, MappingSalesOfficeEmployeeEmail>();
            CreateMap<MasterDepartment, MasterDepartmentVM>();
            CreateMap<CreateMasterDepartmentVM, MasterDepartment>();
            CreateMap<EditMasterDepartmentVM, MasterDepartment>();
            CreateMap<CreateMasterSubDepartment, MasterSubDepartment>();
            CreateMap<EditMasterSubDepartment, MasterSubDepartment>();
            CreateMap<MasterDesignation, MasterDesignationVM>();
            CreateMap<CreateMasterDesignationVM, MasterDesignation>();
            CreateMap<EditMasterDesignationVM, MasterDesignation>();
            CreateMap<MasterIndustryType, MasterIndustryTypeVM>();
            CreateMap<CreateMasterIndustryTypeVM, MasterIndustryType>();
            CreateMap<EditMasterIndustryTypeVM, MasterIndustryType>();
            CreateMap<MasterApplication, MasterApplicationVM>();
            CreateMap<CreateMasterApplicationVM, MasterApplication>();
            CreateMap<EditMasterApplicationVM, MasterApplication>();
            CreateMap<MasterCategory, MasterCategoryVM>();
            CreateMap<CreateMasterCategoryVM, MasterCategory>();
            CreateMap<EditMasterCategoryVM, MasterCategory>();
            CreateMap<MasterCustomerCategory, MasterCustomerCategoryVM>();
            CreateMap<CreateMasterCustomerCategoryVM, MasterCustomerCategory>();
            CreateMap<EditMasterCustomerCategoryVM, MasterCustomerCategory>();
            CreateMap<SeedingCustomerCategory, SeedingCustomerCategoryVM>();
            CreateMap<EditSeedingCustomerCategoryVM, SeedingCustomerCategory>();
            CreateMap<MasterPriority, MasterPriorityVM>();
            CreateMap<CreateMasterPriorityVM, MasterPriority>();
            CreateMap<EditMasterPriorityVM, MasterPriority>();
            CreateMap<MasterPriorityOrderType, MasterPriorityOrderTypeVM>();
            CreateMap<CreateMasterPriorityOrderTypeVM, MasterPriorityOrderType>();
            CreateMap<EditMasterPriorityOrderTypeVM, MasterPriorityOrderType>();
            CreateMap<MasterStatus, MasterStatusVM>();
            CreateMap<CreateMasterStatusVM, MasterStatus>();
            CreateMap<EditMasterStatusVM, MasterStatus>();
            CreateMap<MasterDeliveryTerm, MasterDeliveryTermsVM>();
            CreateMap<CreateMasterDeliveryTermsVM, MasterDeliveryTerm>();
            CreateMap<EditMasterDeliveryTermsVM, MasterDeliveryTerm>();
            CreateMap<MasterFreightTerm, MasterFreightTermsVM>();
            CreateMap<CreateMasterFreightTermsVM, MasterFreightTerm>();
            CreateMap<EditMasterFreightTermsVM, MasterFreightTerm>();
            CreateMap<MasterTransporterTerm, MasterTransporterTermsVM>();
            CreateMap<CreateMasterTransporterTermsVM, MasterTransporterTerm>();
            CreateMap<EditMasterTransporterTermsVM, MasterTransporterTerm>();
            CreateMap<MasterPaymentTerm, MasterPaymentTermsVM>();
            CreateMap<CreateMasterPaymentTermsVM, MasterPaymentTerm>();
            CreateMap<EditMasterPaymentTermsVM, MasterPaymentTerm>();
            CreateMap<CreateMasterPaymentTermBindingVM, MasterPaymentTermBinding>();
            CreateMap<EditMasterPaymentTermBindingVM, MasterPaymentTermBinding>();
            CreateMap<MasterGSTTerm, MasterGSTTermsVM>();
            CreateMap<CreateMasterGSTTermsVM, MasterGSTTerm>();
            CreateMap<EditMasterGSTTermsVM, MasterGSTTerm>();
            CreateMap<MasterSalesTax, MasterSalesTaxVM>();
            CreateMap<CreateMasterSalesTaxVM, MasterSalesTax>();
            CreateMap<EditMasterSalesTaxVM, MasterSalesTax>();
            CreateMap<MasterTaxClass, MasterTaxClassVM>();
            CreateMap<CreateMasterTaxClassVM, MasterTaxClass>();
            CreateMap<EditMasterTaxClassVM, MasterTaxClass>();
            CreateMap<MasterHSNCodesXML, MasterHSNCodesXMLVM>();
            CreateMap<CreateMasterHSNCodesXMLVM, MasterHSNCodesXML>();
            CreateMap<EditMasterHSNCodesXMLVM, MasterHSNCodesXML>();
            CreateMap<MasterHSNCodesXML, ViewMasterHSNCodesXMLVM>();
            CreateMap<MasterXMLInfo, MasterXMLInfoVM>();
            CreateMap<CreateMasterXMLInfoVM, MasterXMLInfo>();
            CreateMap<EditMasterXMLInfoVM, MasterXMLInfo>();
            CreateMap<MasterXMLParameters, MasterXMLParametersVM>();
            CreateMap<CreateMasterXMLParametersVM, MasterXMLParameters>();
            CreateMap<EditMasterXMLParametersVM, MasterXMLParameters>();
            CreateMap<MasterShipmentMode, MasterShipmentModeVM>();
            CreateMap<CreateMasterShipmentModeVM, MasterShipmentMode>();
            CreateMap<EditMasterShipmentModeVM, MasterShipmentMode>();
            CreateMap<MasterLREndorsed, MasterLREndorsedVM>();
            CreateMap<CreateMasterLREndorsedVM, MasterLREndorsed>();
            CreateMap<EditMasterLREndorsedVM, MasterLREndorsed>();
            CreateMap<MasterAnnexure, MasterAnnexureVM>();
            CreateMap<CreateMasterAnnexureVM, MasterAnnexure>();
            CreateMap<EditMasterAnnexureVM, MasterAnnexure>();
            CreateMap<MasterCoverLetter, MasterCoverLetterVM>();
            CreateMap<CreateMasterCoverLetterVM, MasterCoverLetter>();
            CreateMap<EditMasterCoverLetterVM, MasterCoverLetter>();
            CreateMap<MasterAnnouncement, MasterAnnouncementVM>();
            CreateMap<CreateMasterAnnouncementVM, MasterAnnouncement>();
            CreateMap<EditMasterAnnouncementVM, MasterAnnouncement>();
            CreateMap<MasterDiscount, MasterDiscountVM>();
            CreateMap<CreateMasterDiscountVM, MasterDiscount>();
            CreateMap<EditMasterDiscountVM, MasterDiscount>();

            // Group 3: service, complaint and document masters

            // Group 4: look-ups, users and application shell
            CreateMap<SeedingLinkCategory, SeedingLinkCategoryVM>();
            CreateMap<SeedingLinkType, SeedingLinkTypeVM>();
            CreateMap<SeedingMasterType, SeedingMasterTypeVM>();
            CreateMap<SeedingOEFType, SeedingOEFTypeVM>();
            CreateMap<SeedingPaymentTermType, SeedingPaymentTermTypeVM>();
            CreateMap<SeedingQuotationType, SeedingQuotationTypeVM>();
            CreateMap<SeedingTextRequiredOnInvoice, SeedingTextRequiredOnInvoiceVM>();
            CreateMap<SeedingCustomerType, SeedingCustomerTypeVM>();
            CreateMap<Modules, ModuleVM>();
            CreateMap<Modules, ModuleByIdVM>();
            CreateMap<LockDataVM, LockData>();

            // Common
            CreateMap<FlowConversionAttachmentVM, DriveFlowConversionAttachments>();
            CreateMap<FlowConversionAttachmentVM, AttachmentToFlowVM>();

            // Group 5: DIB price and technical data

            // Group 6: quotations

            // Group 7: drive flows

            // Group 8: COPS orders

            // Group 9: complaints and disassembly

            // Group 10: mail, notifications and reports
        }
    }
}
