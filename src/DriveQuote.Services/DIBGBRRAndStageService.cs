/*
 * Maintains gearbox-combination price rows and, after Modify or BulkModifyPercentage saves them,
 * recomputes the Price of every non-deleted DIBComboRPMAndRatio row from motor, flange, currency
 * and combination prices. All repositories come from the unit of work passed to the constructor.
 * Each write path saves the stage rows before the recomputation reads their FinalPrice back by
 * GBCombination, so that order matters. GetDataById and CancelEditingById form an edit lock: the
 * first caller with a user id claims EditingBy, and only that user can release it. Listings return
 * non-deleted rows, newest Id first when paged.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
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
    public class DIBGBRRAndStageService : BaseService<DIBGBRRAndStage>, IDIBGBRRAndStageService
    {
        private readonly IRepository<DIBGBRRAndStage> _dIBGBRRAndStageRepository;
        private readonly IRepository<DIBComboRPMAndRatio> _dIBComboRPMAndRatioRepository;
        private readonly IRepository<DIBMotorPrice> _dIBMotorPriceRepository;
        private readonly IRepository<DIBFlangePrice> _dIBFlangePriceRepository;
        private readonly IRepository<MasterCurrency> _masterCurrencyRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public DIBGBRRAndStageService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _dIBGBRRAndStageRepository = unitOfWork.GetRepository<DIBGBRRAndStage>();
            _dIBComboRPMAndRatioRepository = unitOfWork.GetRepository<DIBComboRPMAndRatio>();
            _dIBMotorPriceRepository = unitOfWork.GetRepository<DIBMotorPrice>();
            _dIBFlangePriceRepository = unitOfWork.GetRepository<DIBFlangePrice>();
            _masterCurrencyRepository = unitOfWork.GetRepository<MasterCurrency>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        public async Task<List<DIBGBRRAndStageVM>> GetAllData()
        {
            var response = new List<DIBGBRRAndStageVM>();
            var output = _dIBGBRRAndStageRepository.FindAll(x => !x.IsDelete).ToList();
            response = _mapper.Map<List<DIBGBRRAndStageVM>>(output);
            // Nothing above awaits I/O; the list is built synchronously and only wrapped in a
            // completed task.
            return await Task.FromResult(response);
        }
        public async Task Create(CreateDIBGBRRAndStageVM dIBGBRRAndStageVM, int? userid)
        {
            var mapEntity = _mapper.Map<DIBGBRRAndStage>(dIBGBRRAndStageVM);
            mapEntity.CreatedBy = userid;
            mapEntity.CreatedDate = DateTime.Now;
            await _dIBGBRRAndStageRepository.AddAsync(mapEntity);
            await _dIBGBRRAndStageRepository.SaveAsync();
        }
        public async Task Modify(EditDIBGBRRAndStageVM dIBGBRRAndStageVM, int? userid)
        {
            // The entity is built from the view model rather than loaded, so creation fields are
            // copied from the stored row to keep them from being overwritten; if no row is found
            // they stay as mapped.
            var modifyEntity = _mapper.Map<DIBGBRRAndStage>(dIBGBRRAndStageVM);
            modifyEntity.ModifiedBy = userid;
            var exist = await GetById(dIBGBRRAndStageVM.Id);
            if (exist != null)
            {
                modifyEntity.CreatedBy = exist.CreatedBy;
                modifyEntity.CreatedDate = exist.CreatedDate;
            }
            await _dIBGBRRAndStageRepository.EditAsync(modifyEntity);
            await _dIBGBRRAndStageRepository.SaveAsync();
            // Runs after SaveAsync because the recomputation queries the repository for the new
            // FinalPrice.
            await UpdateDIBComboRPMAndRatio();
        }

        public async Task BulkModifyPercentage(BulkDIBGBRRAndStagePercentageVM bulkDIBGBRRAndStagePercentageVM, int? userid)
        {
            var result = _dIBGBRRAndStageRepository.FindAll(x => !x.IsDelete).ToList();
            foreach (var item in result)
            {
                item.PercentageIncrease = bulkDIBGBRRAndStagePercentageVM.PercentageIncrease;
                // The increase is applied to the base Price, not the previous FinalPrice, so
                // repeated bulk runs do not compound; e.g. Price 200 at 10 gives 20 + 200 = 220.
                item.FinalPrice = ((item.Price * bulkDIBGBRRAndStagePercentageVM.PercentageIncrease) / 100) + item.Price;
                item.ModifiedBy = userid;
            }
            _dIBGBRRAndStageRepository.EditRange(result);
            await _dIBGBRRAndStageRepository.SaveAsync();
            // Every combo price depends on these final prices, so all combos are recomputed.
            await UpdateDIBComboRPMAndRatio();
        }
        public async Task UpdateDIBComboRPMAndRatio()
        {
            var dIBComboRPMAndRatios = _dIBComboRPMAndRatioRepository.FindAll(x => !x.IsDelete).ToList();
            foreach (var obj in dIBComboRPMAndRatios)
            {
                // Combos with no matching non-deleted motor row keep their old Price but are still
                // written back by EditRange below.
                var dIBMotorPrice = _dIBMotorPriceRepository.FindAll(x => x.FrameSize == obj.Motor && !x.IsDelete).FirstOrDefault();
                if (dIBMotorPrice != null)
                {
                    var PartNumber = FindPartNumber(dIBMotorPrice, obj.MotorFlange);
                    // The flange lookup has no IsDelete filter; when no row matches, the default
                    // value is passed on.
                    var dIBFlangePrice = _dIBFlangePriceRepository.FindAll(x => x.B5FlangeRingTanNo == PartNumber).Select(x => x.NonBrakePrice).FirstOrDefault();
                    // GBCombination is compared as a string, so GBRR and Stages are joined into
                    // one key; e.g. "12" and "3" give "123". This lookup has no IsDelete filter
                    // either.
                    var dIBGBRRAndStageFinalPrice = _dIBGBRRAndStageRepository.FindAll(x => x.GBCombination == obj.GBRR + obj.Stages).Select(x => x.FinalPrice).FirstOrDefault();
                    // Picks the newest currency row whose EffectiveFrom date is today or earlier;
                    // it is queried again for each combo.
                    var masterCurrency = _masterCurrencyRepository.FindAll(x => x.EffectiveFrom.Date <= DateTime.Now.Date).OrderByDescending(y => y.EffectiveFrom).FirstOrDefault();
                    obj.Price = CalculatePrice(dIBFlangePrice, dIBMotorPrice.NonBrake, dIBMotorPrice.ExtraPrice, dIBGBRRAndStageFinalPrice, masterCurrency.MultiplicationFactor, masterCurrency.LocalExchangeRate);
                }
            }
            _dIBComboRPMAndRatioRepository.EditRange(dIBComboRPMAndRatios);
            await _dIBComboRPMAndRatioRepository.SaveAsync();
        }

        /// <summary>
        /// Maps a flange size to the matching part-number column of the motor row; any other size,
        /// including null, yields null.
        /// </summary>
        public static int? FindPartNumber(DIBMotorPrice dIBMotorPrice, int? MotorFlange)
        {
            if (MotorFlange == 105)
            {
                return dIBMotorPrice.MotorFlange105;
            }
            else if (MotorFlange == 120)
            {
                return dIBMotorPrice.MotorFlange120;
            }
            else if (MotorFlange == 160)
            {
                return dIBMotorPrice.MotorFlange160;
            }
            else if (MotorFlange == 200)
            {
                return dIBMotorPrice.MotorFlange200;
            }
            else if (MotorFlange == 250)
            {
                return dIBMotorPrice.MotorFlange250;
            }
            else if (MotorFlange == 300)
            {
                return dIBMotorPrice.MotorFlange300;
            }
            else if (MotorFlange == 350)
            {
                return dIBMotorPrice.MotorFlange350;
            }
            else if (MotorFlange == 400)
            {
                return dIBMotorPrice.MotorFlange400;
            }
            else if (MotorFlange == 450)
            {
                return dIBMotorPrice.MotorFlange450;
            }
            else if (MotorFlange == 550)
            {
                return dIBMotorPrice.MotorFlange550;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Motor-side costs are summed, scaled and converted, then the stage final price is added.
        /// </summary>
        public static decimal? CalculatePrice(decimal? dIBFlangePrice, decimal? NonBrake, decimal? dIBMotorPriceExtraPrice, decimal? dIBGBRRAndStageFinalPrice, decimal? MultiplicationFactor, decimal? LocalExchangeRate)
        {
            // The stage final price is not checked here; if it is null, the lifted addition below
            // makes the whole result null.
            if (dIBFlangePrice != null && NonBrake != null && dIBMotorPriceExtraPrice != null && MultiplicationFactor != null && LocalExchangeRate != null)
            {
                // Worked example: (100 + 300 + 0) × 1.5 = 600, / 2 = 300, plus a stage price of 50
                // gives 350. A zero LocalExchangeRate throws DivideByZeroException.
                var result1 = ((dIBFlangePrice + NonBrake + dIBMotorPriceExtraPrice) * MultiplicationFactor) / LocalExchangeRate;
                return (result1 + dIBGBRRAndStageFinalPrice);
            }
            else
            {
                return null;
            }
        }
        public async Task<DIBGBRRAndStageByIdVM> GetDataById(int id, int? userid = null)
        {
            var result = _dIBGBRRAndStageRepository.GetById(id);
            // Reading with a user id claims the edit lock if it is free; a lock held by someone
            // else is left as is.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _dIBGBRRAndStageRepository.Edit(result);
                    // Saved at once so other readers see the claim.
                    _dIBGBRRAndStageRepository.Save();
                }
            }
            var dIBGBRRAndStageByIdVM = _mapper.Map<DIBGBRRAndStageByIdVM>(result);
            // Gives the lock holder's name so the caller can show who is editing; it is null when
            // no one holds the lock or no user matches.
            dIBGBRRAndStageByIdVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return dIBGBRRAndStageByIdVM;
        }
        public async Task CancelEditingById(int id, int userId)
        {
            var result = _dIBGBRRAndStageRepository.GetById(id);
            // Only the holder releases the lock; any other user's call does nothing.
            if (result.EditingBy == userId)
            {
                result.EditingBy = null;
                await _dIBGBRRAndStageRepository.EditAsync(result);
                await _dIBGBRRAndStageRepository.SaveAsync();
            }
        }
        public async Task<PaginationResult<DIBGBRRAndStageVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var dIBGBRRAndStageVM = new List<DIBGBRRAndStageVM>();
            var responseEntity = _dIBGBRRAndStageRepository.FindAll(x => !x.IsDelete);
            // The whole non-deleted set is mapped and paged in memory, so TotalItems counts every
            // such row.
            var response = _mapper.Map<List<DIBGBRRAndStageVM>>(responseEntity);
            var totalItems = response.Count();
            // pageNumber is 1-based: page 3 with size 10 skips 20 items.
            dIBGBRRAndStageVM = response.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

            var result = new PaginationResult<DIBGBRRAndStageVM>()
            {
                Items = dIBGBRRAndStageVM,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };
            return result;
        }

        public async Task<PaginationResult<DIBGBRRAndStageVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBGBRRAndStageByFilterVM dIBGBRRAndStageByFilterVM)
        {
            // A null or empty filter adds no condition; otherwise it matches a case-insensitive
            // substring of the trimmed input.
            var fetchEntity = _dIBGBRRAndStageRepository.Query()
                .WhereIf(!string.IsNullOrEmpty(dIBGBRRAndStageByFilterVM.GBCombination), e => e.GBCombination.ToLower().Contains(dIBGBRRAndStageByFilterVM.GBCombination.Trim().ToLower()))
                .Where(x => x.IsDelete == false);

            // Counted before paging so TotalItems covers all matches; here, unlike the unfiltered
            // listing, paging is applied to the query before ToList.
            var totalitems = fetchEntity.Count();
            var response = fetchEntity.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize);
            var dIBGBRRAndStageVM = _mapper.Map<List<DIBGBRRAndStageVM>>(response.ToList());
            var result = new PaginationResult<DIBGBRRAndStageVM>()
            {
                Items = dIBGBRRAndStageVM,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalitems
            };
            return result;
        }
    }
}
