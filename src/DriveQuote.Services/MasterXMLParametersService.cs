/*
 * Manages MasterXMLParameters records through a repository from the unit of work. It creates and
 * modifies records with audit fields, lists rows not flagged as deleted in descending id order
 * (all at once or one page at a time), and loads a single record by id. Loading with a user id
 * also takes an edit claim by setting EditingBy when no one holds it, and CancelEditingById
 * releases that claim only for the same user. The user repository is used only to look up the
 * claim holder's display name.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Entities.Models;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using Entities.Models;

namespace DriveQuote.Services
{
    public class MasterXMLParametersService : BaseService<MasterXMLParameters>, IMasterXMLParametersService
    {
        private readonly IRepository<MasterXMLParameters> _masterXMLParametersRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterXMLParametersService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterXMLParametersRepository = unitOfWork.GetRepository<MasterXMLParameters>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        #region Crud Operations

        /// <summary>
        /// Stamps CreatedDate with local server time and CreatedBy with the caller's id, which may
        /// be null, then saves at once.
        /// </summary>
        public async Task Create(CreateMasterXMLParametersVM createMasterXMLParametersVM, int? userid)
        {
            var mappedRecord = _mapper.Map<CreateMasterXMLParametersVM, MasterXMLParameters>(createMasterXMLParametersVM);
            mappedRecord.CreatedDate = DateTime.Now;
            mappedRecord.CreatedBy = userid;

            await _masterXMLParametersRepository.AddAsync(mappedRecord);
            await _masterXMLParametersRepository.SaveAsync();
        }

        /// <summary>
        /// Builds a new entity from the edit model and hands it to EditAsync in place of the stored
        /// row, so the creation audit values must be copied back from the existing record.
        /// </summary>
        public async Task Modify(EditMasterXMLParametersVM editMasterXMLParametersVM, int? userid)
        {
            var xmlParameter = _mapper.Map<EditMasterXMLParametersVM, MasterXMLParameters>(editMasterXMLParametersVM);
            xmlParameter.ModifiedBy = userid;

            // Called without a user id, so this lookup never sets EditingBy. If no record has this
            // id, CreatedBy and CreatedDate keep whatever the mapper produced.
            var existingRecord = await GetDataById(editMasterXMLParametersVM.Id);
            if (existingRecord != null)
            {
                xmlParameter.CreatedBy = existingRecord.CreatedBy;
                xmlParameter.CreatedDate = existingRecord.CreatedDate;
            }

            await _masterXMLParametersRepository.EditAsync(xmlParameter);
            await _masterXMLParametersRepository.SaveAsync();
        }

        public async Task<List<ViewMasterXMLParametersVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Rows with IsDelete set are excluded. Null dates stay null instead of being
            // formatted.
            var data = _masterXMLParametersRepository.Query()
                .Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterXMLParametersVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Description = x.Description,
                    ConditionalColumn = x.ConditionalColumn,
                    IsPerformOperation = x.IsPerformOperation,
                    MainColumn = x.MainColumn,
                    MainColumnValue = x.MainColumnValue,
                    Operation = x.Operation,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                })
                .OrderByDescending(x=>x.Id)
                .ToList();
            return data;
        }

        public async Task<PaginationResult<ViewMasterXMLParametersVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            var query = _masterXMLParametersRepository.Query()
                .Where(w => w.IsDelete == false);

            // Counted on the filtered query before Skip and Take, so TotalItems is the total
            // across all pages, not the size of this page.
            var totalCount = query.Count();
            // Page numbers start at 1. For example, pageNumber 3 with pageSize 10 skips 20 rows
            // and returns the 21st to 30th rows in descending id order.
            var data = query.OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterXMLParametersVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Description = x.Description,
                    ConditionalColumn = x.ConditionalColumn,
                    IsPerformOperation = x.IsPerformOperation,
                    MainColumn = x.MainColumn,
                    MainColumnValue = x.MainColumnValue,
                    Operation = x.Operation,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                })
                .ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterXMLParametersVM>
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalCount
            });
        }

        public async Task<MasterXMLParametersVM> GetDataById(int id, int? userid = null)
        {
            var result = this._masterXMLParametersRepository.GetById(id);
            // The claim is taken only when a user id is supplied and the record exists.
            if (userid.HasValue && result != null)
            {
                // If another user already holds the claim, it is left unchanged. The caller sees
                // who holds it through EditingByName.
                if (result.EditingBy is null)
                {
                    result.EditingBy = userid;
                    _masterXMLParametersRepository.Edit(result);
                    _masterXMLParametersRepository.Save();
                }
            }
            var viewModel = _mapper.Map<MasterXMLParametersVM>(result);
            if (viewModel != null && result != null)
            {
                // Resolves the holder's name as first name, a space, then last name. When
                // EditingBy is null, no user matches and the name is null.
                viewModel.EditingByName = _userRepository.Query()
                    .Where(x => x.Id == result.EditingBy)
                    .Select(x => x.FirstName + " " + x.LastName)
                    .FirstOrDefault();
            }
            return await Task.FromResult(viewModel);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = this._masterXMLParametersRepository.GetById(id);
            // Only the user who holds the claim can clear it. For a missing record or any other
            // user, the call does nothing.
            if (result != null && result.EditingBy == userid)
            {

                result.EditingBy = null;
                await _masterXMLParametersRepository.EditAsync(result);
                await _masterXMLParametersRepository.SaveAsync();
            }
        }
        #endregion
    }
}
