/*
 * Returns the seeding customer types not flagged as deleted, mapped to view models with
 * AutoMapper. The constructor takes the repository from the unit of work it also hands to the base
 * class, and the single query method reads through it.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Contract.Common;

namespace DriveQuote.Services
{
    public class SeedingCustomerTypeService : BaseService<SeedingCustomerType>, ISeedingCustomerTypeService
    {
        private readonly IRepository<SeedingCustomerType> _seedingCustomerTypeRepository;

        public SeedingCustomerTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _seedingCustomerTypeRepository = unitOfWork.GetRepository<SeedingCustomerType>();
        }
        public async Task<List<SeedingCustomerTypeVM>> GetAllData()
        {
            // Rows with IsDelete set are filtered out here, so they never reach the result.
            var response = _seedingCustomerTypeRepository.FindAll(x => !x.IsDelete);
            // The query and mapping run synchronously, and Task.FromResult only wraps the finished
            // list to fit the async signature.
            return await Task.FromResult(_mapper.Map<List<SeedingCustomerTypeVM>>(response).ToList());
        }
    }
}
