/*
 * Manages branch records through repositories taken from one unit of work. It creates and updates
 * branches with audit fields and lists non-deleted branches, either whole or one page at a time,
 * optionally limited to branches mapped to the caller's employee record. GetDataById can claim an
 * edit lock by setting EditingBy to the requesting user when nobody holds it, and
 * CancelEditingById clears that lock only for the same user. Modify reads the stored row through
 * GetDataById to keep the original creation audit values.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace DriveQuote.Services;

public class MasterBranchService : global::Services.Common.BaseService<MasterBranch>, IMasterBranchService
{
    private readonly IRepository<MasterBranch> _masterBranchRepository;
    private readonly IRepository<global::Entities.Models.User> _userRepository;
    private readonly IRepository<global::Entities.Models.Role> _roleRepository;
    private readonly IRepository<MasterEmployee> _employeeRepository;
    private readonly IRepository<MappingEmployeeBranch> _mappingEmployeeBranchRepository;

    public MasterBranchService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
    {
        // Every repository comes from the unit of work passed in here, so their saves go through
        // that shared unit.
        _masterBranchRepository = unitOfWork.GetRepository<MasterBranch>();
        _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        _roleRepository = unitOfWork.GetRepository<global::Entities.Models.Role>();
        _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
        _mappingEmployeeBranchRepository = unitOfWork.GetRepository<MappingEmployeeBranch>();
    }

    public async Task Create(CreateBranchVM createBranchVM, int? userid)
    {
        // Only the creation audit fields are stamped here; the remaining values come from the view
        // model through the AutoMapper profile.
        var newData = _mapper.Map<MasterBranch>(createBranchVM);
        newData.CreatedBy = userid;
        newData.CreatedDate = DateTime.Now;
        await _masterBranchRepository.AddAsync(newData);
        await _masterBranchRepository.SaveAsync();
    }

    public async Task Modify(EditBranchVM editBranchVM, int? userid)
    {
        // The entity is built fresh from the view model rather than loaded, so CreatedBy and
        // CreatedDate would be lost unless they are copied back from the stored row below.
        var branch = _mapper.Map<MasterBranch>(editBranchVM);
        branch.ModifiedBy = userid;

        // GetDataById is called without a user id, so this read never claims the edit lock; if the
        // row is missing, the creation fields stay as mapped.
        var currentData = await GetDataById(editBranchVM.Id);
        if (currentData != null)
        {
            branch.CreatedBy = currentData.CreatedBy;
            branch.CreatedDate = currentData.CreatedDate;
        }

        await _masterBranchRepository.EditAsync(branch);
        await _masterBranchRepository.SaveAsync();
    }

    public async Task<List<ViewBranchVM>> GetAllData(int? userId)
    {
        var dateFormatConverter = new DateFormatConverter();
        // Soft-deleted branches are excluded by the IsDelete flag rather than physical removal.
        var query = _masterBranchRepository.Query().Include(m => m.MasterRegion).Where(w => w.IsDelete == false);

        if (userId.HasValue)
        {
            var currentEmployee = _employeeRepository.Query().Where(e => e.UserId == userId).Select(e => e.Id);
            // When the user has no employee row, FirstOrDefault yields 0, so only branches mapped
            // to employee id 0 pass the filter below.
            var employeeId = currentEmployee.FirstOrDefault();

            query = query.Include(m => m.MappingEmployeeBranch)
                .Where(w => w.MappingEmployeeBranch.Any(e => e.MasterEmployeeId == employeeId));
        }

        // The projection formats both dates as strings and sorts by descending id, so the newest
        // branches come first; ToList runs the query synchronously.
        var query2 = query.Select(x => new ViewBranchVM()
        {
            Id = x.Id,
            IsActive = x.IsActive,
            MasterRegionId = x.MasterRegionId,
            Name = x.Name,
            RegionName = x.MasterRegion.Name,
            CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
            ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
        }).OrderByDescending(x => x.Id).ToList();

        return query2;
    }

    public async Task<MasterBranchVM> GetDataById(int id, int? userid = null)
    {
        // A branch already locked by another user keeps that holder, and the returned EditingBy
        // and EditingByName then show who has it.
        var branch = _masterBranchRepository.GetById(id);
        if (userid.HasValue && branch != null)
        {
            if (branch.EditingBy == null)
            {
                branch.EditingBy = userid;
                _masterBranchRepository.Edit(branch);
                _masterBranchRepository.Save();
            }
        }

        // The row is read again so the region name and the editor's full name can be filled in; if
        // no branch matches, the result is null.
        var result = _masterBranchRepository.Query().Include(m => m.MasterRegion).Where(w => w.Id == id).Select(x => new MasterBranchVM()
        {
            Id = x.Id,
            IsActive = x.IsActive,
            IsDelete = x.IsDelete,
            MasterRegionId = x.MasterRegionId,
            Name = x.Name,
            EditingBy = x.EditingBy,
            EditingByName = _userRepository.Query().Where(u => u.Id == x.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault(),
            RegionName = x.MasterRegion.Name,
            CreatedBy = x.CreatedBy,
            CreatedDate = x.CreatedDate,
            ModifiedBy = x.ModifiedBy,
            ModifiedDate = x.ModifiedDate
        }).FirstOrDefault();

        return await Task.FromResult(result);
    }

    public List<SelectionDataVM> GetDataByRegionIds(int[] regionIds)
    {
        List<SelectionDataVM> resultList = new List<SelectionDataVM>();
        // One query runs per region id, so an empty array gives an empty list and a repeated id
        // adds its branches twice; only active, non-deleted branches are included.
        foreach (int regionId in regionIds)
        {
            var result = _masterBranchRepository.FindAll(w => w.IsDelete == false && w.IsActive == true && w.MasterRegionId == regionId).Select(x => new SelectionDataVM()
            {
                Id = x.Id,
                Value = x.Name
            }).ToList();

            resultList.AddRange(result);
        }

        return resultList;
    }

    public async Task CancelEditingById(int id, int userid)
    {
        var branch = _masterBranchRepository.GetById(id);
        // For a missing branch the null-conditional gives null, which never equals userid, so
        // nothing happens; a lock held by another user is left in place.
        if (branch?.EditingBy == userid)
        {
            branch.EditingBy = null;
            await _masterBranchRepository.EditAsync(branch);
            await _masterBranchRepository.SaveAsync();
        }
    }

    public async Task<PaginationResult<ViewBranchVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
    {
        var dateFormatConverter = new DateFormatConverter();
        var query = _masterBranchRepository.Query().Include(m => m.MasterRegion).Where(w => w.IsDelete == false);

        if (userId.HasValue)
        {
            var currentEmployee = _employeeRepository.Query().Where(e => e.UserId == userId).Select(e => e.Id);
            var employeeId = currentEmployee.FirstOrDefault();

            query = query.Include(m => m.MappingEmployeeBranch)
                .Where(w => w.MappingEmployeeBranch.Any(e => e.MasterEmployeeId == employeeId));
        }

        // The count is taken before Skip and Take, so TotalItems is the full filtered total rather
        // than the size of the page.
        var count = query.Count();
        // For example, pageNumber 3 and pageSize 10 skip 20 rows and return rows 21 to 30 in
        // descending id order.
        var result = query.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize);
        var query2 = result.Select(x => new ViewBranchVM()
        {
            Id = x.Id,
            IsActive = x.IsActive,
            MasterRegionId = x.MasterRegionId,
            Name = x.Name,
            RegionName = x.MasterRegion.Name,
            CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
            ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
        }).ToList();

        // The page is built synchronously and then wrapped in a completed task to fit the async
        // signature.
        return await Task.FromResult(new PaginationResult<ViewBranchVM>()
        {
            Items = query2,
            PageNumber = pageNumber,
            PageSize = pageSize,
            TotalItems = count
        });
    }
}
