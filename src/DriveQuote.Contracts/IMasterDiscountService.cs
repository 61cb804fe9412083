/*
 * Extends IBaseService<MasterDiscount> with the usual create, edit, list, paged and by-id
 * operations. It adds a range check on a discount value and a parameterless effective-date lookup.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterDiscountService : IBaseService<MasterDiscount>
    {
        Task Create(CreateMasterDiscountVM createMasterDiscountVM, int? userid);
        Task Modify(EditMasterDiscountVM editMasterDiscountVM, int? userid);
        Task<List<ViewMasterDiscountVM>> GetAllData();
        Task<PaginationResult<ViewMasterDiscountVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterDiscountVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Takes the discount as a decimal plus a string seeding order type value. It returns its
        /// verdict as a DiscountValidRangeVM rather than a bool.
        /// </summary>
        Task<DiscountValidRangeVM> CheckDiscountValidRange(decimal discount, string seedingOrderTypeValue);
        Task<ViewByEffectiveFromDiscountVM> GetByEffectiveDate();
    }
}
