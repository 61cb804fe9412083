/*
 * Manages payment term bindings, each tying a discount range to a master payment term, through
 * repositories taken from one unit of work. It creates, modifies, lists, pages and fetches single
 * records, and keeps a per-record editing lock in EditingBy. GetDataById claims that lock for a
 * user when nobody holds it, and CancelEditingById releases it only for the holder. Modify calls
 * GetDataById without a user id, so it reads the stored record without claiming the lock and
 * copies its creation audit fields. Both list methods leave out soft-deleted rows and put the
 * highest Id first.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using DriveQuote.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Entities.ViewModel;

namespace DriveQuote.Services
{
    public class MasterPaymentTermBindingService : BaseService<MasterPaymentTermBinding>, IMasterPaymentTermBindingService
    {
        private readonly IRepository<MasterPaymentTermBinding> _masterPaymentTermBindingRepository;
        /// <summary>
        /// Used only to turn the EditingBy user id into a display name in GetDataById.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;

        public MasterPaymentTermBindingService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterPaymentTermBindingRepository = unitOfWork.GetRepository<MasterPaymentTermBinding>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        /// <summary>
        /// Maps the view model, stamps the given user and the local time as creator, then adds the
        /// entity and saves it.
        /// </summary>
        public async Task Create(CreateMasterPaymentTermBindingVM createMasterPaymentTermBindingVM, int? userid)
        {
            var masterPaymentTermBinding = _mapper.Map<CreateMasterPaymentTermBindingVM, MasterPaymentTermBinding>(createMasterPaymentTermBindingVM);
            masterPaymentTermBinding.CreatedBy = userid;
            masterPaymentTermBinding.CreatedDate = DateTime.Now;
            await _masterPaymentTermBindingRepository.AddAsync(masterPaymentTermBinding);
            await _masterPaymentTermBindingRepository.SaveAsync();
        }

        /// <summary>
        /// The mapped entity replaces the stored one as a whole, so the creation fields are copied
        /// from the current record to keep them from being overwritten. If no record matches, they
        /// stay as mapped.
        /// </summary>
        public async Task Modify(EditMasterPaymentTermBindingVM editMasterPaymentTermBindingVM, int? userid)
        {
            var paymentTermBinding = _mapper.Map<EditMasterPaymentTermBindingVM, MasterPaymentTermBinding>(editMasterPaymentTermBindingVM);
            paymentTermBinding.ModifiedBy = userid;
            // No user id is passed here, so this lookup never claims or changes the editing lock.
            var existingBinding = await GetDataById(editMasterPaymentTermBindingVM.Id);
            if (existingBinding != null)
            {
                paymentTermBinding.CreatedBy = existingBinding.CreatedBy;
                paymentTermBinding.CreatedDate = existingBinding.CreatedDate;
            }
            await _masterPaymentTermBindingRepository.EditAsync(paymentTermBinding);
            await _masterPaymentTermBindingRepository.SaveAsync();
        }

        /// <summary>
        /// The entire non-deleted set is loaded with ToList. Dates go through the local converter
        /// inside the projection, so they come back as formatted values, or null when unset.
        /// </summary>
        public async Task<List<ViewMasterPaymentTermBindingVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();

            var viewMasterPaymentTermBindingVMs = _masterPaymentTermBindingRepository.Query().Include(m => m.MasterPaymentTerm).Where(w => w.IsDelete == false).Select(x=> new ViewMasterPaymentTermBindingVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                MinDiscountRange = x.MinDiscountRange,
                MaxDiscountRange = x.MaxDiscountRange,
                MasterPaymentTermId = x.MasterPaymentTermId,
                PaymentTerm = x.MasterPaymentTerm.Term,
                SeedingPaymentTermTypeValue = x.SeedingPaymentTermTypeValue,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
            }).OrderByDescending(x => x.Id).ToList();
            return viewMasterPaymentTermBindingVMs;
        }
        /// <summary>
        /// When a user id is given and the record exists with no lock holder, that user is saved as
        /// EditingBy before the read. For example, if record 5 is unlocked and user 7 calls,
        /// EditingBy becomes 7. If user 9 then calls, the lock stays 7 and the result names user 7,
        /// so the caller can see who holds it.
        /// </summary>
        public async Task<GetMasterPaymentTermBindingVM> GetDataById(int id, int? userid = null)
        {
            var paymentTermData = _masterPaymentTermBindingRepository.GetById(id);
            if (userid.HasValue && paymentTermData != null)
            {
                if (!paymentTermData.EditingBy.HasValue)
                {
                    paymentTermData.EditingBy = userid;
                    _masterPaymentTermBindingRepository.Edit(paymentTermData);
                    _masterPaymentTermBindingRepository.Save();
                }
            }
            // Returns null for a missing or soft-deleted id. EditingByName is built as first name,
            // space, last name, and is null when no user matches EditingBy.
            var masterTermBindingVM = await Task.FromResult(_masterPaymentTermBindingRepository.Query().Include(m => m.MasterPaymentTerm).Where(w => w.IsDelete == false && w.Id == id).Select(x => new GetMasterPaymentTermBindingVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                IsDelete = x.IsDelete,
                EditingBy = x.EditingBy,
                EditingByName = _userRepository.Query().Where(u => u.Id == x.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault(),
                MinDiscountRange = x.MinDiscountRange,
                MaxDiscountRange = x.MaxDiscountRange,
                MasterPaymentTermId = x.MasterPaymentTermId,
                PaymentTerm = x.MasterPaymentTerm.Term,
                SeedingPaymentTermTypeValue = x.SeedingPaymentTermTypeValue,
                CreatedBy = x.CreatedBy,
                CreatedDate = x.CreatedDate
            }).FirstOrDefault());
            return masterTermBindingVM;
        }

        /// <summary>
        /// For a missing record the null-conditional gives null, which never equals userid, so
        /// nothing changes. A lock held by another user is also left untouched.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var paymentTermData = _masterPaymentTermBindingRepository.GetById(id);
            if (paymentTermData?.EditingBy == userid)
            {
                paymentTermData.EditingBy = null;
                await _masterPaymentTermBindingRepository.EditAsync(paymentTermData);
                await _masterPaymentTermBindingRepository.SaveAsync();
            }
        }

        public async Task<PaginationResult<ViewMasterPaymentTermBindingVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();

            var query = _masterPaymentTermBindingRepository.Query().Include(m => m.MasterPaymentTerm).Where(w => w.IsDelete == false);
            // Counted before paging, so TotalItems covers every non-deleted row, not just the rows
            // on this page.
            var totalItems = query.Count();

            // Skip uses (pageNumber - 1) * pageSize. With pageNumber 3 and pageSize 10, it skips
            // 20 rows and takes 10, giving rows 21–30 in descending Id order.
            var paginatedMasterTermBindingVMs = query
                .OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterPaymentTermBindingVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    MinDiscountRange = x.MinDiscountRange,
                    MaxDiscountRange = x.MaxDiscountRange,
                    MasterPaymentTermId = x.MasterPaymentTermId,
                    PaymentTerm = x.MasterPaymentTerm.Term,
                    SeedingPaymentTermTypeValue = x.SeedingPaymentTermTypeValue,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                })
                .ToList();

            var paginationResult = new PaginationResult<ViewMasterPaymentTermBindingVM>
            {
                Items = paginatedMasterTermBindingVMs,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            };

            // The result is already computed, so it is returned as a completed task.
            return await Task.FromResult(paginationResult);
        }
    }
}
