using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class SeedingLinkCategoryService : BaseService<SeedingLinkCategory>, ISeedingLinkCategoryService
    {
        private readonly IRepository<SeedingLinkCategory> _seedingLinkCategoryRepository;

        // Constructor that initializes the service with a unit of work and an AutoMapper instance
        public SeedingLinkCategoryService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            // Get the repository for the SeedingLinkCategory entity from the unit of work
            _seedingLinkCategoryRepository = unitOfWork.GetRepository<SeedingLinkCategory>();
        }

        // Get all data for SeedingLinkCategory
        public async Task<List<SeedingLinkCategoryVM>> GetAllData()
        {
            var response = new List<SeedingLinkCategoryVM>(); // Initialize a list to hold the response data

            // Find all SeedingLinkCategory entities where IsDelete is false
            var result = _seedingLinkCategoryRepository.FindAll(x => !x.IsDelete);

            // Map the entities to the response list
            response = _mapper.Map<List<SeedingLinkCategoryVM>>(result);

            // Return the response data
            return await Task.FromResult(response.ToList());
        }
    }
}
