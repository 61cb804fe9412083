/*
 * Manages master attachment type records: it lists the ones not marked deleted, either in full or
 * one page at a time, with the newest Id first. It also loads one record and marks it as being
 * edited by a user, clears that mark, and creates or updates records. Every read and write goes
 * through the two repositories taken from the unit of work in the constructor. The EditingBy field
 * acts as an edit lock: GetDataById sets it when a user id is passed and CancelEditingById clears
 * it. Modify calls GetDataById without a user id to carry the creation audit fields over.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Services.Common;
using DriveQuote.Contracts;

namespace DriveQuote.Services
{
    public class MasterAttachmentTypeService: BaseService<MasterAttachmentType>, IMasterAttachmentTypeService
    {

        private readonly IRepository<MasterAttachmentType> _masterAttachmentTypeRepository;
        private readonly IRepository<User> _userRepository;
        public MasterAttachmentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterAttachmentTypeRepository = unitOfWork.GetRepository<MasterAttachmentType>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task<List<ViewMasterAttachmentTypeVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
			// Soft-deleted rows are left out, and both dates are turned into display strings by
			// the converter, with null kept when a date is missing.
			return _masterAttachmentTypeRepository.Query()
							  .Where(w => w.IsDelete == false)
							  .Select(x => new ViewMasterAttachmentTypeVM()
							  {
                                  Id = x.Id,
                                  IsActive = x.IsActive,
                                  Type = x.Type,
								  CreatedDate = (x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null),
								  ModifiedDate = (x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null),
							  })
							  .OrderByDescending(x => x.Id)
							  .ToList();
		}
        public async Task<PaginationResult<ViewMasterAttachmentTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
			var dateFormatConverter = new DateFormatConverter();
			// The count uses the same IsDelete filter but no paging, so TotalItems covers every
			// matching record and the caller can work out the page count.
			int totalItems = _masterAttachmentTypeRepository.Query()
							  .Where(w => w.IsDelete == false).Count();
			// Sorting comes before Skip so pages do not overlap: with pageNumber 3 and pageSize
			// 10, the first 20 rows are skipped and the next 10 are taken.
			List<ViewMasterAttachmentTypeVM> items = _masterAttachmentTypeRepository.Query()
														.Where(w => w.IsDelete == false)
														.OrderByDescending(x => x.Id)
														.Skip((pageNumber - 1) * pageSize)
														.Take(pageSize)
														.Select(x => new ViewMasterAttachmentTypeVM()
														{
															Id = x.Id,
                                                            IsActive = x.IsActive,
                                                            Type = x.Type,
                                                            CreatedDate = (x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null),
															ModifiedDate = (x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null),
														})
														.ToList();

			return await Task.FromResult(new PaginationResult<ViewMasterAttachmentTypeVM>()
			{
				Items = items,
				PageNumber = pageNumber,
				PageSize = pageSize,
				TotalItems = totalItems
			});
		}

        public async Task<MasterAttachmentTypeVM?> GetDataById(int id, int? userid = null)
        {
			MasterAttachmentType? result = _masterAttachmentTypeRepository.GetById(id);

			// The lock is taken only when a user id is given and nobody holds the record yet, so a
			// record already held by another user keeps its holder.
			if (userid != null && result != null)
			{
				if (!result.EditingBy.HasValue)
				{
					result.EditingBy = userid;
					_masterAttachmentTypeRepository.Edit(result);
					// The lock is saved at once, so other callers see it before they map the
					// record.
					_masterAttachmentTypeRepository.Save();
				}
            }

            MasterAttachmentTypeVM data = _mapper.Map<MasterAttachmentTypeVM>(result);

            if (data != null)
            {
                // When EditingBy is null, no user Id matches it, so EditingByName stays null.
                data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }

            return await Task.FromResult(data);
        }

		public async Task CancelEditingById(int id, int userid)
		{
			MasterAttachmentType result = _masterAttachmentTypeRepository.GetById(id);

            // Only the user who holds the lock can release it; a call from anyone else leaves the
            // record as it is.
            if(result.EditingBy == userid)
            {
				result.EditingBy = null;
				await _masterAttachmentTypeRepository.EditAsync(result);
				await _masterAttachmentTypeRepository.SaveAsync();
			}
		}

        public async Task Create(CreateMasterAttachmentTypeVM createMasterAttachmentTypeVM, int? userid)
        {
            MasterAttachmentType attachmentType = _mapper.Map<MasterAttachmentType>(createMasterAttachmentTypeVM);
            // The creation time is stamped in server local time, not taken from the view model.
            attachmentType.CreatedDate = DateTime.Now;
            attachmentType.CreatedBy = userid;

            await _masterAttachmentTypeRepository.AddAsync(attachmentType);
            await _masterAttachmentTypeRepository.SaveAsync();
        }

        public async Task Modify(EditMasterAttachmentTypeVM editMasterAttachmentTypeVM,int? userid)
        {
            MasterAttachmentType attachmentType = _mapper.Map<MasterAttachmentType>(editMasterAttachmentTypeVM);

            attachmentType.ModifiedBy = userid;
            // No user id is passed, so this lookup takes no edit lock; it only supplies the stored
            // CreatedBy and CreatedDate, so an edit does not replace them with whatever the edit
            // model mapped.
            MasterAttachmentTypeVM? oldattachmentType = await GetDataById(editMasterAttachmentTypeVM.Id);

            if(oldattachmentType != null)
            {
                attachmentType.CreatedBy = oldattachmentType.CreatedBy;
                attachmentType.CreatedDate = oldattachmentType.CreatedDate;
			}

			await _masterAttachmentTypeRepository.EditAsync(attachmentType);
			await _masterAttachmentTypeRepository.SaveAsync();
        }
    }
}
