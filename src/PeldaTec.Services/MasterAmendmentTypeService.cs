/*
 * Manages amendment-type records: it creates and updates them from mapped view models with audit
 * stamps, lists non-deleted rows newest-first (in full or by page), and reads a single row. The
 * EditingBy field acts as a soft editing lock shared by GetDataById and CancelEditingById. A read
 * that passes a user id claims the lock when it is free, and cancel clears it only for the user
 * who holds it. Modify calls GetDataById to carry the original creation stamps forward. Each write
 * is saved as soon as it is made.
 */
using AutoMapper;
using AutoMapper.Execution;
using AutoMapper.Internal;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.Services
{
    public class MasterAmendmentTypeService : BaseService<MasterAmendmentType>, IMasterAmendmentTypeService
    {
        private readonly IRepository<MasterAmendmentType> _masterAmendmentTypeRepository;
        /// <summary>
        /// Read only to turn the lock holder's id into a display name.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterAmendmentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterAmendmentTypeRepository = unitOfWork.GetRepository<MasterAmendmentType>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }
        public async Task Create(CreateMasterAmendmentTypeVM createMasterAmendmentTypeVM, int? userid)
        {
            var amendmentType = _mapper.Map<CreateMasterAmendmentTypeVM, MasterAmendmentType>(createMasterAmendmentTypeVM);
            // CreatedBy stays null when the caller has no user id, and CreatedDate uses the
            // server's local time.
            amendmentType.CreatedBy = userid;
            amendmentType.CreatedDate = DateTime.Now;
            await _masterAmendmentTypeRepository.AddAsync(amendmentType);
            await _masterAmendmentTypeRepository.SaveAsync();
        }
        public async Task Modify(EditMasterAmendmentTypeVM editMasterAmendmentTypeVM, int? userid)
        {
            // The mapped entity is a fresh object without creation stamps, so the lines below copy
            // them from the stored row. The lookup passes no user id, so it never takes the
            // editing lock. If no row matches, the edit goes ahead with the mapped stamps.
            var amendmentType = _mapper.Map<EditMasterAmendmentTypeVM, MasterAmendmentType>(editMasterAmendmentTypeVM);
            amendmentType.ModifiedBy = userid;
            var DtModel = await GetDataById(editMasterAmendmentTypeVM.Id);
            if (DtModel != null)
            {
                amendmentType.CreatedBy = DtModel.CreatedBy;
                amendmentType.CreatedDate = DtModel.CreatedDate;
            }
            await _masterAmendmentTypeRepository.EditAsync(amendmentType);
            await _masterAmendmentTypeRepository.SaveAsync();
        }
        public async Task<List<ViewMasterAmendmentTypeVM>> GetAllData()
        {

            var dateFormatConverter = new DateFormatConverter();
            // Rows flagged IsDelete are excluded. Dates are formatted inside the projection, and
            // sorting by Id descending puts the newest records first.
            return   _masterAmendmentTypeRepository.Query().Where(w=>w.IsDelete==false)
                .Select(x => new ViewMasterAmendmentTypeVM()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    IsAttachmentVerify = x.IsAttachmentVerify,
                    ShortName = x.ShortName,
                    Type = x.Type,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                }
                ).OrderByDescending(x => x.Id).ToList();
        }

        public async Task<PaginationResult<ViewMasterAmendmentTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {

            var dateFormatConverter = new DateFormatConverter();
            // The count uses the same filter as the page query, so TotalItems agrees with the
            // pages.
            var totalItems = _masterAmendmentTypeRepository.Query().Where(w=>w.IsDelete==false).Count();
            // Pages start at 1 and are ordered before Skip so the slices stay stable. For example,
            // pageNumber 3 and pageSize 10 skip 20 rows and return rows 21 to 30. The userId
            // argument is not used.
            var items = _masterAmendmentTypeRepository.Query().Where(w=>w.IsDelete==false).OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterAmendmentTypeVM()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    IsAttachmentVerify = x.IsAttachmentVerify,
                    ShortName = x.ShortName,
                    Type = x.Type,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                }
                ).ToList();
            return await Task.FromResult(new PaginationResult<ViewMasterAmendmentTypeVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
        public async Task<MasterAmendmentTypeVM> GetDataById(int id, int? userid = null)
        {
            MasterAmendmentTypeVM masterAmendmentTypeVM = new MasterAmendmentTypeVM();
            var result = _masterAmendmentTypeRepository.GetById(id);
            // The lock is claimed only when a user id is given, the row exists and no one holds it
            // yet. If another user holds it, the lock is left unchanged and their name is returned
            // instead.
            if (userid.HasValue && result != null)
            {
                if (result != null && !result.EditingBy.HasValue)
                {
                    result.EditingBy = userid;
                    _masterAmendmentTypeRepository.Edit(result);
                    _masterAmendmentTypeRepository.Save();
                }
            }
            masterAmendmentTypeVM = _mapper.Map<MasterAmendmentTypeVM>(result);
            if (result != null && masterAmendmentTypeVM != null)
                masterAmendmentTypeVM.EditingByName=_userRepository.Query().Where(x=>x.Id== result.EditingBy).Select(x=>x.FirstName+" "+ x.LastName  ).FirstOrDefault();
            return await Task.FromResult(masterAmendmentTypeVM);
        
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var DtResult = _masterAmendmentTypeRepository.GetById(id);
            // Only the current holder can release the lock; for any other user the call does
            // nothing.
            if (DtResult.EditingBy == userid)
            {
                DtResult.EditingBy = null;
                await _masterAmendmentTypeRepository.EditAsync(DtResult);
                await _masterAmendmentTypeRepository.SaveAsync();
            }
        }
    }
}
