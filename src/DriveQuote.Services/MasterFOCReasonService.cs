/*
 * Manages FOC reason records. It creates and updates them, lists them in full or by page, fetches
 * one while taking a soft editing lock, releases that lock, and lists active reasons for a
 * warranty criteria value. All four repositories come from the single unit of work passed to the
 * constructor. GetDataById with a user id stamps EditingBy when no one holds the record, and
 * CancelEditingById clears the stamp only for that same user. Modify calls GetDataById without a
 * user id, so it can read the stored row to carry over creation audit fields without taking the
 * lock.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Entities.ViewModel;
using Entities.Models;

namespace DriveQuote.Services
{
    public class MasterFOCReasonService : BaseService<MasterFOCReason>, IMasterFOCReasonService
    {
        private readonly IRepository<MasterFOCReason> _masterFOCReasonRepository;
        private readonly IRepository<MasterEmployee> _masterEmployeeRepository;
        private readonly IRepository<MasterWarrantyType> _masterWarrantyTypeRepository;
        private readonly IRepository<User> _userRepository;

        public MasterFOCReasonService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            this._masterFOCReasonRepository = unitOfWork.GetRepository<MasterFOCReason>();
            this._masterEmployeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            this._masterWarrantyTypeRepository = unitOfWork.GetRepository<MasterWarrantyType>();
            this._userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// Stamps CreatedDate with local server time (DateTime.Now). A null userid leaves CreatedBy
        /// null. SaveAsync runs straight after AddAsync, so each call commits on its own.
        /// </summary>
        public async Task Create(CreateMasterFOCReasonVM createMasterFOCReasonVM, int? userid)
        {
            var model = _mapper.Map<CreateMasterFOCReasonVM, MasterFOCReason>(createMasterFOCReasonVM);

            model.CreatedDate = DateTime.Now;
            model.CreatedBy = userid;

            await _masterFOCReasonRepository.AddAsync(model);
            await _masterFOCReasonRepository.SaveAsync();
        }

        /// <summary>
        /// The mapped entity replaces the stored row. CreatedBy and CreatedDate are copied from the
        /// stored row so an edit keeps them; if no row has this Id, they keep whatever the mapping
        /// produced.
        /// </summary>
        public async Task Modify(EditMasterFOCReasonVM editMasterFOCReasonVM, int? userid)
        {
            var fOCReason = _mapper.Map<EditMasterFOCReasonVM, MasterFOCReason>(editMasterFOCReasonVM);
            fOCReason.ModifiedBy = userid;

            // No user id is passed here, so reading the existing row never sets or changes
            // EditingBy.
            var existingData = await GetDataById(editMasterFOCReasonVM.Id);
            if (existingData != null)
            {
                fOCReason.CreatedBy = existingData.CreatedBy;
                fOCReason.CreatedDate = existingData.CreatedDate;
            }

            await _masterFOCReasonRepository.EditAsync(fOCReason);
            await _masterFOCReasonRepository.SaveAsync();
        }

        /// <summary>
        /// Returns every non-deleted reason, highest Id first. Non-null dates are turned into
        /// strings by DateFormatConverter and null dates stay null. The query runs synchronously
        /// through ToList.
        /// </summary>
        public async Task<List<ViewMasterFOCReasonVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            var focReasons = _masterFOCReasonRepository.Query()
                .Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterFOCReasonVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    MasterDepartmentId = x.MasterDepartmentId,
                    DepartmentName = x.MasterDepartment.Name,
                    SeedingWarrantyCriteriaValue = x.SeedingWarrantyCriteriaValue,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                })
                .OrderByDescending(x => x.Id)
                .ToList();

            return focReasons;
        }

        /// <summary>
        /// pageNumber is 1-based. For example, pageNumber 3 with pageSize 10 skips 20 rows and
        /// returns rows 21 to 30 in descending Id order. TotalItems is counted by a separate query
        /// with the same IsDelete filter, so it reports all non-deleted rows, not just this page.
        /// </summary>
        public async Task<PaginationResult<ViewMasterFOCReasonVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();

            var totalItems = _masterFOCReasonRepository.Query()
                .Where(w => w.IsDelete == false)
                .Count();

            var focReasons = _masterFOCReasonRepository.Query()
                .Where(w => w.IsDelete == false)
                .OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterFOCReasonVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    MasterDepartmentId = x.MasterDepartmentId,
                    DepartmentName = x.MasterDepartment.Name,
                    SeedingWarrantyCriteriaValue = x.SeedingWarrantyCriteriaValue,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                })
                .ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterFOCReasonVM>
            {
                Items = focReasons,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        /// <summary>
        /// Returns null when no row has this id. The lock is only stamped when a userid is given,
        /// the row exists and EditingBy is empty. If another user already holds it, the row is left
        /// unchanged and EditingByName shows that holder. The projection runs after the save, so a
        /// new stamp appears in the result.
        /// </summary>
        public async Task<MasterFOCReasonVM> GetDataById(int id, int? userid = null)
        {
            var fOCReason = _masterFOCReasonRepository.GetById(id);
            if (userid.HasValue && fOCReason != null)
            {
                if (fOCReason.EditingBy == null)
                {
                    fOCReason.EditingBy = userid;
                    _masterFOCReasonRepository.Edit(fOCReason);
                    _masterFOCReasonRepository.Save();
                }
            }

            var focReasonCriteria = _masterFOCReasonRepository.Query()
                .Where(w => w.Id == id)
                .Select(x => new MasterFOCReasonVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    IsDelete = x.IsDelete,
                    Name = x.Name,
                    EditingBy = x.EditingBy,
                    EditingByName = _userRepository.Query()
                        .Where(w => w.Id == x.EditingBy)
                        .Select(x => x.FirstName + " " + x.LastName)
                        .FirstOrDefault(),
                    MasterDepartmentId = x.MasterDepartmentId,
                    DepartmentName = x.MasterDepartment.Name,
                    SeedingWarrantyCriteriaValue = x.SeedingWarrantyCriteriaValue,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    ModifiedBy = x.ModifiedBy,
                    ModifiedDate = x.ModifiedDate,
                })
                .FirstOrDefault();

            return await Task.FromResult(focReasonCriteria);
        }

        /// <summary>
        /// Only the user who holds the lock can release it. A missing record or a different userid
        /// does nothing and raises no error.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var data = _masterFOCReasonRepository.GetById(id);
            if (data != null && data.EditingBy == userid)
            {
                data.EditingBy = null;
                await _masterFOCReasonRepository.EditAsync(data);
                await _masterFOCReasonRepository.SaveAsync();
            }
        }

        /// <summary>
        /// Finds the caller's department through the employee record whose UserId matches. When
        /// there is no such record, departmentId stays 0 and no department condition is applied, so
        /// matches from every department are returned. For example, a user in department 5 gets
        /// only active, non-deleted reasons of department 5 whose SeedingWarrantyCriteriaValue
        /// equals warrantyCriteria, each returned as an Id plus Name pair.
        /// </summary>
        public List<SelectionDataVM> GetDataByWarrantyCriteria(string warrantyCriteria, int? userid)
        {
            var departmentId = 0;
            var department = _masterEmployeeRepository.Find(x => x.UserId == userid);
            if (department != null)
                departmentId = department.MasterDepartmentId;

            var focReasoncriterias = _masterFOCReasonRepository.Query()
                .WhereIf(departmentId != 0, w => w.MasterDepartmentId == departmentId)
                .Where(w => w.IsDelete == false && w.IsActive == true && w.SeedingWarrantyCriteriaValue == warrantyCriteria)
                .Select(x => new SelectionDataVM
                {
                    Id = x.Id,
                    Value = x.Name
                })
                .ToList();

            return focReasoncriterias;
        }
    }
}
