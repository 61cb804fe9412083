/*
 * Manages master sales tax records through one unit of work: creating, editing, listing and
 * fetching them, plus a simple edit lock kept in each record's EditingBy field. When given a user
 * id, GetDataById claims that lock for the user if no one holds it. CancelEditingById releases the
 * lock, but only for the user who holds it. Modify calls GetDataById without a user id, so it
 * reads the stored row without claiming the lock.
 */
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using AutoMapper;
using DriveQuote.Services.Common;
using Services.Common;

namespace DriveQuote.Services
{
    public class MasterSalesTaxService : BaseService<MasterSalesTax>, IMasterSalesTaxService
    {
        private readonly IRepository<MasterSalesTax> _masterSalesTaxRepository;
        private readonly IRepository<User> _userRepository;
        public MasterSalesTaxService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            // Both repositories come from the unit of work passed to the constructor, so they
            // share its save scope.
            _masterSalesTaxRepository = unitOfWork.GetRepository<MasterSalesTax>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        /// <summary>
        /// To create the new masterSalesTax
        /// </summary>
        /// <param name="createMasterSalesTaxVM"></param>
        /// <param name="userid"></param>
        /// <returns></returns>

        public async Task Create(CreateMasterSalesTaxVM createMasterSalesTaxVM, int? userid)
        {
            var mastersalestax = _mapper.Map<CreateMasterSalesTaxVM, MasterSalesTax>(createMasterSalesTaxVM);
            // CreatedBy stays null when no user id is given, and CreatedDate is the server's local
            // time.
            mastersalestax.CreatedBy = userid;
            mastersalestax.CreatedDate = DateTime.Now;
            await _masterSalesTaxRepository.AddAsync(mastersalestax);
            await _masterSalesTaxRepository.SaveAsync();
        }

        /// <summary>
        /// To modify the existing masterSalesTax
        /// </summary>
        /// <param name="editMasterSalesTaxVM"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async Task Modify(EditMasterSalesTaxVM editMasterSalesTaxVM, int? userid)
        {
            var SalesTax = _mapper.Map<EditMasterSalesTaxVM, MasterSalesTax>(editMasterSalesTaxVM);
            SalesTax.ModifiedBy = userid;
            // The mapped entity is a fresh object, so CreatedBy and CreatedDate are copied from
            // the stored row to keep the creation audit values when the edit is saved.
            var updatedata = await GetDataById(editMasterSalesTaxVM.Id);
            if (updatedata != null)
            {
                SalesTax.CreatedBy = updatedata.CreatedBy;
                SalesTax.CreatedDate = updatedata.CreatedDate;
            }
            await _masterSalesTaxRepository.EditAsync(SalesTax);
            await _masterSalesTaxRepository.SaveAsync();
        }
        /// <summary>
        /// To get the list of all masterSalesTax
        /// </summary>
        /// <returns></returns>
        public async Task<List<ViewMasterSalesTaxVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Only rows whose IsDelete is false are listed, highest Id first, and ToList runs the
            // query. Dates become formatted strings, and a null date stays null.
            var response = _masterSalesTaxRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterSalesTaxVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Type = x.Type,
                CreatedDate = (x.CreatedDate != null) ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = (x.ModifiedDate != null) ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null
            })
                                         .OrderByDescending(x => x.Id).ToList();
            return response;
        }

        /// <summary>
        /// To get the masterSalesTax by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<MasterSalesTaxVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterSalesTaxRepository.GetById(id);
            // The lock is claimed only when both a user id and a row exist, and it is saved
            // straight away. For example, with EditingBy null and userid 7, EditingBy becomes 7. A
            // later call with userid 9 leaves it at 7.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterSalesTaxRepository.Edit(result);
                    _masterSalesTaxRepository.Save();
                }
            }

            var viewdata = _mapper.Map<MasterSalesTaxVM>(result);

            if (viewdata != null && result != null)
            {
                // This is the lock holder's first and last name joined by a space. It is null when
                // no user matches, for example when EditingBy is null.
                viewdata.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            // All work above is synchronous, and Task.FromResult wraps the result for the async
            // signature.
            return await Task.FromResult(viewdata);
        }
        /// <summary>
        /// To cancel the editing of any taxcode if for any reason user doesn't want to save or make any chnages
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterSalesTaxRepository.GetById(id);
            // Only the holder can release the lock. A call from any other user id changes and
            // saves nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterSalesTaxRepository.EditAsync(result);
                await _masterSalesTaxRepository.SaveAsync();
            }            
        }
    }
}
