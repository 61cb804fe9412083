using AutoMapper;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace Services.Common
{
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<MasterRegion, MasterRegionVM>();
            CreateMap<CreateMasterRegionVM, MasterRegion>();
            CreateMap<EditMasterRegionVM, MasterRegion>();
        }
    }
}
