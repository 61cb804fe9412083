/*
 * Manages master payment terms records: creating and editing them, listing them whole or by page,
 * and building selection lists filtered by term type. Every read skips soft-deleted rows, and
 * lists show the highest Id first. Records carry a simple edit lock in EditingBy. GetDataById
 * claims the lock when it is given a user, and CancelEditingById releases it for that same user.
 * Changes go through the unit of work's repository and are saved right after each add or edit.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;

namespace PeldaTec.Services
{
    public class MasterPaymentTermsService : BaseService<MasterPaymentTerm>, IMasterPaymentTermsService
    {
        private readonly IRepository<MasterPaymentTerm> _masterPaymentTermsRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        public MasterPaymentTermsService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterPaymentTermsRepository = unitOfWork.GetRepository<MasterPaymentTerm>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        #region Create MasterPaymentTerms
        /// <summary>
        /// Maps the incoming view model to a new entity, then stamps the creator and the server's
        /// local time before adding and saving it.
        /// </summary>
        public async Task Create(CreateMasterPaymentTermsVM createMasterPaymentTermsVM, int? userid)
        {
            var masterPaymentTermsObj = _mapper.Map<MasterPaymentTerm>(createMasterPaymentTermsVM);
            masterPaymentTermsObj.CreatedBy = userid;
            masterPaymentTermsObj.CreatedDate = DateTime.Now;
            await _masterPaymentTermsRepository.AddAsync(masterPaymentTermsObj);
            await _masterPaymentTermsRepository.SaveAsync();
        }
        #endregion  

        #region Edit MasterPaymentTerms
        /// <summary>
        /// Builds a fresh entity from the view model instead of changing a loaded one, so the
        /// creation audit fields would be lost unless they are copied back from the stored record.
        /// </summary>
        public async Task Modify(EditMasterPaymentTermsVM editMasterPaymentTermsVM, int? userid)
        {
            var paymentTerms = _mapper.Map<MasterPaymentTerm>(editMasterPaymentTermsVM);
            paymentTerms.ModifiedBy = userid;
            // Called without a user id, so reading the stored record here never claims the edit
            // lock.
            var masterpaymentTermsObj = await GetDataById(editMasterPaymentTermsVM.Id);
            // If the record is not found, CreatedBy and CreatedDate keep whatever the mapper
            // produced.
            if (masterpaymentTermsObj != null)
            {
                paymentTerms.CreatedBy = masterpaymentTermsObj.CreatedBy;
                paymentTerms.CreatedDate = masterpaymentTermsObj.CreatedDate;
            }
            await _masterPaymentTermsRepository.EditAsync(paymentTerms);
            await _masterPaymentTermsRepository.SaveAsync();
        }
        #endregion

        #region GetAllData For PaymentTerms
        /// <summary>
        /// Returns every row that is not soft-deleted, highest Id first, with dates formatted as
        /// text; the query runs synchronously despite the async signature.
        /// </summary>
        public async Task<List<ViewMasterPaymentTermsVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            var list = _masterPaymentTermsRepository.Query().Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterPaymentTermsVM
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Code = x.Code,
                    SeedingPaymentTermTypeValue = x.SeedingPaymentTermTypeValue,
                    Term = x.Term,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                })
                .OrderByDescending(x => x.Id).ToList();
            return list;
        }
        #endregion

        #region Get MasterPaymentTerms By Id
        /// <summary>
        /// When a user id is given and nobody holds the record, that user claims it and the change
        /// is saved at once. A record already held keeps its current editor. For example, user 5
        /// opening record 9 with EditingBy null sets EditingBy to 5.
        /// </summary>
        public async Task<MasterPaymentTermsVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterPaymentTermsRepository.GetById(id);
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterPaymentTermsRepository.Edit(result);
                    _masterPaymentTermsRepository.Save();
                }
            }
            MasterPaymentTermsVM masterPaymentTermsVM = new MasterPaymentTermsVM();
            masterPaymentTermsVM = _mapper.Map<MasterPaymentTermsVM>(result);
            if (masterPaymentTermsVM != null && result != null)
            {
                // Resolves the lock holder's display name as first and last name joined by a
                // space; the result is null when no user row matches EditingBy.
                masterPaymentTermsVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(masterPaymentTermsVM);
        }
        #endregion

        #region CancelEditingById MasterPaymentTerms
        /// <summary>
        /// Releases the edit lock only if the caller is the one holding it, so a lock held by
        /// another user stays in place.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var masterPaymentTermsObj = _masterPaymentTermsRepository.GetById(id);
            if (masterPaymentTermsObj.EditingBy == userid)
            {
                masterPaymentTermsObj.EditingBy = null;
                await _masterPaymentTermsRepository.EditAsync(masterPaymentTermsObj);
                await _masterPaymentTermsRepository.SaveAsync();
            }
        }
        #endregion

        #region Get MasterPaymentTerms By Payment term type value
        /// <summary>
        /// Builds dropdown entries from active, non-deleted terms of the given type, labelled as
        /// Code then Term, so Code "N30" and Term "Net 30" give "N30 - Net 30".
        /// </summary>
        public List<SelectionDataVM> GetDataByPaymentTermType(string paymentTermType)
        {
            return _masterPaymentTermsRepository.FindAll(x => !x.IsDelete && x.IsActive && x.SeedingPaymentTermTypeValue == paymentTermType)
                .Select(x => new SelectionDataVM { Id = x.Id, Value = x.Code + " - " + x.Term }).ToList();
        }
        #endregion

        #region Get All With Pagination
        /// <summary>
        /// Uses 1-based page numbers: page 3 with size 10 skips 20 rows and takes the next 10.
        /// </summary>
        public async Task<PaginationResult<ViewMasterPaymentTermsVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();

            var query = _masterPaymentTermsRepository.Query().Where(w => w.IsDelete == false);

            // Counts before paging, so TotalItems covers all non-deleted rows rather than only the
            // current page.
            var totalItems = query.Count();

            //Get paginated data
            var list = query.OrderByDescending(x => x.Id)
                            .Skip((pageNumber - 1) * pageSize)
                            .Take(pageSize)
                            .Select(x => new ViewMasterPaymentTermsVM
                            {
                                Id = x.Id,
                                IsActive = x.IsActive,
                                Code = x.Code,
                                SeedingPaymentTermTypeValue = x.SeedingPaymentTermTypeValue,
                                Term = x.Term,
                                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,
                            }).ToList();

            // Return paginated response
            return await Task.FromResult(new PaginationResult<ViewMasterPaymentTermsVM>
            {
                Items = list,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems,
            });
        }
        #endregion
    }
}
