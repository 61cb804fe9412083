/*
 * Stores and reads amendment type detail records, each tied to a parent amendment type, and keeps
 * a simple per-record edit lock. List and selection reads skip soft-deleted rows. Each read
 * projects into view models with the parent type's name. GetDataById with a user id also claims
 * the lock by writing that user to EditingBy. CancelEditingById releases it only for the user who
 * holds it. Modify calls GetDataById without a user id, so it never takes the lock, and copies the
 * stored creation audit fields onto the mapped entity.
 */
using DriveQuote.Entities.Models;
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DriveQuote.Services.Common;

namespace DriveQuote.Services
{
    public class MasterAmendmentTypeDetailService
       : BaseService<MasterAmendmentTypeDetail>, IMasterAmendmentTypeDetailService
    {
        /// <summary>
        /// Both repositories come from the same unit of work passed to the constructor, so reads of
        /// details and of users go through it.
        /// </summary>
        private readonly IRepository<MasterAmendmentTypeDetail> _masterAmendmentTypeDetailRepository;
        private readonly IRepository<User> _userRepository;
        public MasterAmendmentTypeDetailService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterAmendmentTypeDetailRepository = unitOfWork.GetRepository<MasterAmendmentTypeDetail>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        /// <summary>
        /// Stamps the creator and the server's local time over whatever the mapping produced, then
        /// adds and saves.
        /// </summary>
        public async Task Create(CreateMasterAmendmentTypeDetailVM createMasterAmendmentTypeDetailVM, int? userid)
        {
            var amendmentTypeDetail = _mapper.Map<MasterAmendmentTypeDetail>(createMasterAmendmentTypeDetailVM);
            amendmentTypeDetail.CreatedBy = userid;
            amendmentTypeDetail.CreatedDate = DateTime.Now;
            await _masterAmendmentTypeDetailRepository.AddAsync(amendmentTypeDetail);
            await _masterAmendmentTypeDetailRepository.SaveAsync();
        }

        public async Task Modify(EditMasterAmendmentTypeDetailVM editMasterAmendmentTypeDetailVM, int? userid)
        {
            // The mapper builds a new entity from the edit model rather than loading the stored
            // row, so stored values the model doesn't carry must be copied back by hand.
            var amendmentTypeDetail = _mapper.Map<MasterAmendmentTypeDetail>(editMasterAmendmentTypeDetailVM);
            amendmentTypeDetail.ModifiedBy = userid;
            // Passing no user id here means this re-read only fetches the row and never claims the
            // edit lock.
            var masterAmendmentTypeDetailVM = await GetDataById(editMasterAmendmentTypeDetailVM.Id);
            // If the id has no stored row, CreatedBy and CreatedDate keep whatever the mapping
            // produced.
            if (masterAmendmentTypeDetailVM != null)
            {
                amendmentTypeDetail.CreatedBy = masterAmendmentTypeDetailVM.CreatedBy;
                amendmentTypeDetail.CreatedDate = masterAmendmentTypeDetailVM.CreatedDate;
            }
            await _masterAmendmentTypeDetailRepository.EditAsync(amendmentTypeDetail);
            await _masterAmendmentTypeDetailRepository.SaveAsync();
        }

        /// <summary>
        /// Runs synchronously despite the async signature. Rows are ordered newest Id first, and
        /// dates are formatted to strings in the projection, with null dates staying null.
        /// </summary>
        public async Task<List<ViewMasterAmendmentTypeDetailVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            var query = _masterAmendmentTypeDetailRepository
                      .Query().Include(m => m.MasterAmendmentType).Where(w => w.IsDelete == false)
                      .Select(x => new ViewMasterAmendmentTypeDetailVM
                      {
                          Id = x.Id,
                          IsActive = x.IsActive,
                          MasterAmendmentTypeId = x.MasterAmendmentTypeId,
                          Type = x.Type,
                          Comment = x.Comment,
                          ShortName = x.ShortName,
                          CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                          ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
                          AmendmentType = x.MasterAmendmentType.Type
                      })
                      .OrderByDescending(x => x.Id);
            return query.ToList();
        }

