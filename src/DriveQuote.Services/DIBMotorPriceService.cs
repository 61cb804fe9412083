/*
 * Manages motor price records: listing, paging and filtering them, creating and editing them with
 * a derived brake option price, and a per-record edit claim held in EditingBy. Create and Modify
 * both derive BrakeOptionPrice from BrakeOption using the newest currency record that is already
 * in effect. GetDataById sets the edit claim when a user id is passed, and CancelEditingById
 * clears it only for the user who holds it. GetBrakeMotorWithoutBrakeByMainGroup3Id joins a DIBR
 * record to a price row through a frame size string built from two DIBR fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Services.Common;
using Contract.Common;
using Entities.ViewModel;


namespace DriveQuote.Services
{
    /// <summary>
    /// Works through repositories from the shared unit of work, so all four repositories come from
    /// the same source.
    /// </summary>
    public class DIBMotorPriceService : BaseService<DIBMotorPrice>, IDIBMotorPriceService
    {
        private readonly IRepository<DIBMotorPrice> _dIBMotorPriceRepository;
        private readonly IRepository<DIBR> _dIBRRepository;
        private readonly IRepository<MasterCurrency> _masterCurrencyRepository;
        private readonly IRepository<User> _userRepository;


        public DIBMotorPriceService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {

            _dIBMotorPriceRepository = unitOfWork.GetRepository<DIBMotorPrice>();
            _dIBRRepository = unitOfWork.GetRepository<DIBR>();
            _masterCurrencyRepository = unitOfWork.GetRepository<MasterCurrency>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task<List<DIBMotorPriceVM>> GetAllData()
        {
            var result = new List<DIBMotorPriceVM>();

            var data = _dIBMotorPriceRepository.FindAll(x => x.IsDelete != true);
            result = _mapper.Map<List<DIBMotorPriceVM>>(data).OrderByDescending(x => x.Id).ToList();

            return result;
        }

        public async Task Create(CreateDIBMotorPriceVM dIBMotorPriceVM, int? userid)
        {
            // Takes the latest currency row whose EffectiveFrom is today or earlier, and
            // future-dated rows are ignored. If no row qualifies, BrakeOptionPrice keeps whatever
            // value the view model arrived with. For example, BrakeOption 100,
            // MultiplicationFactor 1.2 and LocalExchangeRate 4 give (100 × 1.2) / 4 = 30.
            var masterCurrency = _masterCurrencyRepository.FindAll(x => x.EffectiveFrom <= DateTime.Now.Date).OrderByDescending(y => y.EffectiveFrom).FirstOrDefault();
            if (masterCurrency != null)
                dIBMotorPriceVM.BrakeOptionPrice = (dIBMotorPriceVM.BrakeOption * masterCurrency.MultiplicationFactor) / masterCurrency.LocalExchangeRate;

            // CreatedBy and CreatedDate are set here rather than taken from the caller's view
            // model.
            var dIBMotorPrice = _mapper.Map<CreateDIBMotorPriceVM, DIBMotorPrice>(dIBMotorPriceVM);
            dIBMotorPrice.CreatedBy = userid;
            dIBMotorPrice.CreatedDate = DateTime.Now;

            await _dIBMotorPriceRepository.AddAsync(dIBMotorPrice);
            await _dIBMotorPriceRepository.SaveAsync();
        }
        public async Task Modify(EditDIBMotorPriceVM dIBMotorPriceVM, int? userid)
        {
            var masterCurrency = _masterCurrencyRepository.FindAll(x => x.EffectiveFrom <= DateTime.Now.Date).OrderByDescending(y => y.EffectiveFrom).FirstOrDefault();
            if (masterCurrency != null)
                dIBMotorPriceVM.BrakeOptionPrice = (dIBMotorPriceVM.BrakeOption * masterCurrency.MultiplicationFactor) / masterCurrency.LocalExchangeRate;

            // Builds a new entity from the view model instead of loading the stored one. Fields
            // that the view model does not carry must therefore be copied in before saving.
            var dIBMotorPrice = _mapper.Map<EditDIBMotorPriceVM, DIBMotorPrice>(dIBMotorPriceVM);

            dIBMotorPrice.ModifiedBy = userid;

            // The stored record is read so that the creation audit values survive the edit. If no
            // record is found, they stay as the mapper left them.
            var existingMotorPrice = await GetById(dIBMotorPriceVM.Id);
            if (existingMotorPrice != null)
            {
                dIBMotorPrice.CreatedBy = existingMotorPrice.CreatedBy;
                dIBMotorPrice.CreatedDate = existingMotorPrice.CreatedDate;
            }

            await _dIBMotorPriceRepository.EditAsync(dIBMotorPrice);
            await _dIBMotorPriceRepository.SaveAsync();
        }

        public async Task<DIBMotorPriceByIdVM> GetDataById(int id, int? userid = null)
        {
            var result = _dIBMotorPriceRepository.GetById(id);
            // Claims the record for editing only when a user id is given and nobody holds it yet.
            // An existing claim by another user is left in place, and the caller can spot it
            // through EditingByName.
            if (userid.HasValue && result != null)
            {
                if (!result.EditingBy.HasValue)
                {
                    result.EditingBy = userid;
                    _dIBMotorPriceRepository.Edit(result);
                    // The claim is saved at once, before mapping, so other readers see it
                    // immediately.
                    _dIBMotorPriceRepository.Save();
                }
            }
            var data = _mapper.Map<DIBMotorPriceByIdVM>(result);
            if (data != null)
                data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return data;
        }

        public async Task CancelEditingById(int id, int userId)
        {
            var dIBMotorPrice = _dIBMotorPriceRepository.GetById(id);
            // A missing record makes the null-conditional yield null, which never equals userId,
            // so nothing happens. A claim held by a different user is also left untouched.
            if (dIBMotorPrice?.EditingBy == userId)
            {
                dIBMotorPrice.EditingBy = null;
                await _dIBMotorPriceRepository.EditAsync(dIBMotorPrice);
                await _dIBMotorPriceRepository.SaveAsync();
            }
        }

        public async Task<PaginationResult<DIBMotorPriceVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var items = new List<DIBMotorPriceVM>();

            // Loads and maps every non-deleted row, then counts and pages in memory. Pages are
            // 1-based: page 3 with size 10 skips 20 items and takes the next 10.
            var data = _dIBMotorPriceRepository.FindAll(x => x.IsDelete != true);
            var mapData = _mapper.Map<List<DIBMotorPriceVM>>(data);
            var totalItems = mapData.Count();
            items = mapData.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

            var result = new PaginationResult<DIBMotorPriceVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };
            return result;

        }

        public async Task<PaginationResult<DIBMotorPriceVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBMotorPriceByFilterVM dIBMotorPriceByFilterVM)
        {

            // The frame size filter is applied only when the filter text is non-empty. It matches
            // a trimmed, lower-cased substring anywhere in FrameSize.
            var queryable = _dIBMotorPriceRepository.Query()
               .WhereIf(!string.IsNullOrEmpty(dIBMotorPriceByFilterVM.FrameSize), e => e.FrameSize.ToLower().Contains(dIBMotorPriceByFilterVM.FrameSize.Trim().ToLower()))
               .Where(w => w.IsDelete == false);

            // The count is taken before Skip/Take, so TotalItems reflects every match, not just
            // the current page.
            var totalItems = queryable.Count();

            var entities = queryable.OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize);

            var items = _mapper.Map<List<DIBMotorPriceVM>>(entities.ToList());

            var result = new PaginationResult<DIBMotorPriceVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };

            return result;
        }

        public async Task<List<BrakeMotorWithoutBrakePriceVM>> GetBrakeMotorWithoutBrakeByMainGroup3Id(int MainGroup3Id)
        {

            // The frame size key is DIBES followed directly by DIBESNo from the non-deleted DIBR
            // row whose Id is MainGroup3Id. It is null when no such row exists.
            var dIBR = _dIBRRepository.FindAll(x => x.Id == MainGroup3Id && x.IsDelete != true).Select(s => s.DIBES + s.DIBESNo).FirstOrDefault();
            // Only the first matching price row's BrakeOptionPrice is used, even if several rows
            // share the frame size.
            var result = _dIBMotorPriceRepository.FindAll(x => x.FrameSize == dIBR && x.IsDelete != true).Select(s => s.BrakeOptionPrice).FirstOrDefault();

            List<BrakeMotorWithoutBrakePriceVM> resultData = new List<BrakeMotorWithoutBrakePriceVM>();

            // With no price found, an empty list is returned. Otherwise two options come back:
            // "/Yes" carrying the brake price, and "/No" with no price set.
            if (result != null)
            {
                resultData.Add(new BrakeMotorWithoutBrakePriceVM() { Value = "/Yes", Price = result });
                resultData.Add(new BrakeMotorWithoutBrakePriceVM() { Value = "/No" });
            }

            return resultData;
        }
    }
}
