/*
 * Manages master transporter term records: creating, updating, listing them in full or by page,
 * and a simple per-user editing lock. Rows are soft-deleted, so both list methods keep only rows
 * whose IsDelete flag is false and put the highest id first. GetDataById, when given a user id,
 * claims a free record for that user by setting EditingBy, and CancelEditingById releases the
 * claim only for that same user. Modify reads the stored row through GetDataById so the creation
 * audit fields survive the update.
 */
#region reference,namespace
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
#endregion

namespace DriveQuote.Services;
public class MasterTransporterTermsService : BaseService<MasterTransporterTerm>, IMasterTransporterTermsService
{
    #region Private Varible
    private readonly IRepository<MasterTransporterTerm> _masterTransporterTermsRepository;
    private readonly IRepository<User> _userRepository;
    #endregion

    #region Public Varible
    #endregion

    #region Constructor
    public MasterTransporterTermsService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
    {
        // Both repositories are taken from the unit of work that is also handed to the base
        // service.
        _masterTransporterTermsRepository = unitOfWork.GetRepository<MasterTransporterTerm>();
        _userRepository = unitOfWork.GetRepository<User>();
    }
    #endregion Constructure
    #region Public Methods
    /// <summary>
    ///  This method define for Add Master Transporter Term
    /// </summary>
    /// <param name="createMasterTransporterTermsVM"></param>
    /// <param name="userid"></param>
    public async Task Create(CreateMasterTransporterTermsVM createMasterTransporterTermsVM, int? userid)
    {
        var master = _mapper.Map<MasterTransporterTerm>(createMasterTransporterTermsVM);
        // The creation audit fields are set here, using local server time, not from the view
        // model.
        master.CreatedDate = DateTime.Now;
        master.CreatedBy = userid;
        await _masterTransporterTermsRepository.AddAsync(master);
        await _masterTransporterTermsRepository.SaveAsync();
    }

    /// <summary>
    ///  This method define for Modify Master Transporter Term
    /// </summary>
    /// <param name="editMasterTransporterTermsVM"></param>
    /// <param name="userid"></param>
    public async Task Modify(EditMasterTransporterTermsVM editMasterTransporterTermsVM, int? userid)
    {
        // The mapped entity holds only what the edit view model supplies, so the creation fields
        // are copied from the stored row below; without that, the update would write whatever the
        // mapping left in them.
        var transporter = _mapper.Map<MasterTransporterTerm>(editMasterTransporterTermsVM);
        transporter.ModifiedBy = userid;
        // No user id is passed, so this lookup reads the row without claiming the editing lock.
        var transporterdata = await GetDataById(editMasterTransporterTermsVM.Id);
        // If no stored row is found, the edit still goes ahead with the mapped values alone.
        if (transporterdata != null)
        {
            transporter.CreatedBy = transporterdata.CreatedBy;
            transporter.CreatedDate = transporterdata.CreatedDate;
        }
        await _masterTransporterTermsRepository.EditAsync(transporter);
        await _masterTransporterTermsRepository.SaveAsync();
    }
    /// <summary>
    /// Get All Data Master Transporter Term
    /// </summary>
    /// <returns></returns>
    public async Task<List<ViewMasterTransporterTermsVM>> GetAllData()
    {
        var dateFormatConverter = new DateFormatConverter();
        // Null dates stay null, and the rest are turned into display strings by the converter.
        var transporterTerms = _masterTransporterTermsRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterTransporterTermsVM
        {
            Id = x.Id,
            IsActive = x.IsActive,
            SapCode = x.SapCode,
            Term = x.Term,
            CreatedDate = (x.CreatedDate != null) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
            ModifiedDate = (x.ModifiedDate != null) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
        }).OrderByDescending(x => x.Id).ToList();
        return transporterTerms;
    }

    #region GetDataById
    /// <summary>
    ///  this method use for GetDataById
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task<MasterTransporterTermsVM?> GetDataById(int id, int? userid = default)
    {
        var result = _masterTransporterTermsRepository.GetById(id);
        // The lock is claimed only when a user id is given, the record exists and nobody holds it.
        // For example, user 5 opens a free record and EditingBy becomes 5; user 7 then opens it,
        // EditingBy stays 5, and EditingByName shows user 5's name.
        if (userid != null && result != null)
        {
            if (result.EditingBy == null)
            {
                result.EditingBy = userid;
                _masterTransporterTermsRepository.Edit(result);
                _masterTransporterTermsRepository.Save();
            }
        }
        var data = new MasterTransporterTermsVM();
        // The mapping replaces the new instance, so a missing record leaves data null and the
        // check below skips the name lookup.
        data = _mapper.Map<MasterTransporterTermsVM>(result);
        if (data != null)
            data.EditingByName = _userRepository.Query().Where(x => x.Id == result!.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
        return await Task.FromResult(data);

    }
    #endregion

    /// <summary>
    /// Cancel Master Transporter Term editing by Id and UserId
    /// </summary>
    /// <param name="id">Master Transporter Term Id</param>
    /// <param name="userid">User Id</param>
    public async Task CancelEditingById(int id, int userid)
    {
        var result = _masterTransporterTermsRepository.GetById(id);
        // For a missing record the comparison is false, and another user's lock is never cleared.
        if (result?.EditingBy == userid)
        {
            result.EditingBy = default;
            await _masterTransporterTermsRepository.EditAsync(result);
            await _masterTransporterTermsRepository.SaveAsync();
        }
    }

    public async Task<PaginationResult<ViewMasterTransporterTermsVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
    {
        var dateFormatConverter = new DateFormatConverter();
        var query = _masterTransporterTermsRepository.Query().Where(w => w.IsDelete == false);
        // The count is taken before paging, so TotalItems covers every row that is not deleted.
        var countData = query.Count();
        // Pages start at 1: page 3 with size 10 skips 20 rows and takes the next 10.
        var query1 = query.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterTransporterTermsVM
        {
            Id = x.Id,
            IsActive = x.IsActive,
            SapCode = x.SapCode,
            Term = x.Term,
            CreatedDate = (x.CreatedDate != null) ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
            ModifiedDate = (x.ModifiedDate != null) ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
        }).ToList();
        var paginationResult = await Task.FromResult<PaginationResult<ViewMasterTransporterTermsVM>>(new PaginationResult<ViewMasterTransporterTermsVM>()
        {
            Items = query1,
            PageNumber = pageNumber,
            PageSize = pageSize,
            TotalItems = countData,
        });
        return paginationResult;
    }


    #endregion Public API

    #region Private Method
    #endregion Private Method
}
