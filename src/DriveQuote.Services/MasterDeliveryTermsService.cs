/*
 * Manages delivery-term master records through repositories taken from one unit of work, and uses
 * AutoMapper to map between view models and the MasterDeliveryTerm entity. Create and Modify stamp
 * audit fields and save at once. Modify reads the stored record through GetDataById to keep its
 * creation stamp. GetDataById also acts as an edit lock: given a user id, it claims the record's
 * EditingBy field if that field is free, and CancelEditingById releases it only for the same user.
 * Both listing methods return rows not flagged as deleted, highest id first, with dates formatted
 * as strings.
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
    public class MasterDeliveryTermsService : BaseService<MasterDeliveryTerm>, IMasterDeliveryTermsService
    {
        private readonly IRepository<MasterDeliveryTerm> _masterDeliveryTermsRepository;
        /// <summary>
        /// Used only to look up the display name of the user recorded in EditingBy.
        /// </summary>
        private readonly IRepository<global::Entities.Models.User> _userRepository;

        public MasterDeliveryTermsService(IUnitOfWork unitOfWork, IMapper mapper)
                : base(unitOfWork, mapper)
        {
            _masterDeliveryTermsRepository = unitOfWork.GetRepository<MasterDeliveryTerm>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        public async Task Create(CreateMasterDeliveryTermsVM createMasterDeliveryTermsVM, int? userid)
        {
            MasterDeliveryTerm deliveryTerm = _mapper.Map<MasterDeliveryTerm>(createMasterDeliveryTermsVM);

            // CreatedBy stays null when no user id is passed, and the timestamp is the server's
            // local time.
            deliveryTerm.CreatedBy = userid;
            deliveryTerm.CreatedDate = DateTime.Now;

            await _masterDeliveryTermsRepository.AddAsync(deliveryTerm);
            await _masterDeliveryTermsRepository.SaveAsync();
        }

        public async Task Modify(EditMasterDeliveryTermsVM editMasterDeliveryTermsVM, int? userid)
        {
            MasterDeliveryTerm deliveryTerm = _mapper.Map<MasterDeliveryTerm>(editMasterDeliveryTermsVM);
            deliveryTerm.ModifiedBy = userid;

            // No user id is passed here, so this read does not claim the edit lock.
            var getdeliveryTermsById = await GetDataById(editMasterDeliveryTermsVM.Id);

            // If no stored record matches the id, the creation fields keep whatever the mapping
            // produced.
            if (getdeliveryTermsById != null)
            {
                deliveryTerm.CreatedBy = getdeliveryTermsById.CreatedBy;
                deliveryTerm.CreatedDate = getdeliveryTermsById.CreatedDate;
            }

            await _masterDeliveryTermsRepository.EditAsync(deliveryTerm);
            await _masterDeliveryTermsRepository.SaveAsync();
        }

        public async Task<List<ViewMasterDeliveryTermsVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // The method contains no await, so the query runs synchronously when ToList is called
            // and the method returns an already completed task.
            var deliveryTerms = _masterDeliveryTermsRepository.Query().Where(w => !w.IsDelete)
               .Select(x => new ViewMasterDeliveryTermsVM
               {
                   Id = x.Id,
                   IsActive = x.IsActive,
                   SapCode = x.SapCode,
                   Term = x.Term,
                   CreatedDate = x.CreatedDate != default ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                   ModifiedDate = x.ModifiedDate != default ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
               }).OrderByDescending(x => x.Id).ToList();

            return deliveryTerms;
        }

        public async Task<MasterDeliveryTermsVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterDeliveryTermsRepository.GetById(id);
            // The lock is taken only when a user id is given, the record exists and no one holds
            // it yet. If another user holds it, EditingBy is left unchanged.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterDeliveryTermsRepository.Edit(result);
                    _masterDeliveryTermsRepository.Save();
                }
            }

            var data = _mapper.Map<MasterDeliveryTermsVM>(result);
            if (data != null && result != null)
            {
                // Builds the name as first name, a space, then last name. It is null when
                // EditingBy is null or matches no user, so a caller can see who holds the record.
                data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => (x.FirstName + " " + x.LastName)).FirstOrDefault();
            }
            return await Task.FromResult(data);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterDeliveryTermsRepository.GetById(id);

            // Only the user who holds the lock can release it. A call from any other user changes
            // nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;

                await _masterDeliveryTermsRepository.EditAsync(result);
                await _masterDeliveryTermsRepository.SaveAsync();
            }
        }

        public async Task<PaginationResult<ViewMasterDeliveryTermsVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            var query = _masterDeliveryTermsRepository.Query()
                .Where(w => !w.IsDelete);
            // The count is taken before paging, so TotalItems covers every non-deleted row, not
            // just the current page.
            var totalItems = query.Count();

            // Sorting before Skip keeps pages stable. For example, pageNumber 3 with pageSize 10
            // skips 20 rows and returns rows 21 to 30 by descending id.
            var items = query
                .OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterDeliveryTermsVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    SapCode = x.SapCode,
                    Term = x.Term,
                    CreatedDate = x.CreatedDate != default ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != default ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                }).ToList();

            return await Task.FromResult(new PaginationResult<ViewMasterDeliveryTermsVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
    }
}
