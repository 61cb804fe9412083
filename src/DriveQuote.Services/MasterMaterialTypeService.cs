/*
 * Manages material type records through repositories taken from the unit of work: creating,
 * updating, listing with and without paging, and a per-record edit lock kept in EditingBy. Create
 * stamps the creator and time. Modify maps the incoming model and carries creation fields over
 * from the stored record, which it reads through GetDataById without a user id, so no lock is
 * taken there. GetDataById claims a free lock when given a user, and CancelEditingById releases it
 * only for the user who holds it.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterMaterialTypeService : BaseService<MasterMaterialType>, IMasterMaterialTypeService
    {
        private readonly IRepository<MasterMaterialType> _masterMaterialTypeRepository;
        /// <summary>
        /// Used only to resolve the display name of whoever holds a record's edit lock.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterMaterialTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {

            this._masterMaterialTypeRepository = unitOfWork.GetRepository<MasterMaterialType>();
            this._userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }
        /// <summary>
        /// To create Master Material Type
        /// </summary>
        /// <param name="createMasterMaterialTypeVM"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async Task Create(CreateMasterMaterialTypeVM createMasterMaterialTypeVM, int? userid)
        {
            var materialType = _mapper.Map<CreateMasterMaterialTypeVM, MasterMaterialType>(createMasterMaterialTypeVM);
            // A null userid is stored as is, leaving CreatedBy empty.
            materialType.CreatedBy = userid;
            materialType.CreatedDate = DateTime.Now;
            await _masterMaterialTypeRepository.AddAsync(materialType);
            await _masterMaterialTypeRepository.SaveAsync();
        }
        /// <summary>
        /// To Update Master Material Type
        /// </summary>
        /// <param name="editMasterMaterialTypeVM"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async Task Modify(EditMasterMaterialTypeVM editMasterMaterialTypeVM, int? userid)
        {
            MasterMaterialType materialType = _mapper.Map<MasterMaterialType>(editMasterMaterialTypeVM);
            materialType.ModifiedBy = userid;
            // Called without a user id, so reading the stored record here never claims or changes
            // the edit lock.
            var getRes = await GetDataById(editMasterMaterialTypeVM.Id);
            // If no record has this id, the mapped entity goes to EditAsync with whatever creation
            // fields the mapping produced.
            if (getRes != null)
            {
                // The mapped entity replaces the stored row, so the original creator and creation
                // time are copied back before saving.
                materialType.CreatedBy = getRes.CreatedBy;
                materialType.CreatedDate = getRes.CreatedDate;
            }
            await _masterMaterialTypeRepository.EditAsync(materialType);
            await _masterMaterialTypeRepository.SaveAsync();
        }
        /// <summary>
        /// To Get the ALl Master Material Types
        /// </summary>
        /// <returns></returns>
        public async Task<List<ViewMasterMaterialTypeVM>> GetAllData()
        {

            var dateFormatConverter = new DateFormatConverter();
            // Soft-deleted rows are excluded; dates are formatted as text, a null date stays null,
            // and the highest Id comes first.
            var res = _masterMaterialTypeRepository.Query().Where(w => !w.IsDelete)
                 .Select(x => new ViewMasterMaterialTypeVM()
                 {
                     Id = x.Id,
                     IsActive = x.IsActive,
                     Type = x.Type,
                     CommonTermFactor = x.CommonTermFactor,
                     CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                     ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                 }).OrderByDescending(x => x.Id).ToList();
            return res;
        }
        /// <summary>
        /// To Get the ALl Master Material Types with Pagination
        /// </summary>
        /// <returns></returns>
        public async Task<PaginationResult<ViewMasterMaterialTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            var query = _masterMaterialTypeRepository.Query().Where(w => !w.IsDelete);   
            // Counted before paging, so TotalItems covers every non-deleted row rather than just
            // the current page.
            var totalItems = query.Count();          
            // Pages are 1-based and taken after ordering by Id descending, so paging is stable:
            // page 3 with size 10 skips 20 rows and returns rows 21 to 30.
            var items = query.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize)
                 .Select(x => new ViewMasterMaterialTypeVM()
                 {
                     Id = x.Id,
                     IsActive = x.IsActive,
                     Type = x.Type,
                     CommonTermFactor = x.CommonTermFactor,
                     CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                     ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                 }).ToList();
            // The work above runs synchronously; its result is returned as an already completed
            // task.
            return await Task.FromResult(new PaginationResult<ViewMasterMaterialTypeVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
        /// <summary>
        /// To Get the Data By id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<MasterMaterialTypeVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterMaterialTypeRepository.GetById(id);
            // The lock is claimed only when a user id is given, the record exists and nobody holds
            // it. For example, if user 7 opens a free record, EditingBy becomes 7 and is saved; if
            // user 9 opens it afterwards, EditingBy stays 7.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterMaterialTypeRepository.Edit(result);
                    _masterMaterialTypeRepository.Save();
                }
            }
            var materialTypeVM = new MasterMaterialTypeVM();
            // Replaces the instance created on the line above; the check that follows guards the
            // case where the id is not found.
            materialTypeVM = _mapper.Map<MasterMaterialTypeVM>(result);
            if (result != null && materialTypeVM != null)
            {
                // Reports the lock holder as first name, a space and last name, or null when no
                // one holds the lock or the user row is missing.
                materialTypeVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(materialTypeVM);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            // Only the current lock holder can release it; a lock held by another user, or an
            // unknown id, is left as it is without any error.
            var result = _masterMaterialTypeRepository.GetById(id);
            if (result != null && result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterMaterialTypeRepository.EditAsync(result);
                await _masterMaterialTypeRepository.SaveAsync();
            }
        }
    }
}
