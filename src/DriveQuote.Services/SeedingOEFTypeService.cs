using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class SeedingOEFTypeService : BaseService<SeedingOEFType>, ISeedingOEFTypeService
    {
        private readonly IRepository<SeedingOEFType> _seedingOEFTypeRepository;

        // Constructor that initializes the service with a unit of work and an AutoMapper instance
        public SeedingOEFTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _seedingOEFTypeRepository = unitOfWork.GetRepository<SeedingOEFType>();
        }

        // Get all data for SeedingOEFType
        public async Task<List<SeedingOEFTypeVM>> GetAllData()
        {
            var response = new List<SeedingOEFTypeVM>(); // Initialize a list to hold the response data

            // Find all SeedingOEFType entities where IsDelete is false
            var result = _seedingOEFTypeRepository.FindAll(x => !x.IsDelete);

            // Map the entities to the response list
            response = _mapper.Map<List<SeedingOEFTypeVM>>(result);

            // Return the response data
            return await Task.FromResult(response.ToList());
        }
    }
}
