/*
 * Extends IBaseService<MasterCurrency> with the usual create, edit, list, paged and by-id
 * operations. It adds two methods that take a multiplication factor and a local exchange rate, and
 * a parameterless effective-date lookup.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterCurrencyService : IBaseService<MasterCurrency>
    {
        Task Create(CreateMasterCurrencyVM createMasterCurrencyVM, int? userid);
        /// <summary>
        /// The factor and the rate are both nullable decimals. The method returns a bare Task, so
        /// callers get no result value back.
        /// </summary>
        Task UpdateDIBMotorPrice(decimal? MultiplicationFactor, decimal? LocalExchangeRate);
        Task UpdateDIBComboRPMAndRatio(decimal? MultiplicationFactor, decimal? LocalExchangeRate);
        Task Modify(EditMasterCurrencyVM editMasterCurrencyVM, int? userid);
        Task<List<ViewMasterCurrencyVM>> GetAllData();
        Task<MasterCurrencyVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task<ViewByEffectiveFromCurrencyVM> GetByEffectiveDate();
        Task<PaginationResult<ViewMasterCurrencyVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
