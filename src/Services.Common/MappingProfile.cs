using AutoMapper;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using PeldaTec.Entities.Models;
using DriveQuote.Services.Common;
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

            // Group 8: COPS orders
            CreateMap<CreateCopsHeaderVM, COPSHeader>();
            CreateMap<EditCopsHeaderVM, COPSHeader>().ForMember(d => d.OrderNumberList, o => o.Ignore());
            CreateMap<COPSAttachmentVM, COPSAttachment>();
            CreateMap<COPSAttachment, ViewAttachmentVM>().ForMember(d => d.Date, o => o.MapFrom(s => new DateFormatConverter().FormatDate(s.Date)));
            CreateMap<COPSHistory, CopsHistoryVM>();
            CreateMap<COPSOrderNumber, COPSOrderNumberVM>();
            CreateMap<COPSHeader, ViewCopsHeaderVM>()
                .ForMember(d => d.Priority, o => o.MapFrom(s => s.Priority.Name))
                .ForMember(d => d.City, o => o.MapFrom(s => s.City.Name))
                .ForMember(d => d.ModuleConversion, o => o.MapFrom(s => s.COPSConversionHistory.OrderByDescending(h => h.Id).Select(h => h.Module.Name).FirstOrDefault()));
            CreateMap<CreateMailLogCOPSVM, MailLogCOPS>();

            // Group 9: complaints and disassembly

            // Group 10: mail, notifications and reports
        }
    }
}
