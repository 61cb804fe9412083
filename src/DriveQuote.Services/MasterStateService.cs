/*
 * Manages state master records: creating and editing them with audit fields, listing non-deleted
 * states with their country names, and building state selection lists for a country. Reads and
 * writes go through the state repository from the unit of work, and the user repository is used
 * only to look up the display name of whoever holds a record's edit lock. Opening a record with a
 * user id claims that edit lock, and CancelEditingById releases it again.
 */
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using AutoMapper;
using Contract.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
using Microsoft.EntityFrameworkCore;

#nullable disable
namespace DriveQuote.Services
{
  public class MasterStateService : BaseService<MasterState>, IMasterStateService, IBaseService<MasterState>
  {
    private readonly IRepository<MasterState> _masterStateRepository;
    private readonly IRepository<User> _userRepository;

    public MasterStateService(IUnitOfWork unitOfWork, IMapper mapper)
      : base(unitOfWork, mapper)
    {
      this._masterStateRepository = unitOfWork.GetRepository<MasterState>();
      this._userRepository = unitOfWork.GetRepository<User>();
    }

    /// <summary>
    /// Records the caller and the current local time as the creator, then adds and saves the record
    /// in one step.
    /// </summary>
    public async Task Create(CreateMasterStateVM createMasterStateVM, int? userid)
    {
      MasterState masterState = this._mapper.Map<CreateMasterStateVM, MasterState>(createMasterStateVM);
      masterState.CreatedBy = userid;
      masterState.CreatedDate = DateTime.Now;
      await this._masterStateRepository.AddAsync(masterState);
      await this._masterStateRepository.SaveAsync();
    }

    /// <summary>
    /// Reads the stored record first so that its original creator and creation time replace
    /// whatever the mapping produced. No user id is passed to GetDataById here, so this lookup
    /// never claims the edit lock. If the record is not found, the mapped audit values are saved
    /// unchanged.
    /// </summary>
    public async Task Modify(EditMasterStateVM editMasterStateVM, int? userid)
    {
      MasterState state = this._mapper.Map<EditMasterStateVM, MasterState>(editMasterStateVM);
      state.ModifiedBy = userid;
      MasterStateVM dataById = await this.GetDataById(editMasterStateVM.Id);
      if (dataById != null)
      {
        state.CreatedBy = dataById.CreatedBy;
        state.CreatedDate = dataById.CreatedDate;
      }
      await this._masterStateRepository.EditAsync(state);
      await this._masterStateRepository.SaveAsync();
    }

    public async Task<List<ViewMasterStateVM>> GetAllData()
    {
      DateFormatConverter dateFormatConverter = new DateFormatConverter();
      // Sorting happens after the projection, so the newest Id comes first in the list.
      return (from x in 
      (from w in this._masterStateRepository.Query().Include(m => m.MasterCountry)
       where w.IsDelete == false
       select w).Select(x => new ViewMasterStateVM()
      {
        Id = x.Id,
        IsActive = x.IsActive,
        MasterCountryId = x.MasterCountryId,
        SapCode = x.SapCode,
        Name = x.Name,
        CountryName = x.MasterCountry.Name,
        CreatedDate = x.CreatedDate.HasValue ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
        ModifiedDate = x.ModifiedDate.HasValue ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
      })
 orderby x.Id descending 
 select x).ToList();
    }

    public async Task<PaginationResult<ViewMasterStateVM>> GetAllDataByPagination(
      int pageNumber,
      int pageSize,
      int? userId)
    {
      DateFormatConverter dateFormatConverter = new DateFormatConverter();
      IQueryable<MasterState> source = this._masterStateRepository.Query().Include(m => m.MasterCountry).Where(w => w.IsDelete == false);
      // The count is taken before paging, so TotalItems covers every non-deleted state and not
      // just the rows on the current page.
      int totalItems = source.Count();
      // Page numbers start at 1. For example, pageNumber 3 with pageSize 10 skips 20 rows and
      // returns rows 21 to 30.
      List<ViewMasterStateVM> items = source.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterStateVM()
      {
        Id = x.Id,
        IsActive = x.IsActive,
        MasterCountryId = x.MasterCountryId,
        SapCode = x.SapCode,
        Name = x.Name,
        CountryName = x.MasterCountry.Name,
        CreatedDate = x.CreatedDate.HasValue ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
        ModifiedDate = x.ModifiedDate.HasValue ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
      }).ToList();
      return await Task.FromResult(new PaginationResult<ViewMasterStateVM>()
      {
        Items = items,
        PageNumber = pageNumber,
        PageSize = pageSize,
        TotalItems = totalItems
      });
    }

    /// <summary>
    /// When a user id is given and no one is editing the record, the lock is claimed and saved
    /// before the record is read. A lock held by another user is left in place, and the returned
    /// EditingBy shows who holds it.
    /// </summary>
    public async Task<MasterStateVM> GetDataById(int id, int? userid = null)
    {
      MasterState StateData = this._masterStateRepository.GetById(id);
      if (userid.HasValue && StateData != null)
      {
        if (!StateData.EditingBy.HasValue)
        {
          StateData.EditingBy = userid;
          this._masterStateRepository.Edit(StateData);
          this._masterStateRepository.Save();
        }
      }
      return await Task.FromResult(this._masterStateRepository.Query().Include(m => m.MasterCountry).Where(w => w.Id == id).Select(x => new MasterStateVM()
      {
        Id = x.Id,
        IsActive = x.IsActive,
        IsDelete = x.IsDelete,
        EditingBy = x.EditingBy,
        EditingByName = this._userRepository.Query().Where(u => u.Id == x.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault(),
        MasterCountryId = x.MasterCountryId,
        SapCode = x.SapCode,
        Name = x.Name,
        CountryName = x.MasterCountry.Name,
        CreatedBy = x.CreatedBy,
        CreatedDate = x.CreatedDate,
        ModifiedBy = x.ModifiedBy,
        ModifiedDate = x.ModifiedDate
      }).FirstOrDefault());
    }

    /// <summary>
    /// Clears the lock only when this user holds it. For a missing record, the null-conditional
    /// comparison is false and nothing is saved.
    /// </summary>
    public async Task CancelEditingById(int id, int userid)
    {
      MasterState masterState = this._masterStateRepository.GetById(id);
      if (masterState?.EditingBy == userid)
      {
        masterState.EditingBy = null;
        await this._masterStateRepository.EditAsync(masterState);
        await this._masterStateRepository.SaveAsync();
      }
    }

    public List<SelectionDataVM> GetDataByCountryId(int CountryId)
    {
      // Lists only active, non-deleted states. The Func cast makes the label projection run in
      // memory over FindAll's result. For example, Name "North" with SapCode "N1" gives "North
      // (N1)", and a null SapCode gives just "North".
      return this._masterStateRepository.FindAll(w => w.IsDelete == false && w.IsActive && w.MasterCountryId == CountryId).Select((Func<MasterState, SelectionDataVM>) (x => new SelectionDataVM()
      {
        Id = x.Id,
        Value = x.SapCode != null ? x.Name + " (" + x.SapCode + ")" : x.Name
      })).ToList();
    }
  }
}