        /// <summary>
        /// Pages are 1-based. For example, page 3 with size 10 skips 20 rows and returns rows 21 to
        /// 30 in descending Id order.
        /// </summary>
        public async Task<PaginationResult<ViewMasterAmendmentTypeDetailVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId )
        {
            var dateFormatConverter = new DateFormatConverter();
            var query = _masterAmendmentTypeDetailRepository
                      .Query().Include(m => m.MasterAmendmentType).Where(w => w.IsDelete == false);
            // Counts every non-deleted row before paging, so TotalItems is the full total rather
            // than the size of this page.
            var totalItems = query.Count();
            var items = query.OrderByDescending(w => w.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize)
                                          .Select(x => new ViewMasterAmendmentTypeDetailVM
                                          {
                                              Id = x.Id,
                                              IsActive = x.IsActive,
                                              MasterAmendmentTypeId = x.MasterAmendmentTypeId,
                                              Type = x.Type,
                                              Comment = x.Comment,
                                              ShortName = x.ShortName,
                                              CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                                              ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
                                              AmendmentType = x.MasterAmendmentType.Type
                                          }).ToList();
            // The result is already computed; Task.FromResult only wraps it to fit the async
            // signature.
            return await Task.FromResult(new PaginationResult<ViewMasterAmendmentTypeDetailVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        /// <summary>
        /// Returns null when no row has this id. The result includes soft-deleted rows, since this
        /// query has no IsDelete filter.
        /// </summary>
        public async Task<MasterAmendmentTypeDetailVM> GetDataById(int id, int? userid = null)
        {
            var amendmentTypeDetail = _masterAmendmentTypeDetailRepository.GetById(id);
            // The lock is only claimed when a user id is given and no one holds the record yet. If
            // another user holds it, EditingBy stays unchanged and the returned EditingBy and
            // EditingByName show that holder.
            if (userid != null && amendmentTypeDetail != null)
            {
                if (amendmentTypeDetail.EditingBy == null)
                {
                    amendmentTypeDetail.EditingBy = userid;
                    _masterAmendmentTypeDetailRepository.Edit(amendmentTypeDetail);
                    _masterAmendmentTypeDetailRepository.Save();
                }
            }
            // EditingByName is looked up in the user table from the EditingBy of the entity loaded
            // above. It is first name, a space and last name, or null when no user matches.
            var query = _masterAmendmentTypeDetailRepository
                      .Query().Include(m => m.MasterAmendmentType).Where(w => w.Id == id)
                      .Select(x => new MasterAmendmentTypeDetailVM
                      {
                          Id = x.Id,
                          IsActive = x.IsActive,
                          IsDelete = x.IsDelete,
                          EditingBy = x.EditingBy,
                          EditingByName = _userRepository.Query().Where(x => x.Id == amendmentTypeDetail.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault(),
                          MasterAmendmentTypeId = x.MasterAmendmentTypeId,
                          Type = x.Type,
                          Comment = x.Comment,
                          ShortName = x.ShortName,
                          AmendmentType = x.MasterAmendmentType.Type,
                          CreatedBy =x.CreatedBy,
                          CreatedDate =x.CreatedDate,
                       
                      });

            return await Task.FromResult(query.FirstOrDefault());
        }

        /// <summary>
        /// Returns Id and Type pairs of active, non-deleted details under the given amendment type,
        /// for selection lists. An unknown type id gives an empty list.
        /// </summary>
        public List<SelectionDataVM> GetDataByAmendmentTypeId(int amendmentTypeId)
        {
            var amendmentTypeDetails = _masterAmendmentTypeDetailRepository.FindAll(w => w.IsDelete == false && w.IsActive == true && w.MasterAmendmentTypeId == amendmentTypeId)
                                     .Select(x => new SelectionDataVM()
                                     {
                                         Id = x.Id,
                                         Value = x.Type
                                     }).ToList();

            return amendmentTypeDetails;
        }

        /// <summary>
        /// Releases the edit lock only when the caller is its current holder. For another user, or
        /// when nothing is locked, the record is left as it is and nothing is saved.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var editData = _masterAmendmentTypeDetailRepository.GetById(id);
            if (editData.EditingBy == userid)
            {
                editData.EditingBy = null;
                await _masterAmendmentTypeDetailRepository.EditAsync(editData);
                await _masterAmendmentTypeDetailRepository.SaveAsync();
            }
        }
    }
}
