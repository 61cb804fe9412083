/*
 * Adds to the PerformaInvoiceHeader base service an async Create that returns the by-id view;
 * userId may be omitted.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IPerformaInvoiceHeaderService : IBaseService<PerformaInvoiceHeader>
    {
        Task<ViewPerformaInvoiceHeaderByIdVM> Create(CreatePerformaInvoiceHeaderVM createPerformaInvoiceHeaderVM, int? userId = default);
    }
}
