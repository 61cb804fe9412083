/*
 * Creates invoice header records. Create maps the incoming view model to an entity and stamps the
 * creating user and the current local time. It then adds and saves the entity through a repository
 * obtained from the unit of work, and maps the saved entity back to a view model for the caller.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;
using Microsoft.IdentityModel.Tokens;
using Services.Common;
using System;
using System.Threading.Tasks;
using static DriveQuote.Entities.Common.Common;

namespace DriveQuote.Services
{
    /// <summary>Perform operations related to Performa Invoice Header Service</summary>
    public class PerformaInvoiceHeaderService : BaseService<PerformaInvoiceHeader>, IPerformaInvoiceHeaderService
    {
        private readonly IRepository<PerformaInvoiceHeader> _performaInvoiceHeaderRepository;

        /// <summary>Initializes a new instance of the <see cref="PerformaInvoiceHeaderService"/> class</summary>
        /// <param name="unitOfWork">The unit of work.</param>
        /// <param name="mapper">The mapper.</param>
        public PerformaInvoiceHeaderService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _performaInvoiceHeaderRepository = unitOfWork.GetRepository<PerformaInvoiceHeader>();
        }

        public async Task<ViewPerformaInvoiceHeaderByIdVM> Create(CreatePerformaInvoiceHeaderVM createPerformaInvoiceHeaderVM, int? userId = default)
        {
            PerformaInvoiceHeader performaInvoiceHeader = _mapper.Map<CreatePerformaInvoiceHeaderVM, PerformaInvoiceHeader>(createPerformaInvoiceHeaderVM);
            // userId defaults to null, so CreatedBy stays null when no user is passed.
            performaInvoiceHeader.CreatedBy = userId;
            // DateTime.Now records the server's local time, not UTC.
            performaInvoiceHeader.CreatedDate = DateTime.Now;
            await _performaInvoiceHeaderRepository.AddAsync(performaInvoiceHeader);
            // AddAsync only stages the entity, and SaveAsync persists it. The return mapping comes
            // after the save, so the view model reflects the entity as it stands once saved.
            await _performaInvoiceHeaderRepository.SaveAsync();
            return _mapper.Map<PerformaInvoiceHeader, ViewPerformaInvoiceHeaderByIdVM>(performaInvoiceHeader);
        }
    }
}
