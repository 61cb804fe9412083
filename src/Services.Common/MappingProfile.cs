using AutoMapper;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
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

            // Common

            // Group 5: DIB price and technical data
            CreateMap<DIBPartMaster, ViewDIBPartMasterVM>();
            CreateMap<DIBPartMaster, DIBPartMasterVM>();
            CreateMap<CreateDIBPartMasterVM, DIBPartMaster>();
            CreateMap<EditDIBPartMasterVM, DIBPartMaster>();
            CreateMap<DIBLauffMaster, DIBLauffMasterVM>();
            CreateMap<DIBLauffMaster, DIBLauffMasterByIdVM>();
            CreateMap<DIBLauffMaster, ViewDIBLauffMasterVM>().ForMember(d => d.FramSize, o => o.MapFrom(s => s.FrameSize));
            CreateMap<DIBLauffMaster, ViewDIBLauffDataVm>();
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
            CreateMap<DIBRRPMVM, RPMVM>();
            CreateMap<CreateDIBRVM, DIBR>();
            CreateMap<EditDIBRVM, DIBR>();
            CreateMap<DIBOR, DIBORVM>();
            CreateMap<DIBOR, DIBORByIdVM>();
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

            // Group 7: drive flows

            // Group 8: COPS orders

            // Group 9: complaints and disassembly

            // Group 10: mail, notifications and reports
        }
    }
}
