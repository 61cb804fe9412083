/*
 * Lists the invoice text options that are not soft-deleted, as view models. The constructor takes
 * the repository from the unit of work, and GetAllData filters on IsDelete and maps the matching
 * rows with AutoMapper into a list.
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
    public class SeedingTextRequiredOnInvoiceService : BaseService<SeedingTextRequiredOnInvoice>, ISeedingTextRequiredOnInvoiceService
    {
        private readonly IRepository<SeedingTextRequiredOnInvoice> _seedingTextRequiredOnInvoiceRepository;
        public SeedingTextRequiredOnInvoiceService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _seedingTextRequiredOnInvoiceRepository = unitOfWork.GetRepository<SeedingTextRequiredOnInvoice>();
        }
        public async Task<List<SeedingTextRequiredOnInvoiceVM>> GetAllData()
        {
            // Rows with IsDelete set are left out by this filter, so callers of GetAllData never
            // receive deleted entries.
            var SeedingTextRequiredOnInvoicedata = _seedingTextRequiredOnInvoiceRepository.FindAll(x => !x.IsDelete);
            return await Task.FromResult(_mapper.Map<List<SeedingTextRequiredOnInvoiceVM>>(SeedingTextRequiredOnInvoicedata).ToList());
        }
    }
}
