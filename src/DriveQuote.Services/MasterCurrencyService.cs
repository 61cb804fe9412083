/*
 * Keeps master currency records and, when one is created or edited with both a multiplication
 * factor and a local exchange rate, reprices the stored DIB motor brake options and combo prices.
 * Create and Modify save the currency first, then call UpdateDIBMotorPrice and
 * UpdateDIBComboRPMAndRatio in that order, and each of these saves its own changes. Combo
 * repricing finds the motor row by frame size, gets a flange part number from FindPartNumber,
 * looks up the flange and gearbox prices, and combines them in CalculatePrice. GetDataById also
 * claims an edit lock through EditingBy, which CancelEditingById releases, and GetByEffectiveDate
 * reads the formatted list from GetAllData to choose the record now in effect.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Dynamic.Core;

namespace DriveQuote.Services {
    public class MasterCurrencyService : BaseService<MasterCurrency>, IMasterCurrencyService {
        private readonly IRepository<MasterCurrency> _masterCurrencyRepository;

        private readonly IRepository<DIBComboRPMAndRatio> _dIBComboRPMAndRatioRepository;
        private readonly IRepository<DIBMotorPrice> _dIBMotorPriceRepository;
        private readonly IRepository<DIBFlangePrice> _dIBFlangePriceRepository;
        private readonly IRepository<DIBGBRRAndStage> _dIBGBRRAndStageRepository;
        private readonly IRepository<User> _userRepository;
        public MasterCurrencyService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper) {
            _masterCurrencyRepository = unitOfWork.GetRepository<MasterCurrency>();
            _dIBComboRPMAndRatioRepository = unitOfWork.GetRepository<DIBComboRPMAndRatio>();
            _dIBMotorPriceRepository = unitOfWork.GetRepository<DIBMotorPrice>();
            _dIBFlangePriceRepository = unitOfWork.GetRepository<DIBFlangePrice>();
            _dIBGBRRAndStageRepository = unitOfWork.GetRepository<DIBGBRRAndStage>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// The creator and the local server time are stamped before the save. Repricing runs only
        /// when both factor and rate are non-null. The combo step reads NonBrake and ExtraPrice,
        /// not BrakeOptionPrice, so the motor step does not change the combo results.
        /// </summary>
        public async Task Create(CreateMasterCurrencyVM createMasterCurrencyVM, int? userid) {
            var masterCurrency = _mapper.Map<CreateMasterCurrencyVM, MasterCurrency>(createMasterCurrencyVM);
            masterCurrency.CreatedBy = userid;
            masterCurrency.CreatedDate = DateTime.Now;
            await _masterCurrencyRepository.AddAsync(masterCurrency);
            await _masterCurrencyRepository.SaveAsync();

            if (createMasterCurrencyVM.MultiplicationFactor != null) {
                if (createMasterCurrencyVM.LocalExchangeRate != null) {
                    await UpdateDIBMotorPrice(createMasterCurrencyVM.MultiplicationFactor, createMasterCurrencyVM.LocalExchangeRate);
                    await UpdateDIBComboRPMAndRatio(createMasterCurrencyVM.MultiplicationFactor, createMasterCurrencyVM.LocalExchangeRate);
                }
            }
        }

        /// <summary>
        /// Rows whose IsDelete is false or null are repriced. Each gets BrakeOption times factor
        /// divided by rate. For example, BrakeOption 1000, factor 1.2 and rate 80 give 15. A null
        /// BrakeOption gives a null price, and a rate of zero throws DivideByZeroException.
        /// </summary>
        public async Task UpdateDIBMotorPrice(decimal? MultiplicationFactor, decimal? LocalExchangeRate) {
            var DIBMotorPrices = _dIBMotorPriceRepository.FindAll(x => x.IsDelete != true).ToList();

            foreach (var dIBMotorPrice in DIBMotorPrices) {
                dIBMotorPrice.BrakeOptionPrice = ((dIBMotorPrice.BrakeOption * MultiplicationFactor) / LocalExchangeRate);
            }

            // All changed rows are marked as edited and then written in one save.
            _dIBMotorPriceRepository.EditRange(DIBMotorPrices);
            await _dIBMotorPriceRepository.SaveAsync();
        }

        /// <summary>
        /// Each non-deleted combo row has its Price recomputed from current motor, flange and
        /// gearbox data. A row with no matching motor keeps its old Price.
        /// </summary>
        public async Task UpdateDIBComboRPMAndRatio(decimal? MultiplicationFactor, decimal? LocalExchangeRate) {
            var dIBComboRPMAndRatios = _dIBComboRPMAndRatioRepository.FindAll(x => x.IsDelete != true).ToList();

            foreach (var obj in dIBComboRPMAndRatios) {
                // The motor lookup runs as one query per combo row, and only the first non-deleted
                // motor with that frame size is used.
                var dIBMotorPrice = _dIBMotorPriceRepository.FindAll(x => x.FrameSize == obj.Motor && x.IsDelete != true).FirstOrDefault();

                if (dIBMotorPrice != null) {
                    // The combo's flange size picks which part-number column of the motor row to
                    // use.
                    int? PartNumber = (FindPartNumber(dIBMotorPrice, obj.MotorFlange));
                    // The flange and gearbox lookups each take the first match. With no match the
                    // value is null, which makes CalculatePrice return null.
                    decimal? dIBFlangePrice = _dIBFlangePriceRepository.FindAll(x => x.B5FlangeRingTanNo == PartNumber).Select(x => x.NonBrakePrice).FirstOrDefault();
                    // The gearbox row is matched on the combined GBRR and Stages value of the
                    // combo.
                    decimal? dIBGBRRAndStageFinalPrice = _dIBGBRRAndStageRepository.FindAll(x => x.GBCombination == obj.GBRR + obj.Stages).Select(x => x.FinalPrice).FirstOrDefault();
                    decimal? dIBMotorPriceExtraPrice = dIBMotorPrice.ExtraPrice;

                    // The price is overwritten even when the result is null, so missing inputs
                    // clear any earlier price.
                    obj.Price = CalculatePrice(dIBFlangePrice, dIBMotorPrice.NonBrake, dIBMotorPriceExtraPrice, dIBGBRRAndStageFinalPrice, MultiplicationFactor, LocalExchangeRate);
                }
            }
            _dIBComboRPMAndRatioRepository.EditRange(dIBComboRPMAndRatios);
            await _dIBComboRPMAndRatioRepository.SaveAsync();
        }

        /// <summary>
        /// Maps one of ten flange sizes to the matching part-number column, so 160 returns
        /// MotorFlange160. Any other size, including null, returns null.
        /// </summary>
        public static int? FindPartNumber(DIBMotorPrice dIBMotorPrice, int? MotorFlange) {
            switch (MotorFlange) {
                case 105: return dIBMotorPrice.MotorFlange105;
                case 120: return dIBMotorPrice.MotorFlange120;
                case 160: return dIBMotorPrice.MotorFlange160;
                case 200: return dIBMotorPrice.MotorFlange200;
                case 250: return dIBMotorPrice.MotorFlange250;
                case 300: return dIBMotorPrice.MotorFlange300;
                case 350: return dIBMotorPrice.MotorFlange350;
                case 400: return dIBMotorPrice.MotorFlange400;
                case 450: return dIBMotorPrice.MotorFlange450;
                case 550: return dIBMotorPrice.MotorFlange550;
                default: return null;
            }
        }

        /// <summary>
        /// Flange, non-brake and extra prices are summed, multiplied by the factor and divided by
        /// the rate, and then the gearbox final price is added unscaled. For example, 200 + 500 +
        /// 100 = 800, times 1.5 is 1200, divided by 60 is 20, and with a gearbox price of 50 the
        /// result is 70. A null in any input returns null.
        /// </summary>
        public static decimal? CalculatePrice(decimal? dIBFlangePrice, decimal? NonBrake, decimal? dIBMotorPriceExtraPrice, decimal? dIBGBRRAndStageFinalPrice, decimal? MultiplicationFactor, decimal? LocalExchangeRate) {
            decimal? Price = null;

            if (dIBFlangePrice != null && NonBrake != null && dIBMotorPriceExtraPrice != null && MultiplicationFactor != null && LocalExchangeRate != null) {
                decimal? totalValue = ((((dIBFlangePrice + NonBrake) + dIBMotorPriceExtraPrice) * MultiplicationFactor) / LocalExchangeRate);

                if (dIBGBRRAndStageFinalPrice != null) {
                    Price = totalValue + dIBGBRRAndStageFinalPrice;
                }
            }
            return Price;
        }

        /// <summary>
        /// The view model is mapped to a new entity, so the original creator and creation date are
        /// copied from the stored record to keep them from being lost on edit.
        /// </summary>
        public async Task Modify(EditMasterCurrencyVM editMasterCurrencyVM, int? userid) {
            var currency = _mapper.Map<EditMasterCurrencyVM, MasterCurrency>(editMasterCurrencyVM);
            currency.ModifiedBy = userid;

            // No userid is passed here, so this lookup does not claim the edit lock.
            var oldCurrency = await GetDataById(editMasterCurrencyVM.Id);
            if (oldCurrency != null) {
                currency.CreatedBy = oldCurrency.CreatedBy;
                currency.CreatedDate = oldCurrency.CreatedDate;
            }

            await _masterCurrencyRepository.EditAsync(currency);
            await _masterCurrencyRepository.SaveAsync();

            if (editMasterCurrencyVM.MultiplicationFactor != null) {
                if (editMasterCurrencyVM.LocalExchangeRate != null) {
                    await UpdateDIBMotorPrice(editMasterCurrencyVM.MultiplicationFactor, editMasterCurrencyVM.LocalExchangeRate);
                    await UpdateDIBComboRPMAndRatio(editMasterCurrencyVM.MultiplicationFactor, editMasterCurrencyVM.LocalExchangeRate);
                }
            }
        }

        /// <summary>
        /// Only rows with IsDelete exactly false are returned, so rows with a null flag are left
        /// out, unlike in the DIB repricing. Newest ids come first, and dates become display
        /// strings through DateFormatConverter.
        /// </summary>
        public async Task<List<ViewMasterCurrencyVM>> GetAllData() {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();

            return _masterCurrencyRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterCurrencyVM {
                Id = x.Id,
                IsActive = x.IsActive,
                Dollar = x.Dollar,
                IsSurcharge = x.IsSurcharge,
                RevisedEuroPer = x.RevisedEuroPer,
                EuroPP = x.EuroPP,
                Euro = x.Euro,
                EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate(x.EffectiveFrom) : null,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                MultiplicationFactor = x.MultiplicationFactor,
                LocalExchangeRate = x.LocalExchangeRate
            }).OrderByDescending(x => x.Id).ToList();
        }

        /// <summary>
        /// When a userid is given and the record is unlocked, EditingBy is set to that user and
        /// saved at once. A lock already held by anyone is left as it is.
        /// </summary>
        public async Task<MasterCurrencyVM> GetDataById(int id, int? userid = null) {
            var result = _masterCurrencyRepository.GetById(id);

            if (userid != null && result != null) {
                if (result.EditingBy == null) {
                    result.EditingBy = userid;
                    _masterCurrencyRepository.Edit(result);
                    _masterCurrencyRepository.Save();
                }
            }

            var data = _mapper.Map<MasterCurrencyVM>(result);
            // The lock holder's first and last names are joined with a space. The value is null
            // when the record is unlocked or the user is not found.
            data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return data;
        }

        /// <summary>
        /// Only the user who holds the lock can clear it. A call by any other user changes nothing.
        /// </summary>
        public async Task CancelEditingById(int id, int userid) {
            var result = _masterCurrencyRepository.GetById(id);
            if (result.EditingBy == userid) {
                result.EditingBy = null;
                await _masterCurrencyRepository.EditAsync(result);
                await _masterCurrencyRepository.SaveAsync();
            }
        }

        public async Task<ViewByEffectiveFromCurrencyVM> GetByEffectiveDate() {
            var obj = new ViewByEffectiveFromCurrencyVM();

            // The formatted EffectiveFrom string is parsed back with Convert.ToDateTime. A null
            // string becomes DateTime.MinValue, so records without an effective date count as
            // already in effect. The match is then chosen by descending EffectiveFrom string.
            var currency = this.GetAllData().Result.Where(x => Convert.ToDateTime(x.EffectiveFrom) <= DateTime.Now).OrderByDescending(y => y.EffectiveFrom).FirstOrDefault();
            if (currency != null) {
                obj.SurchargePer = currency.RevisedEuroPer;
                obj.Euro = currency.Euro;
                obj.EuroPP = currency.EuroPP;
                obj.Dollar = currency.Dollar;
            }
            // When no record qualifies, the object returns with all four values null.
            return obj;
        }

        public async Task<PaginationResult<ViewMasterCurrencyVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId) {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            var queryable = _masterCurrencyRepository.Query().Where(w => w.IsDelete == false);
            // The total is counted over every non-deleted row before paging, so TotalItems is the
            // full count and not the page size.
            var totalCount = queryable.Count();

            // Pages are 1-based, and ordering comes before Skip so pages are stable. For example,
            // page 3 with size 10 skips 20 rows and returns rows 21 to 30.
            var result = queryable.OrderByDescending(x => x.Id)
                            .Skip((pageNumber - 1) * pageSize).Take(pageSize)
                            .Select(x => new ViewMasterCurrencyVM {
                                Id = x.Id,
                                IsActive = x.IsActive,
                                Dollar = x.Dollar,
                                IsSurcharge = x.IsSurcharge,
                                RevisedEuroPer = x.RevisedEuroPer,
                                EuroPP = x.EuroPP,
                                Euro = x.Euro,
                                EffectiveFrom = x.EffectiveFrom != null ? dateFormatConverter.FormatDate(x.EffectiveFrom) : null,
                                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                                MultiplicationFactor = x.MultiplicationFactor,
                                LocalExchangeRate = x.LocalExchangeRate
                            }).ToList();

            var paginationResult = new PaginationResult<ViewMasterCurrencyVM>() {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount,
            };
            // The query has already run synchronously, and the result is only wrapped in a
            // completed task.
            return await Task.FromResult(paginationResult);
        }
    }
}
