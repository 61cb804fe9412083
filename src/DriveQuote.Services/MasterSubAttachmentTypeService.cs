/*
 * Manages sub attachment type records, each linked to a master attachment type, through
 * repositories taken from one unit of work. Create and Modify stamp audit fields before saving.
 * The list, paging and dropdown queries leave out rows whose IsDelete flag is set. The EditingBy
 * column acts as an edit lock: GetDataById claims it for a given user when it is free, and
 * CancelEditingById releases it only for the user who holds it. Modify reads the stored row
 * through GetDataById so the creator fields survive the mapped overwrite.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using Contract.Common;
using Entities.Models;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace DriveQuote.Services
{
    public class MasterSubAttachmentTypeService : BaseService<MasterSubAttachmentType>, IMasterSubAttachmentTypeService
    {
        private readonly IRepository<MasterSubAttachmentType> _masterSubAttachmentTypeRepository;
        private readonly IRepository<User> _userRepository;
        public MasterSubAttachmentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            // The user repository serves only to resolve the editing user's display name in
            // GetDataById.
            _masterSubAttachmentTypeRepository = unitOfWork.GetRepository<MasterSubAttachmentType>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task Create(CreateMasterSubAttachmentTypeVM createMasterSubAttachmentTypeVM, int? userid)
        {
            MasterSubAttachmentType subAttachmentType = _mapper.Map<MasterSubAttachmentType>(createMasterSubAttachmentTypeVM);
            // A null userid is stored as it is. CreatedDate uses the server's local clock.
            subAttachmentType.CreatedBy = userid;
            subAttachmentType.CreatedDate = DateTime.Now;
            await _masterSubAttachmentTypeRepository.AddAsync(subAttachmentType);
            await _masterSubAttachmentTypeRepository.SaveAsync();
        }
        public async Task Modify(EditMasterSubAttachmentTypeVM editMasterSubAttachmentTypeVM, int? userid)
        {
            // The mapper builds a fresh entity, so any field the edit view model does not carry
            // arrives at EditAsync with its mapped value.
            MasterSubAttachmentType subAttachmentType = _mapper.Map<MasterSubAttachmentType>(editMasterSubAttachmentTypeVM);
            subAttachmentType.ModifiedBy = userid;
            // No userid is passed here, so this lookup never claims the edit lock.
            var logUpdateData = await GetDataById(editMasterSubAttachmentTypeVM.Id);
            // The creator fields are copied only when a row with this Id exists. Otherwise they
            // keep whatever the mapping produced.
            if (logUpdateData != null)
            {
                subAttachmentType.CreatedBy = logUpdateData.CreatedBy;
                subAttachmentType.CreatedDate = logUpdateData.CreatedDate;
            }
            await _masterSubAttachmentTypeRepository.EditAsync(subAttachmentType);
            await _masterSubAttachmentTypeRepository.SaveAsync();
        }
        public async Task<List<ViewMasterSubAttachmentTypeVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Newest rows come first by descending Id. A null CreatedDate or ModifiedDate stays
            // null instead of being formatted.
            var result = await _masterSubAttachmentTypeRepository.Query().Include(m => m.MasterAttachmentType).Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterSubAttachmentTypeVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    MasterAttachmentTypeId = x.MasterAttachmentTypeId,
                    Type = x.Type,
                    AttachmentType = x.MasterAttachmentType.Type,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                }).OrderByDescending(x => x.Id).ToListAsync();
            return result;
        }

        public async Task<PaginationResult<ViewMasterSubAttachmentTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            var query = _masterSubAttachmentTypeRepository.Query().Include(m => m.MasterAttachmentType).Where(w => w.IsDelete == false);
            // The count runs on the filtered query before paging, so TotalItems covers every
            // non-deleted row, not just this page.
            var totalItems = query.Count();
            // The skip is derived from the page number. For example, pageNumber 3 with pageSize 10
            // skips 20 rows and takes rows 21 to 30. pageNumber 1 skips none.
            var data = await query.OrderByDescending(x => x.Id)
                   .Skip((pageNumber - 1) * pageSize)
                   .Take(pageSize).Select(x => new ViewMasterSubAttachmentTypeVM
                   {
                       Id = x.Id,
                       IsActive = x.IsActive,
                       MasterAttachmentTypeId = x.MasterAttachmentTypeId,
                       Type = x.Type,
                       AttachmentType = x.MasterAttachmentType.Type,
                       CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                       ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                   }).ToListAsync();
            return new PaginationResult<ViewMasterSubAttachmentTypeVM>
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };
        }
        public async Task<MasterSubAttachmentTypeVM?> GetDataById(int id, int? userid = null)
        {
            var subAttachmentTypeData = _masterSubAttachmentTypeRepository.GetById(id);
            // The lock is claimed only when a user id is given, the row exists and no one holds it
            // yet. If another user already holds it, nothing is changed, and the result carries
            // that user's id and name.
            if (userid != null && subAttachmentTypeData != null)
            {
                if (subAttachmentTypeData.EditingBy == null)
                {
                    subAttachmentTypeData.EditingBy = userid;
                    _masterSubAttachmentTypeRepository.Edit(subAttachmentTypeData);
                    // The claim is saved before the query below runs, so the returned EditingBy
                    // already reflects it.
                    _masterSubAttachmentTypeRepository.Save();
                }
            }
            // Unlike the list queries, this lookup does not filter on IsDelete, so deleted rows
            // can still be fetched by Id.
            var result = await _masterSubAttachmentTypeRepository.Query().Include(m => m.MasterAttachmentType).Where(w => w.Id == id)
                .Select(x => new MasterSubAttachmentTypeVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    IsDelete = x.IsDelete,
                    EditingBy = x.EditingBy,
                    EditingByName = _userRepository.Query().Where(w => w.Id == x.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault(),
                    MasterAttachmentTypeId = x.MasterAttachmentTypeId,
                    Type = x.Type,
                    AttachmentType = x.MasterAttachmentType.Type,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate
                }).FirstOrDefaultAsync();
            return result;
        }
        public List<SelectionDataVM> GetDataByAttachmentTypeId(int attachmentTypeId)
        {
            // Only active, non-deleted rows of the given master type are returned, as Id and Type
            // pairs for selection lists.
            var result = _masterSubAttachmentTypeRepository.FindAll(w => w.IsDelete == false && w.IsActive == true && w.MasterAttachmentTypeId == attachmentTypeId).Select(x => new SelectionDataVM
            {
                Id = x.Id,
                Value = x.Type
            }).ToList();

            return result;
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var data = _masterSubAttachmentTypeRepository.GetById(id);
            // The lock is released only by the user holding it. Any other caller, or a missing
            // row, leaves the data unchanged without an error.
            if (data != null && data.EditingBy == userid)
            {
                data.EditingBy = null;
                await _masterSubAttachmentTypeRepository.EditAsync(data);
                await _masterSubAttachmentTypeRepository.SaveAsync();
            }
        }
    }
}
