using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using User = Entities.Models.User;

namespace DriveQuote.Services
{
    /// <summary>
    /// Manages master document types and a simple edit lock kept in EditingBy, which holds the id
    /// of the user currently editing a row.
    /// </summary>
    public class MasterDocumentTypeService : BaseService<MasterDocumentType>, IMasterDocumentTypeService
    {
        private readonly Contract.Common.IRepository<MasterDocumentType> _masterDocumentTypeRepository;
        private readonly Contract.Common.IRepository<User> _userRepository;

        public MasterDocumentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterDocumentTypeRepository = unitOfWork.GetRepository<MasterDocumentType>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// Created doucument type by admin
        /// This will create document type 
        /// </summary>
        /// <param name="createMasterDocumentTypeVM">The ViewModel containing details of the document type to be created.</param>
        /// <param name="userid">The ID of the user.</param>
        /// <returns>Task representing the asynchronous operation.</returns>
        public async Task Create(CreateMasterDocumentTypeVM createMasterDocumentTypeVM, int? userid)
        {
            var documentType = _mapper.Map<MasterDocumentType>(createMasterDocumentTypeVM);
            documentType.CreatedBy = userid;
            documentType.CreatedDate = DateTime.Now;
            await _masterDocumentTypeRepository.AddAsync(documentType);
            await _masterDocumentTypeRepository.SaveAsync();

        }

        /// <summary>
        /// Modify doucument type by admin
        /// This will update document type 
        /// </summary>
        /// <param name="editMasterDocumentTypeVM">The ViewModel containing details of the document type to be eidt.</param>
        /// <param name="userid">The ID of the user.</param>
        /// <returns>Task representing the asynchronous operation.</returns>
        public async Task Modify(EditMasterDocumentTypeVM editMasterDocumentTypeVM, int? userid)
        {
            // The view model is mapped into a new entity, so every field it does not carry has to
            // be copied back from the stored row before saving.
            var documentType = _mapper.Map<MasterDocumentType>(editMasterDocumentTypeVM);
            documentType.ModifiedBy = userid;
            // No user id is passed, so this lookup never claims or changes the edit lock.
            var existing = await GetDataById(editMasterDocumentTypeVM.Id);
            if (existing != null)
            {
                // Keeps the original creator and creation date from being overwritten by the
                // mapped values. If no row with this id exists, they stay as mapped.
                documentType.CreatedBy = existing.CreatedBy;
                documentType.CreatedDate = existing.CreatedDate;
            }
            await _masterDocumentTypeRepository.EditAsync(documentType);
            await _masterDocumentTypeRepository.SaveAsync();
        }

        /// <summary>
        ///Get document Type By Id
        ///This will return document type details
        /// </summary>
        /// <param name="id">The document type ID of the document type to help in getting the appropriate document type.</param>
        /// <param name="userid">The ID of the user.</param>
        /// <returns>The view model containing document type details.</returns>
        public async Task<MasterDocumentTypeVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterDocumentTypeRepository.GetById(id);
            if (userid != null && result != null)
            {
                // The first caller with a user id claims the lock. A lock held by someone else is
                // left in place, and the claim is saved at once.
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterDocumentTypeRepository.Edit(result);
                    _masterDocumentTypeRepository.Save();
                }
            }
            var getDataById = _mapper.Map<MasterDocumentTypeVM>(result);
            if (getDataById != null && result != null)
            {
                // Gives "FirstName LastName" of the lock holder. It is null when nobody holds the
                // lock or no matching user exists.
                getDataById.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(getDataById);
        }

        /// <summary>
        /// Get all document type without pagination
        /// The method will give all document 
        /// </summary>
        /// <returns>All document type of type Mastar document view model class.</returns>
        public async Task<List<ViewMasterDocumentTypeVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Soft-deleted rows are skipped, highest id first, and a null date stays null instead
            // of being formatted.
            return  _masterDocumentTypeRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterDocumentTypeVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Type = x.Type, 
                CreatedDate = (x.CreatedDate != null) ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = (x.ModifiedDate != null) ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
            }).OrderByDescending(x => x.Id).ToList();
        }

        /// <summary>
        /// Get all document type with pagination
        /// The method will give paginatied document 
        /// </summary>
        /// <returns>Pagenation document type of type Mastar document view model class.</returns>
        public async Task<PaginationResult<ViewMasterDocumentTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter=new DateFormatConverter();
            // Ordering comes before Skip/Take so pages do not overlap. pageNumber is 1-based: page
            // 3 with size 10 skips 20 rows and returns rows 21–30.
            var items = _masterDocumentTypeRepository.Query().Where(w=>w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterDocumentTypeVM
            {
                Id = x.Id,
                IsActive = x.IsActive,  
                Type = x.Type,
                CreatedDate = (x.CreatedDate != null) ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = (x.ModifiedDate != null) ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
            }).ToList();
            // Counts every non-deleted row, not just this page, so callers can work out the number
            // of pages.
            var totalItems = _masterDocumentTypeRepository.Query().Where(w => w.IsDelete == false).Count();
            return await Task.FromResult(new PaginationResult<ViewMasterDocumentTypeVM>
            {
                Items = items,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        /// <summary>  
        /// Canceling the editing of master document type by id.
        /// This method cancel the editing of master document type
        /// </summary>  
        /// <param name="id">The id of editing by Id.</param> 
        /// <param name="userid">The id of userid.</param> 
        public async Task CancelEditingById(int id,int userid)
        {
            var result = _masterDocumentTypeRepository.GetById(id);
            // Only the current lock holder can release it. For any other user nothing changes.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterDocumentTypeRepository.EditAsync(result);
                await _masterDocumentTypeRepository.SaveAsync();
            }
        }
    }
}
