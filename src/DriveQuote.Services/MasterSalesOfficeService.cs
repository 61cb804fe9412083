/*
 * Provides create, edit, listing, paging, lookup and edit-lock handling for sales office records,
 * working through repositories taken from one unit of work and an AutoMapper instance. Read
 * methods project offices together with their branch, region and linked employee ids into view
 * models, and they leave out rows flagged as deleted. GetDataById also acts as an edit lock by
 * recording the requesting user in EditingBy, and CancelEditingById releases it. Modify calls
 * GetDataById to carry the original creation audit values onto the edited entity.
 */
using AutoMapper;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterSalesOfficeService : BaseService<MasterSalesOffice>, IMasterSalesOfficeService
    {
        private readonly Contract.Common.IRepository<MasterSalesOffice> _soRepository;
        private readonly Contract.Common.IRepository<User> _userRepository;
        private readonly Contract.Common.IRepository<MappingSalesOfficeEmployeeEmail> _salesOfficeEmployeeEmailRepository;

        /// <summary>
        /// All three repositories come from the same unit of work passed to the base service.
        /// </summary>
        public MasterSalesOfficeService(Contract.Common.IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _soRepository = unitOfWork.GetRepository<MasterSalesOffice>();
            _userRepository = unitOfWork.GetRepository<User>();
            _salesOfficeEmployeeEmailRepository = unitOfWork.GetRepository<MappingSalesOfficeEmployeeEmail>();
        }

        /// <summary>
        /// The creator and the local creation time are stamped after mapping, so any values the
        /// view model carries for them are overwritten.
        /// </summary>
        public async Task Create(CreateMasterSalesOfficeVM createMasterSalesOfficeVM, int? userid)
        {
            var salesOffice = _mapper.Map<MasterSalesOffice>(createMasterSalesOfficeVM);


            salesOffice.CreatedBy = userid;
            salesOffice.CreatedDate = DateTime.Now;
            await _soRepository.AddAsync(salesOffice);
            await _soRepository.SaveAsync();
        }

        public async Task Modify(EditMasterSalesOfficeVM editMasterSalesOfficeVM, int? userid)
        {
            // Existing employee-email rows for this office id are loaded and removed before the
            // office itself is mapped and edited.
            var currentMailEmployee = _salesOfficeEmployeeEmailRepository.FindAll(x => x.MasterSalesOfficeId == editMasterSalesOfficeVM.Id).ToList();
            _salesOfficeEmployeeEmailRepository.DeleteRange(currentMailEmployee);
            var salesOffice = _mapper.Map<MasterSalesOffice>(editMasterSalesOfficeVM);

            salesOffice.ModifiedBy = userid;
            // GetDataById is called without a user id here, so this lookup never takes or changes
            // the edit lock.
            var SOViewVM = await GetDataById(editMasterSalesOfficeVM.Id);
            // The mapped entity would otherwise carry whatever creation values the edit view model
            // holds, so they are copied from the stored record when it exists.
            if (SOViewVM != null)
            {
                salesOffice.CreatedBy = SOViewVM.CreatedBy;
                salesOffice.CreatedDate = SOViewVM.CreatedDate;
            }

            await _soRepository.EditAsync(salesOffice);
            await _soRepository.SaveAsync();
        }

        public async Task<List<MasterSalesOfficeViewVM>> GetAllData()
        {
            // Null creation or modification dates stay null in the output, and set dates are
            // formatted as strings by this converter.
            var dateFormatConverter = new DateFormatConverter();

            // Rows are sorted by Id descending, so the newest ids come first, and the region is
            // reached through the branch's MasterRegion.
            var result = _soRepository.Query().Include(m => m.MasterBranch)
                .Where(w => !w.IsDelete)
                .Select(x => new MasterSalesOfficeViewVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    SapCode = x.SapCode,
                    Name = x.Name,
                    Address = x.Address,
                    SalesGroup = x.SalesGroup,
                    Email = x.Email,
                    Branch = x.MasterBranch.Name,
                    Region = x.MasterBranch.MasterRegion.Name,
                    MasterBranchId = x.MasterBranchId,
                    MasterRegionId = x.MasterBranch.MasterRegionId,
                    EmployeeIds = x.EmployeeIds.Select(x => new SalesOfficeEmployeeEmail() { MasterEmployeeId = x.MasterEmployeeId }).ToList(),
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate!.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate!.Value) : null,

                }).OrderByDescending(x => x.Id).ToList();

            return result;
        }

        public async Task<MasterSalesOfficeVM> GetDataById(int id, int? userid = null)
        {
            var salesOffice = _soRepository.GetById(id);
            //tambahan untuk set user yg lagi mengedit ttg
            if (userid != null && salesOffice != null)
            {
                if (salesOffice.EditingBy == null)
                {
                    salesOffice.EditingBy = userid;
                    _soRepository.Edit(salesOffice);
                    _soRepository.Save();
                }
            }
            // The query runs after any lock update, so EditingBy in the result reflects the
            // current holder; FirstOrDefault yields null when no office has this id.
            var result = _soRepository.Query().Include(m => m.MasterBranch)
                .Where(w => w.Id == id)
                .Select(x => new MasterSalesOfficeVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    IsDelete = x.IsDelete,
                    SapCode = x.SapCode,
                    Name = x.Name,
                    Address = x.Address,
                    SalesGroup = x.SalesGroup,
                    Email = x.Email,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    Branch = x.MasterBranch.Name,
                    Region = x.MasterBranch.MasterRegion.Name,
                    MasterBranchId = x.MasterBranchId,
                    MasterRegionId = x.MasterBranch.MasterRegionId,
                    EmployeeIds = x.EmployeeIds.Select(x => new SalesOfficeEmployeeEmail() { MasterEmployeeId = x.MasterEmployeeId }).ToList(),
                    EditingBy = x.EditingBy,
                    EditingByName = _userRepository.Query().Where(w => w.Id == salesOffice.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault(),
                }).FirstOrDefault();

            return await Task.FromResult(_mapper.Map<MasterSalesOfficeVM>(result));
        }

        /// <summary>
        /// Clears the lock only when the caller is the current holder; with EditingBy 5 and userid
        /// 7 the record is left unchanged.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var salesOffice = _soRepository.GetById(id);
            if (salesOffice.EditingBy == userid)
            {
                salesOffice.EditingBy = null;
                await _soRepository.EditAsync(salesOffice);
                await _soRepository.SaveAsync();
            }
        }

        /// <summary>
        /// Runs one query per branch id and appends the results in the order the ids are given, so
        /// an empty array returns an empty list and a repeated id repeats its offices.
        /// </summary>
        public List<SelectionDataVM> GetDataByBranchIds(int[] branchIds)
        {
            List<SelectionDataVM> result = new List<SelectionDataVM>();
            foreach (var branch in branchIds)
            {
                // Only offices that are active and not deleted can be selected.
                result.AddRange(_soRepository.FindAll(w => !w.IsDelete && w.IsActive && w.MasterBranchId == branch).Select(x => new SelectionDataVM
                {
                    Id = x.Id,
                    Value = x.Name
                }).ToList());
            }
            return result;
        }

        public async Task<PaginationResult<MasterSalesOfficeViewVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // The same non-deleted filter feeds both the total count and the page, so TotalItems
            // counts every matching row, not just the rows on this page.
            var query = _soRepository.Query().Include(m => m.MasterBranch)
                .Where(w => !w.IsDelete);
            var totalItems = query.Count();
            // With pageNumber 3 and pageSize 10, the first 20 rows by descending Id are skipped
            // and the next 10 are returned.
            var items = query.OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new MasterSalesOfficeViewVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    SapCode = x.SapCode,
                    Name = x.Name,
                    Address = x.Address,
                    SalesGroup = x.SalesGroup,
                    Email = x.Email,
                    Branch = x.MasterBranch.Name,
                    Region = x.MasterBranch.MasterRegion.Name,
                    MasterBranchId = x.MasterBranchId,
                    MasterRegionId = x.MasterBranch.MasterRegionId,
                    EmployeeIds = x.EmployeeIds.Select(x=> new SalesOfficeEmployeeEmail() { MasterEmployeeId = x.MasterEmployeeId}).ToList(),
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate!.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate!.Value) : null,
                }).ToList();

            // The requested page number and size are echoed back with the items so callers can
            // work out the page count from TotalItems.
            return await Task.FromResult(new PaginationResult<MasterSalesOfficeViewVM>()
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
    }
}
