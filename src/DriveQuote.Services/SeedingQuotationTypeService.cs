/*
 * Returns every seeding quotation type that is not soft-deleted, as view models. The constructor
 * takes the typed repository from the unit of work, and GetAllData filters on IsDelete and maps
 * the remaining rows with AutoMapper.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class SeedingQuotationTypeService : BaseService<SeedingQuotationType>, ISeedingQuotationTypeService
    {
        private readonly IRepository<SeedingQuotationType> _seedingQuotationTypeRepository;
        public SeedingQuotationTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            // The repository is fetched once here, so each GetAllData call reads through the unit
            // of work given to the constructor.
            _seedingQuotationTypeRepository = unitOfWork.GetRepository<SeedingQuotationType>();
        }
        public async Task<List<SeedingQuotationTypeVM>> GetAllData()
        {
            var seedingQuotationTypeList = _seedingQuotationTypeRepository.FindAll(x => !x.IsDelete);
            // FindAll and the mapping run synchronously on the calling thread; Task.FromResult
            // only wraps the finished list, so awaiting it adds no asynchronous I/O.
            return await Task.FromResult(_mapper.Map<List<SeedingQuotationTypeVM>>(seedingQuotationTypeList).ToList());
        }
    }
}
