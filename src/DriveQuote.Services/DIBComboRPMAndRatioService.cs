/*
 * Stores and retrieves DIBComboRPMAndRatio records, pricing each one on create and edit and
 * tracking which user is editing it. Create and Modify price a record the same way. They find the
 * motor by frame size and turn the chosen flange size into a part number. With that they fetch the
 * flange's non-brake price, the currency row in effect today and the gearbox combination's final
 * price, then combine these in CalculatePrice. GetDataById can claim a record for a user through
 * EditingBy, and CancelEditingById releases the claim only for that same user.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Entities.Models;

using Services.Common;

namespace DriveQuote.Services
{
    /// <summary>
    /// Uses the _mapper inherited from BaseService to convert between entities and view models.
    /// </summary>
    public class DIBComboRPMAndRatioService : BaseService<DIBComboRPMAndRatio>, IDIBComboRPMAndRatioService
    {
        private readonly IRepository<DIBComboRPMAndRatio> _dIBComboRPMAndRatioRepository;
        private readonly IRepository<DIBMotorPrice> _dIBMotorPriceRepository;
        private readonly IRepository<DIBFlangePrice> _dIBFlangePriceRepository;
        private readonly IRepository<MasterCurrency> _masterCurrencyRepository;
        private readonly IRepository<DIBGBRRAndStage> _dIBGBRRAndStageRepository;
        private readonly IRepository<User> _userRepository;
        /// <summary>
        /// Every repository comes from the same unit of work that is also passed to the base
        /// service.
        /// </summary>
        public DIBComboRPMAndRatioService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _dIBComboRPMAndRatioRepository = unitOfWork.GetRepository<DIBComboRPMAndRatio>();
            _dIBMotorPriceRepository = unitOfWork.GetRepository<DIBMotorPrice>();
            _dIBFlangePriceRepository = unitOfWork.GetRepository<DIBFlangePrice>();
            _masterCurrencyRepository = unitOfWork.GetRepository<MasterCurrency>();
            _dIBGBRRAndStageRepository = unitOfWork.GetRepository<DIBGBRRAndStage>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        public async Task<List<DIBComboRPMAndRatioVM>> GetAllData()
        {
            var result = new List<DIBComboRPMAndRatioVM>();
            var query = _dIBComboRPMAndRatioRepository.FindAll(x => !x.IsDelete);
            // Task.FromResult wraps a synchronous mapping, so the query runs on the calling
            // thread.
            result = await Task.FromResult(_mapper.Map<List<DIBComboRPMAndRatioVM>>(query).ToList());
            return result;
        }
        public async Task Create(CreateDIBComboRPMAndRatioVM dIBComboRPMAndRatioVM, int? userid)
        {
            // Takes the first non-deleted motor whose FrameSize equals the view model's Motor
            // value. If none matches, Price is left as supplied and the record is saved unpriced.
            var motor = _dIBMotorPriceRepository.FindAll(x => x.FrameSize == dIBComboRPMAndRatioVM.Motor && !x.IsDelete).FirstOrDefault();
            if(motor != null)
            {
                var fpn = FindPartNumber(motor, dIBComboRPMAndRatioVM.MotorFlange);
                // The flange price is looked up by the part number from FindPartNumber. An
                // unmatched flange gives the default of NonBrakePrice, and a null there makes
                // CalculatePrice return null.
                var flangePrice = _dIBFlangePriceRepository.FindAll(x => x.B5FlangeRingTanNo == fpn).Select(x => x.NonBrakePrice).FirstOrDefault();
                // Picks the newest currency row whose EffectiveFrom date is today or earlier, so
                // future-dated rates are ignored. If there is no such row, the price stays null.
                var masterCurrency = _masterCurrencyRepository.FindAll(x => x.EffectiveFrom.Date <= DateTime.Now.Date).OrderByDescending(y => y.EffectiveFrom).FirstOrDefault();
                // The gearbox lookup key is formed as GBRR + Stages, and the first matching
                // FinalPrice is used.
                var gBRStage = _dIBGBRRAndStageRepository.FindAll(x => x.GBCombination == dIBComboRPMAndRatioVM.GBRR + dIBComboRPMAndRatioVM.Stages).Select(x => x.FinalPrice).FirstOrDefault();
                dIBComboRPMAndRatioVM.Price = DIBComboRPMAndRatioService.CalculatePrice(flangePrice, motor.NonBrake, motor.ExtraPrice, masterCurrency, gBRStage);
            }
            var data = _mapper.Map<DIBComboRPMAndRatio>(dIBComboRPMAndRatioVM);
            data.CreatedBy = userid;
            data.CreatedDate = DateTime.Now;
            await _dIBComboRPMAndRatioRepository.AddAsync(data);
            await _dIBComboRPMAndRatioRepository.SaveAsync();
        }

        /// <summary>
        /// Maps a flange size to the motor's matching part-number column. Only 105, 120, 160, 200,
        /// 250, 300, 350, 400, 450 and 550 match. For example, 160 returns MotorFlange160, while
        /// null or any other size returns null.
        /// </summary>
        public static int? FindPartNumber(DIBMotorPrice dIBMotorPrice, int? MotorFlange)
        {
            if (MotorFlange == 105)
            {
                return dIBMotorPrice.MotorFlange105;
            }
            if (MotorFlange == 120)
            {
                return dIBMotorPrice.MotorFlange120;
            }
            if (MotorFlange == 160)
            {
                return dIBMotorPrice.MotorFlange160;
            }
            if (MotorFlange == 200)
            {
                return dIBMotorPrice.MotorFlange200;
            }
            if (MotorFlange == 250)
            {
                return dIBMotorPrice.MotorFlange250;
            }
            if (MotorFlange == 300)
            {
                return dIBMotorPrice.MotorFlange300;
            }
            if (MotorFlange == 350)
            {
                return dIBMotorPrice.MotorFlange350;
            }
            if (MotorFlange == 400)
            {
                return dIBMotorPrice.MotorFlange400;
            }
            if (MotorFlange == 450)
            {
                return dIBMotorPrice.MotorFlange450;
            }
            if (MotorFlange == 550)
            {
                return dIBMotorPrice.MotorFlange550;
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the flange price, non-brake price, extra price and currency are all
        /// present. The gearbox price is not checked, but lifted decimal addition makes a null
        /// gearbox price give a null result too. Example: (100 + 200 + 50) × 1.2 / 80 + 10 = 420 /
        /// 80 + 10 = 15.25. A zero LocalExchangeRate throws DivideByZeroException.
        /// </summary>
        public static decimal? CalculatePrice(decimal? dIBFlangePrice, decimal? NonBrake, decimal? dIBMotorPriceExtraPrice, MasterCurrency masterCurrency, decimal? dIBGBRRAndStageFinalPrice)
        {
            decimal? result = null;
            if (dIBFlangePrice != null && NonBrake != null && dIBMotorPriceExtraPrice != null && masterCurrency != null)
            {
                result = (dIBFlangePrice + NonBrake + dIBMotorPriceExtraPrice) * masterCurrency.MultiplicationFactor / masterCurrency.LocalExchangeRate + dIBGBRRAndStageFinalPrice;
            }
            return result;
        }

        /// <summary>
        /// Reprices exactly as Create does, then saves the mapped entity over the stored record
        /// with the same Id.
        /// </summary>
        public async Task Modify(EditDIBComboRPMAndRatioVM dIBComboRPMAndRatioVM, int? userid)
        {
            var motor = _dIBMotorPriceRepository.FindAll(x => x.FrameSize == dIBComboRPMAndRatioVM.Motor && !x.IsDelete).FirstOrDefault();
            if (motor != null)
            {
                var fpn = FindPartNumber(motor, dIBComboRPMAndRatioVM.MotorFlange);
                var flangePrice = _dIBFlangePriceRepository.FindAll(x => x.B5FlangeRingTanNo == fpn).Select(x => x.NonBrakePrice).FirstOrDefault();
                var masterCurrency = _masterCurrencyRepository.FindAll(x => x.EffectiveFrom.Date <= DateTime.Now.Date).OrderByDescending(y=> y.EffectiveFrom).FirstOrDefault();
                var gBRStage = _dIBGBRRAndStageRepository.FindAll(x => x.GBCombination == dIBComboRPMAndRatioVM.GBRR + dIBComboRPMAndRatioVM.Stages).Select(x => x.FinalPrice).FirstOrDefault();
                dIBComboRPMAndRatioVM.Price = DIBComboRPMAndRatioService.CalculatePrice(flangePrice, motor.NonBrake, motor.ExtraPrice, masterCurrency, gBRStage);
            }
            var result = _mapper.Map<DIBComboRPMAndRatio>(dIBComboRPMAndRatioVM);
            result.ModifiedBy = userid;
            // Copies CreatedBy and CreatedDate from the stored record so the edit keeps the
            // original creation audit values. If no stored record is found, the mapped values
            // stay.
            var oldData = await GetById(dIBComboRPMAndRatioVM.Id);
            if (oldData != null)
            {
                result.CreatedBy = oldData.CreatedBy;
                result.CreatedDate = oldData.CreatedDate;
            }
            await _dIBComboRPMAndRatioRepository.EditAsync(result);
            await _dIBComboRPMAndRatioRepository.SaveAsync();
        }

        /// <summary>
        /// When a userid is given and the record is unclaimed, that user is saved as EditingBy at
        /// once, so later callers see the claim. An existing claim by anyone is left as it is.
        /// </summary>
        public async Task<DIBComboRPMAndRatioByIdVM> GetDataById(int id, int? userid = null)
        {
            var result = _dIBComboRPMAndRatioRepository.GetById(id);
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _dIBComboRPMAndRatioRepository.Edit(result);
                    _dIBComboRPMAndRatioRepository.Save();
                }
            }
            var data = _mapper.Map<DIBComboRPMAndRatioByIdVM>(result);
            if (data != null)
                data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return data;
        }
        public async Task CancelEditingById(int id, int userId)
        {
            var result = _dIBComboRPMAndRatioRepository.GetById(id);
            // A missing record yields null, which never equals userId, so nothing happens. Only
            // the user who holds the claim can clear it.
            if (result?.EditingBy == userId)
            {
                result.EditingBy = null;
                await _dIBComboRPMAndRatioRepository.EditAsync(result);
                await _dIBComboRPMAndRatioRepository.SaveAsync();
            }
        }

        /// <summary>
        /// Loads and maps every non-deleted row, then counts, sorts and pages in memory. Pages
        /// start at 1, so page 3 with size 10 skips 20 rows and takes the next 10, newest Id first.
        /// </summary>
        public async Task<PaginationResult<DIBComboRPMAndRatioVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var result = new List<DIBComboRPMAndRatioVM>();
            var query = _dIBComboRPMAndRatioRepository.FindAll(x => !x.IsDelete);
            var mapRes = _mapper.Map<List<DIBComboRPMAndRatioVM>>(query);
            var total = mapRes.Count();
            result = mapRes.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new PaginationResult<DIBComboRPMAndRatioVM>
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = total
            };
        }

        public async Task<PaginationResult<DIBComboRPMAndRatioVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBComboRPMAndRatioByFilterVM dIBComboRPMAndRatioByFilterVM)
        {
            // The Combo filter applies only when the filter text is non-empty. It matches as a
            // case-insensitive substring after trimming the text.
            var results = _dIBComboRPMAndRatioRepository
                .Query()
                .WhereIf(!string.IsNullOrEmpty(dIBComboRPMAndRatioByFilterVM.Combo), e => e.Combo.ToLower().Contains(dIBComboRPMAndRatioByFilterVM.Combo.Trim().ToLower()))
                .Where(w => w.IsDelete == false);

            // The count is taken before paging, so TotalItems is the filtered total, not the page
            // size.
            var total = results.Count();

            // Unlike GetAllDataByPagination, the ordering and paging are applied to the query
            // before it is materialised.
            var list = results.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize);
            var result = _mapper.Map<List<DIBComboRPMAndRatioVM>>(list.ToList());

            return new PaginationResult<DIBComboRPMAndRatioVM>
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = total
            };
        }
    }
}
