using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class SeedingMasterTypeService : BaseService<SeedingMasterType>, ISeedingMasterTypeService
    {
        private readonly IRepository<SeedingMasterType> _seedingMasterTypeRepository;

        // Constructor that initializes the service with a unit of work and an AutoMapper instance
        public SeedingMasterTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _seedingMasterTypeRepository = unitOfWork.GetRepository<SeedingMasterType>();
        }

        // Get all data for SeedingMasterType
        public async Task<List<SeedingMasterTypeVM>> GetAllData()
        {
            var response = new List<SeedingMasterTypeVM>(); // Initialize a list to hold the response data

            // Find all SeedingMasterType entities where IsDelete is false
            var result = _seedingMasterTypeRepository.FindAll(x => !x.IsDelete);

            // Map the entities to the response list
            response = _mapper.Map<List<SeedingMasterTypeVM>>(result);

            // Return the response data
            return await Task.FromResult(response.ToList());
        }
    }
}
