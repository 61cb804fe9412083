/*
 * Declares the AutoMapper maps between entities and view models, all built once in the
 * constructor. Most masters come in threes: entity to view model for reads, a Create view model to
 * a new entity, and an Edit view model to an entity. Only a few maps go beyond matching members by
 * name. Those few rename members, ignore collections, put a condition on the flow status, or turn
 * dates into invariant text through DateFormatConverter.
 */
using AutoMapper;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using PeldaTec.Entities.Models;
using DriveQuote.Services.Common;
using PeldaTec.Entities.ViewModel;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using DriveQuote.Services.Common;

namespace Services.Common
{
    public class MappingProfile : Profile
    {
        /// <summary>
        /// AutoMapper reads these maps when the profile is registered. Each map runs one way, so an
        /// entity-to-VM map gives no VM-to-entity map and the reverse needs its own line. Members
        /// with no ForMember match by name, flattening included. If a property is renamed on one
        /// side, it stops being copied, and nothing reports it unless configuration validation
        /// runs.
        /// </summary>
        public MappingProfile()
        {
            // Region shows the usual trio: a read map and two inbound maps that copy the members
            // the Create and Edit view models share by name with MasterRegion.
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
            // Entity-to-entity map: copies the members the two classes share by name into a
            // MappingSalesOfficeEmployeeEmail.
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
            // Name on the view model takes the entity's Value, the only renamed member of this
            // map. The Edit map on the next line has no reverse rename, so it sets Value only from
            // a member of that name on the Edit view model.
            CreateMap<SeedingCustomerCategory, SeedingCustomerCategoryVM>().ForMember(d => d.Name, o => o.MapFrom(s => s.Value));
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
            // The view model name is plural, MasterFreightTermsVM; members still match by name.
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
            // Created and modified times reach this view as text in the form yyyy-MM-dd HH:mm:ss
            // under the invariant culture. If ModifiedDate is nullable, a null one resolves to the
            // nullable overload and stays null. DateFormatConverter holds no state, so a new one
            // per value formats the same as a shared one.
            CreateMap<MasterHSNCodesXML, ViewMasterHSNCodesXMLVM>()
                .ForMember(d => d.CreatedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.CreatedDate)))
                .ForMember(d => d.ModifiedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.ModifiedDate)));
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
            CreateMap<MasterWarrantyType, MasterWarrantyTypeVM>();
            CreateMap<CreateMasterWarrantyTypeVM, MasterWarrantyType>();
            CreateMap<EditMasterWarrantyTypeVM, MasterWarrantyType>();
            CreateMap<MasterSEWFOCSupply, MasterSEWFOCSupplyVM>();
            CreateMap<CreateMasterSEWFOCSupplyVM, MasterSEWFOCSupply>();
            CreateMap<EditMasterSEWFOCSupplyVM, MasterSEWFOCSupply>();
            // FOC reason has inbound maps only; there is no entity-to-VM map for it here.
            CreateMap<CreateMasterFOCReasonVM, MasterFOCReason>();
            CreateMap<EditMasterFOCReasonVM, MasterFOCReason>();
            CreateMap<MasterOAFailure, MasterOAFailureVM>();
            CreateMap<CreateMasterOAFailureVM, MasterOAFailure>();
            CreateMap<EditMasterOAFailureVM, MasterOAFailure>();
            CreateMap<MasterRejection, MasterRejectionVM>();
            CreateMap<CreateMasterRejectionVM, MasterRejection>();
            CreateMap<EditMasterRejectionVM, MasterRejection>();
            CreateMap<MasterUnitDamage, MasterUnitDamageVM>();
            CreateMap<CreateMasterUnitDamageVM, MasterUnitDamage>();
            CreateMap<EditMasterUnitDamageVM, MasterUnitDamage>();
            CreateMap<MasterCostOfDisassembly, MasterCostOfDisassemblyVM>();
            CreateMap<CreateMasterCostOfDisassemblyVM, MasterCostOfDisassembly>();
            CreateMap<EditMasterCostOfDisassemblyVM, MasterCostOfDisassembly>();
            CreateMap<MasterMaterialGroup, MasterMaterialGroupVM>();
            CreateMap<CreateMasterMaterialGroupVM, MasterMaterialGroup>();
            CreateMap<EditMasterMaterialGroupVM, MasterMaterialGroup>();
            CreateMap<MasterMaterialType, MasterMaterialTypeVM>();
            CreateMap<CreateMasterMaterialTypeVM, MasterMaterialType>();
            CreateMap<EditMasterMaterialTypeVM, MasterMaterialType>();
            CreateMap<MasterSparePartList, MasterSparePartListVM>();
            CreateMap<CreateMasterSparePartListVM, MasterSparePartList>();
            CreateMap<EditMasterSparePartListVM, MasterSparePartList>();
            CreateMap<MasterBoxType, MasterBoxTypeVM>();
            CreateMap<CreateMasterBoxTypeVM, MasterBoxType>();
            CreateMap<EditMasterBoxTypeVM, MasterBoxType>();
            CreateMap<MasterBackupType, MasterBackupTypeVM>();
            CreateMap<CreateMasterBackupTypeVM, MasterBackupType>();
            CreateMap<EditMasterBackupTypeVM, MasterBackupType>();
            CreateMap<MasterAttachmentType, MasterAttachmentTypeVM>();
            CreateMap<CreateMasterAttachmentTypeVM, MasterAttachmentType>();
            CreateMap<EditMasterAttachmentTypeVM, MasterAttachmentType>();
            // Sub-attachment types are created and edited here; the link to the parent type is set
            // from MasterAttachmentTypeId when the view model carries a member of that name.
            CreateMap<CreateMasterSubAttachmentTypeVM, MasterSubAttachmentType>();
            CreateMap<EditMasterSubAttachmentTypeVM, MasterSubAttachmentType>();
            CreateMap<MasterDocumentType, MasterDocumentTypeVM>();
            CreateMap<CreateMasterDocumentTypeVM, MasterDocumentType>();
            CreateMap<EditMasterDocumentTypeVM, MasterDocumentType>();
            CreateMap<MasterDocumentFinalApprover, MasterDocumentFinalApproverVM>();
            CreateMap<CreateMasterDocumentFinalApproverVM, MasterDocumentFinalApprover>();
            CreateMap<EditMasterDocumentFinalApproverVM, MasterDocumentFinalApprover>();
            CreateMap<MasterAmendmentType, MasterAmendmentTypeVM>();
            CreateMap<CreateMasterAmendmentTypeVM, MasterAmendmentType>();
            CreateMap<EditMasterAmendmentTypeVM, MasterAmendmentType>();
            CreateMap<CreateMasterAmendmentTypeDetailVM, MasterAmendmentTypeDetail>();
            CreateMap<EditMasterAmendmentTypeDetailVM, MasterAmendmentTypeDetail>();
            CreateMap<MasterComplaintType, MasterComplaintTypeVM>();
            CreateMap<CreateMasterComplaintTypeVM, MasterComplaintType>();
            CreateMap<EditMasterComplaintTypeVM, MasterComplaintType>();
            CreateMap<MasterComplaintCodeForCause, MasterComplaintCodeForCauseVM>();
            CreateMap<CreateMasterComplaintCodeForCauseVM, MasterComplaintCodeForCause>();
            CreateMap<EditMasterComplaintCodeForCauseVM, MasterComplaintCodeForCause>();
            CreateMap<MasterComplaintDocumentType, MasterComplaintDocumentTypeVM>();
            CreateMap<CreateMasterComplaintDocumentTypeVM, MasterComplaintDocumentType>();
            CreateMap<EditMasterComplaintDocumentTypeVM, MasterComplaintDocumentType>();
            CreateMap<MasterCodeofNature, MasterCodeofNatureVM>();
            CreateMap<CreateMasterCodeofNatureVM, MasterCodeofNature>();
            CreateMap<EditMasterCodeofNatureVM, MasterCodeofNature>();
            CreateMap<MasterNatureRootCause, MasterNatureRootCauseVM>();
            CreateMap<CreateMasterNatureRootCauseVM, MasterNatureRootCause>();
            CreateMap<EditMasterNatureRootCauseVM, MasterNatureRootCause>();
            // Same text form for created and modified times as the HSN code view, for material
            // groups and, on the next map, spare parts.
            CreateMap<MasterMaterialGroup, ViewMasterMaterialGroupVM>()
                .ForMember(d => d.CreatedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.CreatedDate)))
                .ForMember(d => d.ModifiedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.ModifiedDate)));
            CreateMap<MasterSparePartList, ViewMasterSparePartListVM>()
                .ForMember(d => d.CreatedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.CreatedDate)))
                .ForMember(d => d.ModifiedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.ModifiedDate)));
            CreateMap<MasterClosingRemark, MasterClosingRemarkVM>();
            CreateMap<CreateMasterClosingRemarkVM, MasterClosingRemark>();
            CreateMap<EditMasterClosingRemarkVM, MasterClosingRemark>();
            CreateMap<MasterLink, MasterLinkByIdVM>();
            CreateMap<CreateMasterLinkVM, MasterLink>();
            CreateMap<EditMasterLinkVM, MasterLink>();
            // Email templates have only this Edit map here, copying same-named members onto
            // ConfigureEmailTemplate.
            CreateMap<EditConfigureEmailTemplateVM, ConfigureEmailTemplate>();
            CreateMap<ConfigureLoginImage, ConfigureLoginImageByIdVM>();
            CreateMap<CreateConfigureLoginImageVM, ConfigureLoginImage>();
            CreateMap<EditConfigureLoginImageVM, ConfigureLoginImage>();
            // Tag content maps to two read shapes, a list view and a by-id view, each filled by
            // name.
            CreateMap<ConfigureTagContent, ConfigureTagContentVM>();
            CreateMap<ConfigureTagContent, ConfigureTagContentByIdVM>();
            CreateMap<CreateConfigureTagContentVM, ConfigureTagContent>();
            CreateMap<EditConfigureTagContentVM, ConfigureTagContent>();

            // Group 4: look-ups, users and application shell
            CreateMap<SeedingLinkCategory, SeedingLinkCategoryVM>();
            CreateMap<SeedingLinkType, SeedingLinkTypeVM>();
            CreateMap<SeedingMasterType, SeedingMasterTypeVM>();
            CreateMap<SeedingOEFType, SeedingOEFTypeVM>();
            CreateMap<SeedingPaymentTermType, SeedingPaymentTermTypeVM>();
            CreateMap<SeedingQuotationType, SeedingQuotationTypeVM>();
            CreateMap<SeedingTextRequiredOnInvoice, SeedingTextRequiredOnInvoiceVM>();
            CreateMap<SeedingCustomerType, SeedingCustomerTypeVM>();
            // Modules map to a list view and a by-id view; LockDataVM maps inbound to the LockData
            // entity.
            CreateMap<Modules, ModuleVM>();
            CreateMap<Modules, ModuleByIdVM>();
            CreateMap<LockDataVM, LockData>();

            // Common
            CreateMap<FlowConversionAttachmentVM, DriveFlowConversionAttachments>();
            CreateMap<FlowConversionAttachmentVM, AttachmentToFlowVM>();

            // Group 5: DIB price and technical data
            CreateMap<DIBPartMaster, ViewDIBPartMasterVM>();
            CreateMap<DIBPartMaster, DIBPartMasterVM>();
            CreateMap<CreateDIBPartMasterVM, DIBPartMaster>();
            CreateMap<EditDIBPartMasterVM, DIBPartMaster>();
            CreateMap<DIBLauffMaster, DIBLauffMasterVM>();
            CreateMap<DIBLauffMaster, DIBLauffMasterByIdVM>();
            // Only this of the DIBLauffMaster maps renames FrameSize, to the view's FramSize;
            // without the rename that member would stay unset.
            CreateMap<DIBLauffMaster, ViewDIBLauffMasterVM>().ForMember(d => d.FramSize, o => o.MapFrom(s => s.FrameSize));
            CreateMap<DIBLauffMaster, ViewDIBLauffDataVm>();
            // DriveAlignmentModel takes Id, LauffNo, PartNO, Type and FrameSize from the Lauff
            // row; the other columns are dropped.
            CreateMap<DIBLauffMaster, DriveAlignmentModel>();
            CreateMap<CreateDIBLauffMasterVM, DIBLauffMaster>();
            CreateMap<EditDIBLauffMasterVM, DIBLauffMaster>();
            CreateMap<DIBMO, ViewDIBMOVM>();
            CreateMap<DIBMO, DIBMOByIdVM>();
            CreateMap<DIBMO, BreakSizeVM>();
            CreateMap<CreateDIBMOVM, DIBMO>();
            CreateMap<EditDIBMOVM, DIBMO>();
            CreateMap<DIBR, DIBRVM>();
            CreateMap<DIBR, DIBRByIdVM>();
            CreateMap<DIBR, DIBRRPMVM>();
            // RPM data goes in two steps: DIBR maps to DIBRRPMVM, and that view model maps on to
            // RPMVM, each step by name.
            CreateMap<DIBRRPMVM, RPMVM>();
            CreateMap<CreateDIBRVM, DIBR>();
            CreateMap<EditDIBRVM, DIBR>();
            CreateMap<DIBOR, DIBORVM>();
            CreateMap<DIBOR, DIBORByIdVM>();
            // The same DIBOR row maps to two further shapes, MainGroup1VM and GearBoxVM, each
            // taking only the members it names.
            CreateMap<DIBOR, MainGroup1VM>();
            CreateMap<DIBOR, GearBoxVM>();
            CreateMap<CreateDIBORVM, DIBOR>();
            CreateMap<EditDIBORVM, DIBOR>();
            CreateMap<DIBMotorData, DIBMotorDataVM>();
            CreateMap<DIBMotorData, ViewDIBMotorDataByIdVM>();
            CreateMap<CreateDIBMotorDataVM, DIBMotorData>();
            CreateMap<EditDIBMotorDataVM, DIBMotorData>();
            CreateMap<DIBMotorPrice, DIBMotorPriceVM>();
            CreateMap<DIBMotorPrice, DIBMotorPriceByIdVM>();
            CreateMap<CreateDIBMotorPriceVM, DIBMotorPrice>();
            CreateMap<EditDIBMotorPriceVM, DIBMotorPrice>();
            CreateMap<DIBFlangePrice, DIBFlangePriceVM>();
            CreateMap<DIBFlangePrice, DIBFlangePriceByIdVM>();
            CreateMap<CreateDIBFlangePriceVM, DIBFlangePrice>();
            CreateMap<EditDIBFlangePriceVM, DIBFlangePrice>();
            CreateMap<DIBGBRRAndStage, DIBGBRRAndStageVM>();
            CreateMap<DIBGBRRAndStage, DIBGBRRAndStageByIdVM>();
            CreateMap<CreateDIBGBRRAndStageVM, DIBGBRRAndStage>();
            CreateMap<EditDIBGBRRAndStageVM, DIBGBRRAndStage>();
            CreateMap<DIBComboRPMAndRatio, DIBComboRPMAndRatioVM>();
            CreateMap<DIBComboRPMAndRatio, DIBComboRPMAndRatioByIdVM>();
            CreateMap<CreateDIBComboRPMAndRatioVM, DIBComboRPMAndRatio>();
            CreateMap<EditDIBComboRPMAndRatioVM, DIBComboRPMAndRatio>();
            CreateMap<MasterCurrency, MasterCurrencyVM>();
            CreateMap<CreateMasterCurrencyVM, MasterCurrency>();
            CreateMap<EditMasterCurrencyVM, MasterCurrency>();
            CreateMap<ConfigureDIBTag, ConfigureDIBTagByIdVM>();
            CreateMap<CreateConfigureDIBTagVM, ConfigureDIBTag>();
            CreateMap<EditConfigureDIBTagVM, ConfigureDIBTag>();

            // Group 6: quotations
            CreateMap<CreateQuotationHeaderVM, QuotationHeader>();
            CreateMap<EditQuotationHeaderVM, QuotationHeader>();
            // The by-id view renames the PP and SD approval statuses from their Seeding-prefixed
            // columns; the rest match by name.
            CreateMap<QuotationHeader, ViewQuotationHeaderByIdVM>()
                .ForMember(d => d.ApprovalStatusPP, o => o.MapFrom(s => s.SeedingApprovalStatusPP))
                .ForMember(d => d.ApprovalStatusSD, o => o.MapFrom(s => s.SeedingApprovalStatusSD));
            // The list view shows QuoteDate as date-only text, yyyy-MM-dd, so its time of day is
            // dropped and a null QuoteDate stays null.
            CreateMap<QuotationHeader, ViewQuotationHeaderVM>()
                .ForMember(d => d.QuoteDate, o => o.MapFrom(s => new DateFormatConverter().FormatDate(s.QuoteDate)));
            CreateMap<QuotationDetailVM, QuotationDetail>();
            CreateMap<QuotationAttachmentVM, QuotationAttachment>();
            CreateMap<QuotationAttachment, ViewAttachmentVM>();
            CreateMap<QuotationXMLTechDataVM, QuotationXMLTechData>();
            CreateMap<QuotationApprovedDiscountLogDetails, QuotationApprovedDiscountLogDetailsVM>();
            CreateMap<CreateCustomerContactInformation, MasterCustomerContactInformation>();
            CreateMap<MasterCustomerContactInformation, ViewCustomerContactInformation>();
            CreateMap<MasterCustomerContactInformation, CustomerContactInformationVM>();
            CreateMap<MasterSparePartList, MasterSparePartVM>();
            // A proforma invoice header is created from its view model and read back into the
            // by-id view, whose LogUpdateVM members fill by name.
            CreateMap<CreatePerformaInvoiceHeaderVM, PerformaInvoiceHeader>();
            CreateMap<PerformaInvoiceHeader, ViewPerformaInvoiceHeaderByIdVM>();

            // Group 7: drive flows
            CreateMap<DriveFlowHeaderVM, DriveFlowHeader>();
            // Unlike the Edit map after it, this Create map copies Details and MasterStatusId
            // straight from the view model. The Edit map ignores Details, so a stored flow keeps
            // its loaded detail rows. It copies MasterStatusId only while the destination's is
            // still 0. A new DriveFlowHeader at 0 takes the VM's status; a stored flow already at
            // 2 keeps 2.
            CreateMap<CreateDriveFlowHeaderVM, DriveFlowHeader>();
            // Modify maps onto the stored flow after setting its status and step; UpdateDriveFlowHeader maps a new one.
            CreateMap<EditDriveFlowHeaderVM, DriveFlowHeader>()
                .ForMember(d => d.Details, o => o.Ignore())
                .ForMember(d => d.MasterStatusId, o => o.Condition((s, d) => d.MasterStatusId == 0));
            CreateMap<DriveFlowHeader, DriveFlowHeaderVM>();
            CreateMap<DriveFlowHeader, ViewDriveFlowHeaderVM>();
            CreateMap<DriveFlowDetailVM, DriveFlowDetail>();
            CreateMap<DriveFlowDetail, DriveFlowDetailVM>();
            CreateMap<DriveFlowAttachmentVM, DriveFlowAttachment>();
            CreateMap<DriveFlowAttachment, DriveFlowAttachmentVM>();
            CreateMap<CreateDriveFlowReminderVM, DriveFlowReminder>();

            // Group 8: COPS orders
            CreateMap<CreateCopsHeaderVM, COPSHeader>();
            // OrderNumberList is ignored, so an edit leaves the header's order-number collection
            // as it was loaded.
            CreateMap<EditCopsHeaderVM, COPSHeader>().ForMember(d => d.OrderNumberList, o => o.Ignore());
            CreateMap<COPSAttachmentVM, COPSAttachment>();
            // COPS attachments show their Date as date-only text, yyyy-MM-dd.
            CreateMap<COPSAttachment, ViewAttachmentVM>().ForMember(d => d.Date, o => o.MapFrom(s => new DateFormatConverter().FormatDate(s.Date)));
            CreateMap<COPSHistory, CopsHistoryVM>();
            CreateMap<COPSOrderNumber, COPSOrderNumberVM>();
            // Priority and City take only the Name of their related rows. ModuleConversion takes
            // the module name of the conversion-history entry with the highest Id, so with entries
            // 3 and 8 it is the name of 8's module, and with no entry FirstOrDefault gives null.
            // QueryableExtensions.FiltersBy then filters queries of this view by document number,
            // status and created date.
            CreateMap<COPSHeader, ViewCopsHeaderVM>()
                .ForMember(d => d.Priority, o => o.MapFrom(s => s.Priority.Name))
                .ForMember(d => d.City, o => o.MapFrom(s => s.City.Name))
                .ForMember(d => d.ModuleConversion, o => o.MapFrom(s => s.COPSConversionHistory.OrderByDescending(h => h.Id).Select(h => h.Module.Name).FirstOrDefault()));
            CreateMap<CreateMailLogCOPSVM, MailLogCOPS>();

            // Group 9: complaints and disassembly
            CreateMap<CreateComplaintVM, Complaint>();
            CreateMap<EditComplaintVM, Complaint>();
            CreateMap<ComplaintAttachmentVM, ComplaintAttachment>();
            CreateMap<Complaint, ComplaintVM>();
            // A same-type map, so one ComplaintVM can be mapped member by member onto another.
            CreateMap<ComplaintVM, ComplaintVM>();
            CreateMap<ComplaintHistory, HistoryVM>();
            CreateMap<CreateDisassemblyHeaderVM, DisassemblyHeader>();
            CreateMap<EditDisassemblyHeaderVM, DisassemblyHeader>();
            CreateMap<DisassemblyDetailVM, DisassemblyDetail>();
            CreateMap<DisassemblyAttachmentVM, DisassemblyAttachment>();
            // Created and modified keep their time, in the form yyyy-MM-dd HH:mm:ss. OldSpqDate,
            // RemainingStockDate and SegragationDate become date-only text, yyyy-MM-dd, so any
            // time of day on them is dropped.
            CreateMap<DisassemblyHeader, ViewDisassemblyHeaderVM>()
                .ForMember(d => d.CreatedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.CreatedDate)))
                .ForMember(d => d.ModifiedDate, o => o.MapFrom(s => new DateFormatConverter().FormatDateTime(s.ModifiedDate)))
                .ForMember(d => d.OldSpqDate, o => o.MapFrom(s => new DateFormatConverter().FormatDate(s.OldSpqDate)))
                .ForMember(d => d.RemainingStockDate, o => o.MapFrom(s => new DateFormatConverter().FormatDate(s.RemainingStockDate)))
                .ForMember(d => d.SegragationDate, o => o.MapFrom(s => new DateFormatConverter().FormatDate(s.SegragationDate)));

            // Group 10: mail, notifications and reports
            CreateMap<MailRequestBody, EmailLogDetails>();
        }
    }
}
