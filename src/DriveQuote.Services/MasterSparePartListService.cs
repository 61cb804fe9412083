/*
 * Handles create, edit, listing, filtered paging and a per-user edit claim for master spare part
 * list records, using repositories taken from a unit of work and AutoMapper to convert between
 * view models and entities. All three list methods drop rows whose IsDelete is true and sort by
 * descending Id. GetDataById can claim a record for a user by setting EditingBy, and
 * CancelEditingById releases that claim. Modify reads the stored record through GetDataById to
 * carry its creation audit fields onto the updated entity.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;
using System;
using System.Collections.Generic;
using Services.Common;
using System.Threading.Tasks;
using System.Linq;
using DriveQuote.Services.Common;
using System.Linq.Dynamic.Core;

namespace DriveQuote.Services
{
    public class MasterSparePartListService : BaseService<MasterSparePartList>, IMasterSparePartListService
    {
        private readonly IRepository<MasterSparePartList> _masterSparePartListRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;

        public MasterSparePartListService(IUnitOfWork unitOfWork, IMapper mapper)
           : base(unitOfWork, mapper)
        {
            _masterSparePartListRepository = unitOfWork.GetRepository<MasterSparePartList>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        /// <summary>
        /// CreatedBy takes the caller's id, which may be null, and CreatedDate uses local server
        /// time before the record is added and saved.
        /// </summary>
        public async Task Create(CreateMasterSparePartListVM createMasterSparePartListVM, int? userid)
        {
            var masterSparePartList = _mapper.Map<MasterSparePartList>(createMasterSparePartListVM);
            masterSparePartList.CreatedBy = userid;
            masterSparePartList.CreatedDate = DateTime.Now;
            await _masterSparePartListRepository.AddAsync(masterSparePartList);
            await _masterSparePartListRepository.SaveAsync();
        }

        /// <summary>
        /// A fresh entity is mapped from the view model instead of changing the loaded one. The
        /// stored CreatedBy and CreatedDate are copied onto it so the edit keeps them. When no
        /// record has that Id, the mapped values stay as they are.
        /// </summary>
        public async Task Modify(EditMasterSparePartListVM editMasterSparePartListVM, int? userid)
        {
            var sparePartList = _mapper.Map<MasterSparePartList>(editMasterSparePartListVM);
            sparePartList.ModifiedBy = userid;
            // No user id is passed here, so this lookup only reads and never claims the record for
            // editing.
            var entity = await GetDataById(editMasterSparePartListVM.Id);
            if (entity != null)
            {
                sparePartList.CreatedBy = entity.CreatedBy;
                sparePartList.CreatedDate = entity.CreatedDate;
            }

            await _masterSparePartListRepository.EditAsync(sparePartList);
            await _masterSparePartListRepository.SaveAsync();
        }

        public async Task<List<ViewMasterSparePartListVM>> GetAllData()
        {
            var masterSPList = _masterSparePartListRepository.Query()
                .Where(w => w.IsDelete == false)
                .OrderByDescending(x => x.Id)
                .ToList();
            return _mapper.Map<List<ViewMasterSparePartListVM>>(masterSPList);
        }

        public async Task<PaginationResult<ViewMasterSparePartListVM>> GetAllDataByPagination(int pageNumber, int pageSize)
        {
            var dateFormatConverter = new DateFormatConverter();

            var masterSPList = _masterSparePartListRepository.Query()
                .Where(w => w.IsDelete == false);
            // The count is taken on the filtered query before paging, so TotalItems covers every
            // matching row, not just this page.
            var totalCount = masterSPList.Count();
            // pageNumber is 1-based. For example, page 3 with size 10 skips 20 rows and returns
            // rows 21 to 30.
            var pageData = masterSPList.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

            var vmData = _mapper.Map<List<ViewMasterSparePartListVM>>(pageData);

            // The query runs synchronously, and the result is wrapped in an already completed
            // task.
            return await Task.FromResult(new PaginationResult<ViewMasterSparePartListVM>
            {
                Items = vmData,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            });
        }

        /// <summary>
        /// When a user id is given and nobody holds the record, EditingBy is set to that user and
        /// saved. A claim already held by someone else is left unchanged.
        /// </summary>
        public async Task<MasterSparePartListVM> GetDataById(int id, int? userid = null)
        {
            var sparePartList = _masterSparePartListRepository.GetById(id);

            if (userid != null && sparePartList != null && sparePartList.EditingBy == null)
            {
                sparePartList.EditingBy = userid;
                _masterSparePartListRepository.Edit(sparePartList);
                _masterSparePartListRepository.Save();
            }

            // The view model is mapped from a new query after any save above, so it reflects the
            // stored state.
            var masterSPListVM = _mapper.Map<MasterSparePartListVM>(_masterSparePartListRepository.Query().Where(w => w.Id == id).FirstOrDefault());
            if (masterSPListVM != null && sparePartList != null)
            {
                // EditingByName is the holder's first and last name joined by a space. It stays
                // null when no user matches EditingBy.
                masterSPListVM.EditingByName = _userRepository.Query().Where(x => x.Id == sparePartList.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }

            return await Task.FromResult(masterSPListVM);
        }

        /// <summary>
        /// Only the user who holds the claim can clear it. Any other caller leaves the record
        /// untouched.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var sparePartList = _masterSparePartListRepository.GetById(id);
            if (sparePartList != null && sparePartList.EditingBy == userid)
            {
                sparePartList.EditingBy = null;
                await _masterSparePartListRepository.EditAsync(sparePartList);
                await _masterSparePartListRepository.SaveAsync();
            }
        }

        /// <summary>
        /// Each filter applies only when its text is non-empty. Matching is exact but ignores case
        /// and surrounding spaces, so "ab-12 " finds "AB-12". A part number can match either
        /// PartNumber or PartNumber1.
        /// </summary>
        public async Task<PaginationResult<ViewMasterSparePartListVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewSparePartByFilterVM filterVM)
        {
            var dateFormatConverter = new DateFormatConverter();
            var masterSPList = _masterSparePartListRepository.Query()
                                .WhereIf(!string.IsNullOrEmpty(filterVM.PartNumber), e => e.PartNumber.ToLower().Trim().Equals(filterVM.PartNumber.Trim().ToLower())
                                    || e.PartNumber1.ToLower().Trim().Equals(filterVM.PartNumber.Trim().ToLower()))
                                .WhereIf(!string.IsNullOrEmpty(filterVM.MaterialGroup), e => e.MaterialGroup.ToLower().Trim().Equals(filterVM.MaterialGroup.Trim().ToLower()))
                                .Where(w => w.IsDelete == false);
            var totalCount = masterSPList.Count();
            var pageData = masterSPList.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            var vmData = _mapper.Map<List<ViewMasterSparePartListVM>>(pageData);
            return await Task.FromResult(new PaginationResult<ViewMasterSparePartListVM>
            {
                Items = vmData,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            });
        }
    }
}
