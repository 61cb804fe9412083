/*
 * Stores, edits and reads discount ranges, each a Min/Max for a seeding quotation type with an
 * effective-from date, and checks a proposed discount against the range now in effect. Create and
 * Modify map view models to entities with AutoMapper and save through the unit-of-work repository.
 * Modify reads the stored row through GetDataById to carry over its creation audit fields.
 * GetDataById with a user id also claims the row by setting EditingBy, and CancelEditingById
 * releases that claim only for the same user. The list methods leave out soft-deleted rows, and
 * GetByEffectiveDate builds on GetAllData.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterDiscountService : BaseService<MasterDiscount>, IMasterDiscountService
    {
        private readonly IRepository<MasterDiscount> _masterDiscountRepository;
        /// <summary>
        /// global:: starts the lookup at the root namespace, so this resolves to
        /// Entities.Models.User even from inside the DriveQuote namespace.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;

        public MasterDiscountService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            // Both repositories come from the unit of work that is also handed to the base class.
            _masterDiscountRepository = unitOfWork.GetRepository<MasterDiscount>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        /// <summary>
        /// To Create Master Discount
        /// </summary>
        /// <param name="createMasterDiscountVM"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async Task Create(CreateMasterDiscountVM createMasterDiscountVM, int? userid)
        {
            var discount = _mapper.Map<CreateMasterDiscountVM, MasterDiscount>(createMasterDiscountVM);
            // The audit fields are set after mapping, so any values for them in the input are
            // overwritten; DateTime.Now is local server time.
            discount.CreatedBy = userid;
            discount.CreatedDate = DateTime.Now;
            await _masterDiscountRepository.AddAsync(discount);
            await _masterDiscountRepository.SaveAsync();
        }
        /// <summary>
        /// To Modify
        /// </summary>
        /// <param name="editMasterDiscountVM"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async Task Modify(EditMasterDiscountVM editMasterDiscountVM, int? userid)
        {
            var discount = _mapper.Map<EditMasterDiscountVM, MasterDiscount>(editMasterDiscountVM);
            discount.ModifiedBy = userid;
            // No user id is passed, so this lookup does not claim the row. It only recovers
            // CreatedBy and CreatedDate so the update keeps them. If the row is missing, EditAsync
            // still runs with them unset.
            var myResult = await GetDataById(editMasterDiscountVM.Id);
            if (myResult != null)
            {
                discount.CreatedBy = myResult.CreatedBy;
                discount.CreatedDate = myResult.CreatedDate;
            }
            await _masterDiscountRepository.EditAsync(discount);
            await _masterDiscountRepository.SaveAsync();
        }
        /// <summary>
        /// To Get All Data
        /// </summary>
        /// <returns></returns>
        public Task<List<ViewMasterDiscountVM>> GetAllData()
        {
            // The converter is built once and captured by the projection below.
            var dateFormatConverter = new DateFormatConverter();
            // ToList runs the query synchronously, and the list is returned as an already
            // completed Task.
            var results = _masterDiscountRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterDiscountVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Max = x.Max,
                Min = x.Min,
                SeedingQuotationTypeValue = x.SeedingQuotationTypeValue,
                EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate(x.EffectiveFrom) : null,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).OrderByDescending(x => x.Id).ToList();
            return Task.FromResult(results);
        }
        /// <summary>
        /// to Get All Data By Pagination
        /// </summary>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<PaginationResult<ViewMasterDiscountVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // This is a separate count with the same filter, so TotalItems covers every page and
            // not just the page returned.
            var totalItems = _masterDiscountRepository.Query().Where(w => w.IsDelete == false).Count();
            // Ordering comes before Skip/Take so pages are stable. For example, pageNumber 3 with
            // pageSize 10 skips 20 rows and returns rows 21 to 30.
            var results = _masterDiscountRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterDiscountVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Max = x.Max,
                Min = x.Min,
                SeedingQuotationTypeValue = x.SeedingQuotationTypeValue,
                EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate(x.EffectiveFrom) : null,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            }).ToList();

            var paginationResult = new PaginationResult<ViewMasterDiscountVM>
            {
                Items = results,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };
            return await Task.FromResult(paginationResult);
        }
        /// <summary>
        /// To Get Data By Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async Task<MasterDiscountVM> GetDataById(int id, int? userid = null)
        {
            // GetById can return null, and then the claim and the name lookup below are skipped.
            var result = _masterDiscountRepository.GetById(id);
            // The row is claimed only when a caller id is given and nobody holds it. A claim by
            // another user stays, and a repeat call by the holder changes nothing. This uses the
            // synchronous Edit/Save.
            if (userid != null && result != null && result.EditingBy == null)
            {
                result.EditingBy = userid;
                _masterDiscountRepository.Edit(result);
                _masterDiscountRepository.Save();
            }
            var details = _mapper.Map<MasterDiscountVM>(result);
            if (details != null)
            {
                // The name is looked up from EditingBy as "FirstName LastName". A row with no
                // holder matches no user, so the name stays null.
                details.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }

            return await Task.FromResult(details);
        }
        /// <summary>
        /// To Cancel Editing By Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterDiscountRepository.GetById(id);
            // For a missing row the null-conditional gives null, which never equals userid, so
            // only the current holder can clear the claim.
            if (result?.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterDiscountRepository.EditAsync(result);
                await _masterDiscountRepository.SaveAsync();
            }
        }


        /// <summary>
        /// To Check Discount Valid Range
        /// </summary>
        /// <param name="discount"></param>
        /// <param name="seedingOrderTypeValue"></param>
        /// <returns></returns>
        public Task<DiscountValidRangeVM> CheckDiscountValidRange(decimal discount, string seedingOrderTypeValue)
        {
            var result = new DiscountValidRangeVM();
            // The first character of SeedingQuotationTypeValue is compared with the whole
            // argument, so only a one-character argument can match. Of the active, non-deleted
            // rows already in effect, the one with the latest EffectiveFrom wins. For example, a
            // row dated last month beats one from last year, and a row dated tomorrow is ignored.
            var seedingResult = _masterDiscountRepository.Query().Where(x => x.SeedingQuotationTypeValue.Substring(0, 1) == seedingOrderTypeValue && x.IsActive && !x.IsDelete && x.EffectiveFrom <= DateTime.Now).OrderByDescending(x => x.EffectiveFrom).FirstOrDefault();
            // With no matching rule, the result is returned as newly constructed, with no Min or
            // Max copied.
            if (seedingResult != null)
            {
                // Both bounds are inclusive: with Min 5 and Max 15, both 5 and 15 pass, and 15.01
                // fails.
                if (discount >= seedingResult.Min && discount <= seedingResult.Max)
                {
                    result.IsValidDiscount = true;
                }
                else
                {
                    result.IsValidDiscount = false;
                }
                result.Max = seedingResult.Max;
                result.Min = seedingResult.Min;
            }
            return Task.FromResult(result);
        }

        /// <summary>
        /// To Get By Effective Date
        /// </summary>
        /// <returns></returns>
        public async Task<ViewByEffectiveFromDiscountVM> GetByEffectiveDate()
        {
            var result = new ViewByEffectiveFromDiscountVM();
            // EffectiveFrom is the formatted string from GetAllData, parsed back with
            // Convert.ToDateTime using the current culture. A null string becomes
            // DateTime.MinValue, so that row counts as already effective.
            var data = (await GetAllData()).Where(x => Convert.ToDateTime(x.EffectiveFrom) <= DateTime.Now).OrderByDescending(y => y.EffectiveFrom);
            if (data != null)
            {
                // The first row is taken for each type whose stored value equals the enum name
                // exactly. A type with no such row leaves its Max and Min fields on the result
                // unset.
                var pp = data.Where(x => x.SeedingQuotationTypeValue == QuotationType.PP.ToString()).FirstOrDefault();
                var sd = data.Where(x => x.SeedingQuotationTypeValue == QuotationType.SD.ToString()).FirstOrDefault();
                var normal = data.Where(x => x.SeedingQuotationTypeValue == QuotationType.Normal.ToString()).FirstOrDefault();

                if (pp != null)
                {
                    result.PPMax = pp.Max;
                    result.PPMin = pp.Min;
                }

                if (sd != null)
                {
                    result.SDMax = sd.Max;
                    result.SDMin = sd.Min;
                }

                if (normal != null)
                {
                    result.NormalMax = normal.Max;
                    result.NormalMin = normal.Min;
                }

            }
            // The async method returns the object directly, wrapped in its Task.
            return result;
        }
    }
}
