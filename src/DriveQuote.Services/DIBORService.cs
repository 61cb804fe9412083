/*
 * Serves DIBOR records from repositories taken from the unit of work, and uses AutoMapper to turn
 * entities into view models. Reads skip rows flagged IsDelete, and create and modify fill in the
 * audit fields. EditingBy works as an edit claim: GetDataById with a user id sets it when it is
 * empty, and CancelEditingById clears it only for that same user. Of the two paging methods, one
 * maps every row and pages in memory, while the other filters and pages inside the query.
 */
using AutoMapper;
using Services.Common;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using System.Linq.Dynamic.Core;

namespace DriveQuote.Services
{
    public class DIBORService : BaseService<DIBOR>, IDIBORService
    {
        private readonly IRepository<DIBOR> _dIBORRepository;
        private readonly IRepository<User> _userRepository;
        public DIBORService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _dIBORRepository = unitOfWork.GetRepository<DIBOR>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        public async Task<List<DIBORVM>> GetAllData()
        {
            var models = _dIBORRepository.FindAll(x => !x.IsDelete);
            // Nothing is awaited here, so the mapping runs synchronously and Task.FromResult only
            // wraps the finished list.
            return await Task.FromResult(_mapper.Map<List<DIBORVM>>(models).ToList());
        }

        public async Task<List<MainGroup1VM>> GetMainGroup1()
        {
            var models = _dIBORRepository.FindAll(x => !x.IsDelete);

            return await Task.FromResult(_mapper.Map<List<MainGroup1VM>>(models).ToList());
        }
        public async Task<List<MainGroup2VM>> GetMainGroup2()
        {
            // These values are fixed in code rather than read from storage, and they are returned
            // in the order listed, so R17 comes last.
            return await Task.FromResult(new List<MainGroup2VM>() {
                new MainGroup2VM() { MainGroup2Value = "R37" },
                new MainGroup2VM() { MainGroup2Value = "R57" },
                new MainGroup2VM() { MainGroup2Value = "R77" },
                new MainGroup2VM() { MainGroup2Value = "R87" },
                new MainGroup2VM() { MainGroup2Value = "R97" },
                new MainGroup2VM() { MainGroup2Value = "R107" },
                new MainGroup2VM() { MainGroup2Value = "R17" },
            });
        }
        public async Task<List<GearBoxVM>> GetGearBox(int MainGroup1Id)
        {
            // AsEnumerable moves the work to in-memory LINQ, so DistinctBy runs on the client and
            // keeps the first row for each SpecialityGB value.
            var models = _dIBORRepository.FindAll(x => x.Id == MainGroup1Id && !x.IsDelete).AsEnumerable().DistinctBy(x => x.SpecialityGB);
            return await Task.FromResult(_mapper.Map<List<GearBoxVM>>(models).ToList());
        }

        public async Task Create(CreateDIBORVM dIBORVM, int? userid)
        {
            var models = _mapper.Map<CreateDIBORVM, DIBOR>(dIBORVM);
            models.CreatedBy = userid;
            // CreatedDate is set from local server time.
            models.CreatedDate = DateTime.Now;
            await _dIBORRepository.AddAsync(models);
            await _dIBORRepository.SaveAsync();
        }
        public async Task Modify(EditDIBORVM dIBORVM, int? userid)
        {
            var models = _mapper.Map<EditDIBORVM, DIBOR>(dIBORVM);
            models.ModifiedBy = userid;
            // Audit values come from the stored record, so an edit cannot replace who created it
            // or when. If no record is found, the mapped values are saved as they are.
            var getExsistedData = await GetById(models.Id);
            if (getExsistedData != null)
            {
                models.CreatedBy = getExsistedData.CreatedBy;
                models.CreatedDate = getExsistedData.CreatedDate;
            }
            await _dIBORRepository.EditAsync(models);
            await _dIBORRepository.SaveAsync();
        }
        public async Task<DIBORByIdVM> GetDataById(int id, int? userid = null)
        {
            var result = _dIBORRepository.GetById(id);
            // The claim is taken only when the record is unclaimed, so a record already held by
            // another user keeps that holder.
            if (userid != null && result != null)
            {
                if (!result.EditingBy.HasValue)
                {
                    result.EditingBy = userid;
                    _dIBORRepository.Edit(result);
                    _dIBORRepository.Save();
                }
            }
            var response = _mapper.Map<DIBORByIdVM>(result);
            if (response != null)
                response.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            return response;
        }
        public async Task<PaginationResult<DIBORVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var query = _dIBORRepository.FindAll(x => !x.IsDelete);
            // Every non-deleted row is loaded and mapped before the count and the page are taken,
            // so cost grows with the whole table.
            var models = _mapper.Map<List<DIBORVM>>(query);
            var total = models.Count();
            // Rows are ordered by Id, newest first. For example, pageNumber 3 with pageSize 10
            // skips 20 and returns items 21 to 30.
            var data = models.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            PaginationResult<DIBORVM> result = new()
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = total
            };
            return result;
        }
        public async Task CancelEditingById(int id, int userId)
        {
            var dIBOR = _dIBORRepository.GetById(id);
            // A missing record gives null, which never equals userId, so only the current holder
            // can release the claim.
            if (dIBOR?.EditingBy == userId)
            {
                dIBOR.EditingBy = null;
                await _dIBORRepository.EditAsync(dIBOR);
                await _dIBORRepository.SaveAsync();
            }
        }
        public async Task<PaginationResult<DIBORVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBORByFilterVM dIBORByFilterVM)
        {
            // The GBRR filter is built only for non-empty input, and it lowercases both sides and
            // trims the search text, so matching ignores case and surrounding spaces in the input.
            var query = _dIBORRepository.Query().WhereIf(
                 !string.IsNullOrEmpty(dIBORByFilterVM.GBRR),
                e => e.GBRR.ToLower().Contains(dIBORByFilterVM.GBRR.Trim().ToLower())
                );

            // The total counts every filtered, non-deleted row before paging, so TotalItems
            // reports all matches while Skip and Take run in the query.
            var total = query.Where(w => w.IsDelete == false).Count();
            var models = query.Where(w => w.IsDelete == false)
                .OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize);
            var data = _mapper.Map<List<DIBOR>, List<DIBORVM>>(models.ToList());
            PaginationResult<DIBORVM> result = new()
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = total
            };

            return result;
        }
    }
}
