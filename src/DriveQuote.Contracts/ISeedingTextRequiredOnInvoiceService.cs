/*
 * Adds to the SeedingTextRequiredOnInvoice base service an async GetAllData that returns
 * SeedingTextRequiredOnInvoiceVM items.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface ISeedingTextRequiredOnInvoiceService : IBaseService<SeedingTextRequiredOnInvoice>
    {
        Task<List<SeedingTextRequiredOnInvoiceVM>> GetAllData();
    }
}
