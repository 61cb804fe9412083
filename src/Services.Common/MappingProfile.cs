using AutoMapper;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using PeldaTec.Entities.ViewModel;
using Entities.ViewModel;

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
            CreateMap<DriveFlowHeaderVM, DriveFlowHeader>();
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

            // Group 9: complaints and disassembly

            // Group 10: mail, notifications and reports
        }
    }
}
