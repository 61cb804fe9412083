using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class SeedingLinkTypeService : BaseService<SeedingLinkType>, ISeedingLinkTypeService
    {
        private readonly IRepository<SeedingLinkType> _seedingLinkTypeRepository;

        // Constructor that initializes the service with a unit of work and an AutoMapper instance
        public SeedingLinkTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _seedingLinkTypeRepository = unitOfWork.GetRepository<SeedingLinkType>();
        }

        // Get all data for SeedingLinkType
        public async Task<List<SeedingLinkTypeVM>> GetAllData()
        {
            var response = new List<SeedingLinkTypeVM>(); // Initialize a list to hold the response data

            // Find all SeedingLinkType entities where IsDelete is false
            var result = _seedingLinkTypeRepository.FindAll(x => !x.IsDelete);

            // Map the entities to the response list
            response = _mapper.Map<List<SeedingLinkTypeVM>>(result);

            // Return the response data
            return await Task.FromResult(response.ToList());
        }
    }
}
