/*
 * Manages shipment mode records through a repository taken from the unit of work. Create and
 * Modify stamp audit fields and save at once. The two list methods return only rows whose IsDelete
 * is false, highest id first, with dates turned into strings. GetDataById reads one record and,
 * when given a user id, can claim it for editing by setting EditingBy, then looks up that holder's
 * full name. CancelEditingById clears the claim only for the user who holds it. Modify calls
 * GetDataById without a user id, so it reads the original creation fields without claiming the
 * record.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterShipmentModeService : BaseService<MasterShipmentMode>, IMasterShipmentModeService
    {
        private readonly IRepository<MasterShipmentMode> _masterShipmentModeRepository;
        /// <summary>
        /// Used to turn the EditingBy id into a display name.
        /// </summary>
        private readonly IRepository<User> _userRepository;
        public MasterShipmentModeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterShipmentModeRepository = unitOfWork.GetRepository<MasterShipmentMode>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task Create(CreateMasterShipmentModeVM createMasterShipmentModeVM, int? userid)
        {
            var shipmentMode = _mapper.Map<CreateMasterShipmentModeVM, MasterShipmentMode>(createMasterShipmentModeVM);
            // Uses the server's local time, not UTC.
            shipmentMode.CreatedDate = DateTime.Now;
            shipmentMode.CreatedBy = userid;
            await _masterShipmentModeRepository.AddAsync(shipmentMode);
            await _masterShipmentModeRepository.SaveAsync();
        }

        public async Task Modify(EditMasterShipmentModeVM editMasterShipmentModeVM, int? userid)
        {
            var shipmentMode = _mapper.Map<EditMasterShipmentModeVM, MasterShipmentMode>(editMasterShipmentModeVM);
            // The mapping builds a fresh entity from the edit model, so the stored record's
            // creation audit fields are copied onto it below.
            shipmentMode.ModifiedBy = userid;
            // Get Current Data base on Id For Update Error Create Date
            var currentshipmentMode = await GetDataById(editMasterShipmentModeVM.Id);
            // When no record has this id, the creation fields keep whatever the mapping produced.
            if (currentshipmentMode != null)
            {
                shipmentMode.CreatedBy = currentshipmentMode.CreatedBy;
                shipmentMode.CreatedDate = currentshipmentMode.CreatedDate;
            }

            await _masterShipmentModeRepository.EditAsync(shipmentMode);
            await _masterShipmentModeRepository.SaveAsync();
        }

        public async Task<List<ViewMasterShipmentModeVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // ToList runs the query right away, so the list is fully built before the returned
            // Task completes.
            var list = _masterShipmentModeRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterShipmentModeVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).OrderByDescending(x => x.Id).ToList();
            return list;
        }
        public async Task<PaginationResult<ViewMasterShipmentModeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // Counts with the same IsDelete filter as the page query, so TotalItems matches the
            // rows that can be paged.
            var totalCount = _masterShipmentModeRepository.Query().Where(w => w.IsDelete == false).Count();

            // Sorting before Skip keeps pages stable. For example, pageNumber 3 with pageSize 10
            // skips 20 rows and returns the 21st to 30th highest ids.
            var list = _masterShipmentModeRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterShipmentModeVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).ToList();
            return await Task.FromResult(new PaginationResult<ViewMasterShipmentModeVM>()
            {
                Items = list,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount,
            });
        }
        /// <summary>
        /// Get data by Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<MasterShipmentModeVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterShipmentModeRepository.GetById(id);
            MasterShipmentModeVM masterShipmentModeVM = new MasterShipmentModeVM();
            // A claim is made only when a caller id is passed, the record exists and nobody
            // already holds it. An existing claim by another user is kept, and that holder's name
            // is returned instead.
            if (userid != null && result != null && result.EditingBy == null)
            {
                result.EditingBy = userid;
                _masterShipmentModeRepository.Edit(result);
                _masterShipmentModeRepository.Save();
            }
            // Mapping runs even when result is null, so the null check below guards the name
            // lookup.
            masterShipmentModeVM = _mapper.Map<MasterShipmentModeVM>(result);
            if (result != null && masterShipmentModeVM != null)
            {
                // When EditingBy is null no user matches, and EditingByName stays null.
                masterShipmentModeVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(masterShipmentModeVM);
        }

        /// <summary>
        /// Cancel Editing
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterShipmentModeRepository.GetById(id);
            // A caller who is not the current holder leaves the claim unchanged.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterShipmentModeRepository.EditAsync(result);
                await _masterShipmentModeRepository.SaveAsync();
            }
        }
    }
}
