/*
 * Manages master warranty type records through repositories taken from a shared unit of work: it
 * creates, edits, lists (all or by page) and fetches them by id, and lists skip rows whose
 * IsDelete is true. Fetching by id with a user id sets an EditingBy marker on the record when none
 * is set, and CancelEditingById clears that marker only for the user who holds it. Modify reads
 * the stored record through GetDataById to carry its creation stamps onto the remapped entity.
 * List results carry dates as strings formatted by DateFormatConverter.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterWarrantyTypeService :
        BaseService<MasterWarrantyType>, IMasterWarrantyTypeService
    {
        #region Repositories
        /// <summary>
        /// Both repositories come from the unit of work passed to the constructor; the user
        /// repository is used only to resolve the display name of the current editor.
        /// </summary>
        private readonly Contract.Common.IRepository<MasterWarrantyType>
            _masterWarrantyTypeRepository;
        private readonly Contract.Common.IRepository<global::Entities.Models.User>
            _userRepository;
        #endregion

        #region Constructors
        public MasterWarrantyTypeService(Contract.Common.IUnitOfWork unitOfWork,
            IMapper mapper)
            : base(unitOfWork, mapper)
        {
            _masterWarrantyTypeRepository =
                unitOfWork.GetRepository<MasterWarrantyType>();
            _userRepository =
                unitOfWork.GetRepository<global::Entities.Models.User>();
        }
        #endregion

        #region Create

        public async Task Create(CreateMasterWarrantyTypeVM
            createMasterWarrantyTypeVM, int? userid)
        {
            // The view model is mapped to a new entity, and the creation stamps are set here
            // rather than taken from the caller; CreatedDate uses local server time.
            MasterWarrantyType masterWarranty =
                _mapper.Map<MasterWarrantyType>(createMasterWarrantyTypeVM);
            masterWarranty.CreatedBy = userid;
            masterWarranty.CreatedDate = DateTime.Now;
            await _masterWarrantyTypeRepository.AddAsync(masterWarranty);
            await _masterWarrantyTypeRepository.SaveAsync();
        }

        #endregion

        #region Edit

        public async Task Modify
            (EditMasterWarrantyTypeVM editMasterWarrantyTypeVM, int? userid)
        {
            // The mapped entity is a fresh instance built from the edit view model, so any field
            // the view model lacks would be written as its default unless it is restored below.
            MasterWarrantyType warranty =
                _mapper.Map<MasterWarrantyType>(editMasterWarrantyTypeVM);
            warranty.ModifiedBy = userid;
            // No user id is passed, so this lookup does not set the EditingBy marker as a side
            // effect.
            var masterWarrantyTypeVM = 
                await GetDataById(editMasterWarrantyTypeVM.Id);
            if (masterWarrantyTypeVM != null)
            {
                // The creation stamps are copied from the stored record so the edit does not
                // overwrite them; if the record is not found, they keep whatever values the
                // mapping produced.
                warranty.CreatedBy = masterWarrantyTypeVM.CreatedBy;
                warranty.CreatedDate = masterWarrantyTypeVM.CreatedDate;
            }
            await _masterWarrantyTypeRepository.EditAsync(warranty);
            await _masterWarrantyTypeRepository.SaveAsync();
        }
        #endregion

        #region GetAll

        public async Task<List<ViewMasterWarrantyTypeVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            // Null dates stay null instead of being formatted, and sorting by Id descending puts
            // the highest ids first.
            return await _masterWarrantyTypeRepository.Query()
                .Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterWarrantyTypeVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Type = x.Type,
                    WarrantyDays = x.WarrantyDays,
                    Description = x.Description,
                    CreatedDate = x.CreatedDate != null
                        ? dateFormatConverter
                            .FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null
                        ? dateFormatConverter
                            .FormatDateTime(x.ModifiedDate.Value) : null
                })
                .OrderByDescending(x => x.Id)
                .ToListAsync();
        }

        #endregion

        #region Get By Id
        public async Task<MasterWarrantyTypeVM> GetDataById
            (int id, int? userid = null)
        {
            var result = _masterWarrantyTypeRepository.GetById(id);
            // The marker is claimed only when the record is unclaimed, so a second user opening
            // the same record leaves the first user's claim in place and sees that user's name
            // below; this save runs synchronously before the mapping.
            if (userid.HasValue && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterWarrantyTypeRepository.Edit(result);
                    _masterWarrantyTypeRepository.Save();
                }
            }
            MasterWarrantyTypeVM masterWarrantyTypeVM =
                new MasterWarrantyTypeVM();
            masterWarrantyTypeVM = 
                _mapper.Map<MasterWarrantyTypeVM>(result);
            if (result != null && masterWarrantyTypeVM != null)
            {
                // The name is built as first name, a space, then last name; when EditingBy is
                // null, no user matches and the name is null.
                masterWarrantyTypeVM.EditingByName = _userRepository.Query().Where(x => x.Id == 
                result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            // All the work above runs synchronously, and the result is only wrapped in a completed
            // task.
            return await Task.FromResult(masterWarrantyTypeVM);
        }
        #endregion

        #region CancelEditing

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterWarrantyTypeRepository.GetById(id);
            // A user who does not hold the marker cannot release it, so the call does nothing in
            // that case.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterWarrantyTypeRepository.EditAsync(result);
                await _masterWarrantyTypeRepository.SaveAsync();
            }
        }
        #endregion

        #region Get All By Pagination

        public async Task<PaginationResult<ViewMasterWarrantyTypeVM>> 
            GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // The total is counted separately over the same filter, so callers can work out the
            // number of pages from TotalItems and PageSize.
            var totalItems = _masterWarrantyTypeRepository.Query()
                .Where(w => w.IsDelete == false).Count();
            // Pages are 1-based and ordered before paging so they stay stable; for example,
            // pageNumber 3 with pageSize 10 skips 20 rows and returns rows 21 to 30.
            var data =  _masterWarrantyTypeRepository.Query()
                .Where(w => w.IsDelete == false)
                .OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterWarrantyTypeVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Type = x.Type,
                    WarrantyDays = x.WarrantyDays,
                    Description = x.Description,
                    CreatedDate = x.CreatedDate != null
                        ? dateFormatConverter
                            .FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null
                        ? dateFormatConverter
                            .FormatDateTime(x.ModifiedDate.Value) : null
                }).ToList();
            return await Task.FromResult(new PaginationResult<ViewMasterWarrantyTypeVM>
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
        #endregion
    }
}
