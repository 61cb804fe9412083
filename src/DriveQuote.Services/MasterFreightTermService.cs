/*
 * Manages freight term records: creating, editing, listing and paging them, plus a simple edit
 * lock held in each record's EditingBy field. Both repositories come from the same unit of work
 * passed to the constructor. Listing and paging read only rows not flagged as deleted and format
 * their dates as text. Fetching a record with a user id claims the lock if it is free,
 * CancelEditingById releases it only for the user holding it, and Modify keeps the original
 * creator and creation date.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterFreightTermService : BaseService<MasterFreightTerm>, IMasterFreightTermService
    {
        #region Global Declaration
        private readonly IRepository<MasterFreightTerm> _freightTermRepository;
        private readonly IRepository<User> _userRepository;
        #endregion

        #region Constructor
        public MasterFreightTermService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _freightTermRepository = unitOfWork.GetRepository<MasterFreightTerm>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        #endregion

        #region Create/Modify/Get
        public async Task Create(CreateMasterFreightTermsVM createMasterFreightTermsVM, int? userid)
        {
            var masterfreightTerm = _mapper.Map<CreateMasterFreightTermsVM, MasterFreightTerm>(createMasterFreightTermsVM);
            // Creation audit fields are set here rather than taken from the incoming model, and
            // the timestamp uses local server time.
            masterfreightTerm.CreatedBy = userid;
            masterfreightTerm.CreatedDate = DateTime.Now;

            await _freightTermRepository.AddAsync(masterfreightTerm);
            await _freightTermRepository.SaveAsync();
        }
        public async Task Modify(EditMasterFreightTermsVM editMasterFreightTermsVM, int? userid)
        {

            // The mapper builds a fresh entity from the edit model, so creation fields the model
            // lacks are restored from the stored record below before saving.
            var masterfreightTerm = _mapper.Map<EditMasterFreightTermsVM, MasterFreightTerm>(editMasterFreightTermsVM);
            masterfreightTerm.ModifiedBy = userid;



            // Called without a user id, so this lookup only reads the record and does not claim
            // the edit lock.
            MasterFreightTermsVM getdata = await GetDataById(editMasterFreightTermsVM.Id);
            if (getdata != null)
            {
                //logical Detail
                masterfreightTerm.CreatedBy = getdata.CreatedBy;
                masterfreightTerm.CreatedDate = getdata.CreatedDate;
            }
            //End



            await _freightTermRepository.EditAsync(masterfreightTerm);
            await _freightTermRepository.SaveAsync();
        }
        public async Task<List<ViewMasterFreightTermsVM>> GetAllData()
        {
            //Code For RevertDateformat 
            DateFormatConverter dateFormatConverter = new DateFormatConverter();

            // Soft-deleted rows are excluded and results are ordered newest first by Id; a null
            // created or modified date stays null instead of being formatted.
            return _freightTermRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterFreightTermsVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                SapCode = x.SapCode,
                Term= x.Term,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null
            }).OrderByDescending(x => x.Id).ToList();
        }

        public async Task<MasterFreightTermsVM> GetDataById(int id, int? userid = null)
        {
            var result = _freightTermRepository.GetById(id);
            // The lock is only claimed when a user id is given and the record exists; if another
            // user already holds it, it is left unchanged and that user's name is still reported.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _freightTermRepository.Edit(result);
                    _freightTermRepository.Save();
                }
            }
            var data = _mapper.Map<MasterFreightTermsVM>(result);
            if (data != null)
            {
                // Builds "First Last" for the lock holder; when EditingBy is null no user matches
                // and the name stays null.
                data.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return data;
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _freightTermRepository.GetById(id);
            // Only the user currently holding the lock can release it; calls from anyone else
            // change nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _freightTermRepository.EditAsync(result);
                await _freightTermRepository.SaveAsync();
            }
        }
        #endregion


        public async Task<PaginationResult<ViewMasterFreightTermsVM>> GetAllDataByPagination(int pageNumber,int pageSize, int? userId)
        {
            //Code For RevertDateformat
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Counted on the same filter as the page query so TotalItems covers all non-deleted
            // rows, not just the current page.
            var count = _freightTermRepository.Query().Where(w => w.IsDelete == false).Count();
            // For pageNumber 3 and pageSize 10 this skips 20 rows and takes the next 10, giving
            // rows 21 to 30 in descending Id order.
            var result = _freightTermRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterFreightTermsVM()
            {
                Id = x.Id,
                IsActive = x.IsActive,
                SapCode = x.SapCode,
                Term = x.Term,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null
            }).OrderByDescending(x => x.Id).Skip((pageNumber-1)*pageSize).Take(pageSize).ToList();
            var results = new PaginationResult<ViewMasterFreightTermsVM>
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = count
            };
            // The page is built synchronously and wrapped in a completed task.
            return await Task.FromResult(results);

        }
    }
}
