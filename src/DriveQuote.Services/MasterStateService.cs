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
using System.Linq.Expressions;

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

    public async Task Create(CreateMasterStateVM createMasterStateVM, int? userid)
    {
      MasterState masterState = this._mapper.Map<CreateMasterStateVM, MasterState>(createMasterStateVM);
      masterState.CreatedBy = userid;
      masterState.CreatedDate = new DateTime?(DateTime.Now);
      await this._masterStateRepository.AddAsync(masterState);
      await this._masterStateRepository.SaveAsync();
    }

    public async Task Modify(EditMasterStateVM editMasterStateVM, int? userid)
    {
      MasterState state = this._mapper.Map<EditMasterStateVM, MasterState>(editMasterStateVM);
      state.ModifiedBy = userid;
      MasterStateVM dataById = await this.GetDataById(editMasterStateVM.Id);
      if ((object) dataById != null)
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
      return (from x in 
      (from w in this._masterStateRepository.Query().Include<MasterState, MasterCountry>((Expression<Func<MasterState, MasterCountry>>) (m => m.MasterCountry))
       where w.IsDelete == false
       select w).Select<MasterState, ViewMasterStateVM>((Expression<Func<MasterState, ViewMasterStateVM>>) (x => new ViewMasterStateVM()
      {
        Id = x.Id,
        IsActive = x.IsActive,
        MasterCountryId = x.MasterCountryId,
        SapCode = x.SapCode,
        Name = x.Name,
        CountryName = x.MasterCountry.Name,
        CreatedDate = x.CreatedDate.HasValue ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : (string) null,
        ModifiedDate = x.ModifiedDate.HasValue ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : (string) null
      }))
 orderby x.Id descending 
 select x).ToList<ViewMasterStateVM>();
    }

    public async Task<PaginationResult<ViewMasterStateVM>> GetAllDataByPagination(
      int pageNumber,
      int pageSize,
      int? userId)
    {
      DateFormatConverter dateFormatConverter = new DateFormatConverter();
      IQueryable<MasterState> source = this._masterStateRepository.Query().Include<MasterState, MasterCountry>((Expression<Func<MasterState, MasterCountry>>) (m => m.MasterCountry)).Where<MasterState>((Expression<Func<MasterState, bool>>) (w => w.IsDelete == false));
      int totalItems = source.Count<MasterState>();
      List<ViewMasterStateVM> items = source.OrderByDescending<MasterState, int>((Expression<Func<MasterState, int>>) (x => x.Id)).Skip<MasterState>((pageNumber - 1) * pageSize).Take<MasterState>(pageSize).Select<MasterState, ViewMasterStateVM>((Expression<Func<MasterState, ViewMasterStateVM>>) (x => new ViewMasterStateVM()
      {
        Id = x.Id,
        IsActive = x.IsActive,
        MasterCountryId = x.MasterCountryId,
        SapCode = x.SapCode,
        Name = x.Name,
        CountryName = x.MasterCountry.Name,
        CreatedDate = x.CreatedDate.HasValue ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : (string) null,
        ModifiedDate = x.ModifiedDate.HasValue ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : (string) null
      })).ToList<ViewMasterStateVM>();
      return await Task.FromResult<PaginationResult<ViewMasterStateVM>>(new PaginationResult<ViewMasterStateVM>()
      {
        Items = items,
        PageNumber = pageNumber,
        PageSize = pageSize,
        TotalItems = totalItems
      });
    }

    public async Task<MasterStateVM> GetDataById(int id, int? userid = null)
    {
      MasterState StateData = this._masterStateRepository.GetById(id);
      if (userid.HasValue && StateData != null)
      {
        int? editingBy = StateData.EditingBy;
        if (!editingBy.HasValue)
        {
          StateData.EditingBy = userid;
          this._masterStateRepository.Edit(StateData);
          this._masterStateRepository.Save();
        }
      }
      return await Task.FromResult<MasterStateVM>(this._masterStateRepository.Query().Include<MasterState, MasterCountry>((Expression<Func<MasterState, MasterCountry>>) (m => m.MasterCountry)).Where<MasterState>((Expression<Func<MasterState, bool>>) (w => w.Id == id)).Select<MasterState, MasterStateVM>((Expression<Func<MasterState, MasterStateVM>>) (x => new MasterStateVM()
      {
        Id = x.Id,
        IsActive = x.IsActive,
        IsDelete = x.IsDelete,
        EditingBy = x.EditingBy,
        EditingByName = this._userRepository.Query().Where<User>(x1 => (int?) x1.Id == x.EditingBy).Select<User, string>(x => x.FirstName + " " + x.LastName).FirstOrDefault<string>(),
        MasterCountryId = x.MasterCountryId,
        SapCode = x.SapCode,
        Name = x.Name,
        CountryName = x.MasterCountry.Name,
        CreatedBy = x.CreatedBy,
        CreatedDate = x.CreatedDate,
        ModifiedBy = x.ModifiedBy,
        ModifiedDate = x.ModifiedDate
      })).FirstOrDefault<MasterStateVM>());
    }

    public async Task CancelEditingById(int id, int userid)
    {
      MasterState masterState = this._masterStateRepository.GetById(id);
      int? editingBy = masterState?.EditingBy;
      int num = userid;
      if (editingBy.GetValueOrDefault() == num & editingBy.HasValue)
      {
        masterState.EditingBy = new int?();
        await this._masterStateRepository.EditAsync(masterState);
        await this._masterStateRepository.SaveAsync();
      }
    }

    public List<SelectionDataVM> GetDataByCountryId(int CountryId)
    {
      return this._masterStateRepository.FindAll((Expression<Func<MasterState, bool>>) (w => w.IsDelete == false && w.IsActive && w.MasterCountryId == CountryId)).Select<MasterState, SelectionDataVM>((Func<MasterState, SelectionDataVM>) (x => new SelectionDataVM()
      {
        Id = x.Id,
        Value = x.SapCode != null ? x.Name + " (" + x.SapCode + ")" : x.Name
      })).ToList<SelectionDataVM>();
    }
  }
}
