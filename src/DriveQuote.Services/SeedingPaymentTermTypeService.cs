using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class SeedingPaymentTermTypeService : BaseService<SeedingPaymentTermType>, ISeedingPaymentTermTypeService
    {
        private readonly IRepository<SeedingPaymentTermType> _seedingPaymentTermTypeRepository;

        // Constructor that initializes the service with a unit of work and an AutoMapper instance
        public SeedingPaymentTermTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _seedingPaymentTermTypeRepository = unitOfWork.GetRepository<SeedingPaymentTermType>();
        }

        // Get all data for SeedingPaymentTermType
        public async Task<List<SeedingPaymentTermTypeVM>> GetAllData()
        {
            var response = new List<SeedingPaymentTermTypeVM>(); // Initialize a list to hold the response data

            // Find all SeedingPaymentTermType entities where IsDelete is false
            var result = _seedingPaymentTermTypeRepository.FindAll(x => !x.IsDelete);

            // Map the entities to the response list
            response = _mapper.Map<List<SeedingPaymentTermTypeVM>>(result);

            // Return the response data
            return await Task.FromResult(response.ToList());
        }
    }
}
