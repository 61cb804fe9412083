/*
 * Manages flange price records: it lists, pages, filters, creates and updates them, and tracks
 * which user is editing each one. It reads and writes through repositories from a unit of work,
 * and AutoMapper converts between entities and view models. Every read excludes rows flagged
 * IsDelete. GetDataById, when given a user id, claims an unclaimed record by setting EditingBy.
 * CancelEditingById releases that claim only for the same user.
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

namespace DriveQuote.Services
{
    public class DIBFlangePriceService : BaseService<DIBFlangePrice>, IDIBFlangePriceService
    {
        private readonly IRepository<DIBFlangePrice> _dIBFlangePriceRepository;
        private readonly IRepository<User> _userRepository;
        /// <summary>
        /// Both repositories come from the unit of work that is also handed to the base
        /// constructor.
        /// </summary>
        public DIBFlangePriceService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork,mapper)
        {
            _dIBFlangePriceRepository = unitOfWork.GetRepository<DIBFlangePrice>();
            _userRepository = unitOfWork.GetRepository<User>();

        }

        public async Task<List<DIBFlangePriceVM>> GetAllData()
        {
            var lstDIBFlangePrice = _dIBFlangePriceRepository.FindAll(x => !x.IsDelete);

            // The query runs synchronously, and Task.FromResult only wraps the mapped list.
            return await Task.FromResult(_mapper.Map<List<DIBFlangePriceVM>>(lstDIBFlangePrice).ToList());
        }

        public async Task Create(CreateDIBFlangePriceVM dIBFlangePriceVM, int? userid)
        {
            var entity = _mapper.Map<DIBFlangePrice>(dIBFlangePriceVM);
            entity.CreatedBy = userid;
            entity.CreatedDate = DateTime.Now;
            await _dIBFlangePriceRepository.AddAsync(entity);
            await _dIBFlangePriceRepository.SaveAsync();
        }

        public async Task Modify(EditDIBFlangePriceVM dIBFlangePriceVM, int? userid)
        {
            // Mapping builds a new entity from the view model, so the creator fields are copied
            // from the stored row before EditAsync; otherwise the update would write whatever the
            // mapping left in them. If no stored row is found, they stay as mapped.
            var entity = _mapper.Map<DIBFlangePrice>(dIBFlangePriceVM);
            entity.ModifiedBy = userid;
            var DIBFlangePrice = await GetById(dIBFlangePriceVM.Id);
            if (DIBFlangePrice != null)
            {
                entity.CreatedBy = DIBFlangePrice.CreatedBy;
                entity.CreatedDate = DIBFlangePrice.CreatedDate;
            }           
            await _dIBFlangePriceRepository.EditAsync(entity);
            await _dIBFlangePriceRepository.SaveAsync();
        }

        public async Task<DIBFlangePriceByIdVM> GetDataById(int id, int? userid = null)
        {
            var result = _dIBFlangePriceRepository.GetById(id);
            var DIBFlangePriceByIdVM = new DIBFlangePriceByIdVM();
            // A claim is made only when a user id is given, the record exists and nobody holds it
            // yet, so an existing holder is never replaced.
            if (userid!= null && result!= null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _dIBFlangePriceRepository.Edit(result);
                    _dIBFlangePriceRepository.Save();
                }
            }
            DIBFlangePriceByIdVM = _mapper.Map<DIBFlangePriceByIdVM>(result);
            // When EditingBy is null, no user matches, so EditingByName is null.
            DIBFlangePriceByIdVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();

            return DIBFlangePriceByIdVM;
        }


        public async Task CancelEditingById(int id, int userId)
        {
            DIBFlangePrice result = _dIBFlangePriceRepository.GetById(id);
            // Only the current holder can release the claim; a call from any other user changes
            // nothing.
            if (result.EditingBy == userId)
            {
                result.EditingBy = null;
                await _dIBFlangePriceRepository.EditAsync(result);
                await _dIBFlangePriceRepository.SaveAsync();

            }
        }

        public async Task<PaginationResult<DIBFlangePriceVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            List<DIBFlangePriceVM> query = new List<DIBFlangePriceVM>();
            // Every non-deleted row is loaded and mapped before paging happens in memory.
            // TotalItems is the count before paging. For example, pageNumber 3 with pageSize 10
            // skips the 20 highest Ids and returns the next 10.
            var lstDIBFlangePrice = _dIBFlangePriceRepository.FindAll(x => !x.IsDelete);
            var dataVM= _mapper.Map<List<DIBFlangePriceVM>>(lstDIBFlangePrice);
            int count = dataVM.Count();
            query = dataVM.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new PaginationResult<DIBFlangePriceVM>
            {
                Items = query,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = count
            };
        }

        public async Task<PaginationResult<DIBFlangePriceVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBFlangePriceByFilterVM dIBFlangePriceByFilterVM)
        {
            // WhereIf adds each condition only when that filter value is present. FrameSize
            // matches a case-insensitive substring after trimming, and B5FlangeRingTanNo must
            // match exactly.
            IQueryable<DIBFlangePrice> query = _dIBFlangePriceRepository.Query().WhereIf(!String.IsNullOrEmpty(dIBFlangePriceByFilterVM.FrameSize),
                e => e.FrameSize.ToLower().Contains(dIBFlangePriceByFilterVM.FrameSize.Trim().ToLower())).WhereIf(dIBFlangePriceByFilterVM.B5FlangeRingTanNo != null,
                e => e.B5FlangeRingTanNo.Equals(dIBFlangePriceByFilterVM.B5FlangeRingTanNo));
                
            var dIBFlangePrices = query.Where(w => w.IsDelete == false);
            // Count, ordering and paging are composed on the query before ToList, so only one page
            // is materialised and mapped.
            int count = dIBFlangePrices.Count();
            dIBFlangePrices = dIBFlangePrices.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize);
            var dIBFlangePriceVMs= _mapper.Map<List<DIBFlangePrice>, List<DIBFlangePriceVM>>(dIBFlangePrices.ToList());
            return new PaginationResult<DIBFlangePriceVM>
            {
                Items = dIBFlangePriceVMs,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = count
            };
        }
    }
}
