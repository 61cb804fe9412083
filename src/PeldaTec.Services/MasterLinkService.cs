/*
 * Stores and reads MasterLink records through repositories taken from a unit of work, using
 * AutoMapper to turn view models into entities and back. Create and Modify take the file name and
 * path from a separate file view model. Modify copies the creation audit values from the stored
 * record, which it reads through GetDataById. GetDataById also claims a record for editing: when a
 * user id is given and no one holds the record, it saves that user in EditingBy, and
 * CancelEditingById clears the claim only for that same user. Both listing methods skip
 * soft-deleted rows and show the highest Id first, with dates as formatted strings.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;


namespace PeldaTec.Services
{
    public class MasterLinkService : BaseService<MasterLink>, IMasterLinkService
    {
        /// <summary>
        /// Both repositories come from the unit of work passed to the constructor.
        /// </summary>
        private readonly IRepository<MasterLink> _masterLinkRepository;
        private readonly IRepository<User> _userRepository;
        public MasterLinkService(IUnitOfWork unitOfWork, IMapper mapper) :
            base(unitOfWork, mapper)
        {
            _masterLinkRepository = unitOfWork.GetRepository<MasterLink>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        /// <summary>
        /// CreatedDate uses local server time. CreatedBy stays null when no user id is passed.
        /// </summary>
        public async Task Create(CreateMasterLinkVM createMasterLinkVM, int? userid, MasterLinkFileVM linkFileVM)
        {
            var model = _mapper.Map<MasterLink>(createMasterLinkVM);
            model.CreatedDate = DateTime.Now;
            model.CreatedBy = userid;
            model.FileName = linkFileVM.FileName;
            model.FilePath = linkFileVM.FilePath;
            await _masterLinkRepository.AddAsync(model);
            await _masterLinkRepository.SaveAsync();
        }


        public async Task Modify(EditMasterLinkVM editMasterLinkVM, int? userid, MasterLinkFileVM linkFileVM)
        {
            var model = _mapper.Map<MasterLink>(editMasterLinkVM);
            model.ModifiedBy = userid;
            model.FileName = linkFileVM.FileName;
            model.FilePath = linkFileVM.FilePath;
            // Passing userid here means that, if no one holds the record, this user claims it and
            // the claim is saved before the edit itself.
            var masterLinkById = await GetDataById(editMasterLinkVM.Id, userid);
            // If no stored record is found, CreatedBy and CreatedDate keep whatever the mapper
            // produced from the edit model.
            if (masterLinkById != null)
            {
                model.CreatedBy = masterLinkById.CreatedBy;
                model.CreatedDate = masterLinkById.CreatedDate;

            }
            await _masterLinkRepository.EditAsync(model);
            await _masterLinkRepository.SaveAsync();
        }


        public async Task<List<MasterLinkVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // Task.FromResult only wraps the result: ToList runs the query synchronously. The null
            // checks keep a missing date as null rather than formatting it.
            var model = await Task.FromResult(_masterLinkRepository.Query().Where(w => w.IsDelete == false).Select
                  (x => new MasterLinkVM
                  {
                      Id = x.Id,
                      IsActive = x.IsActive,
                      Name = x.Name,
                      FileName = x.FileName,
                      FilePath = x.FilePath,
                      ReferenceLink = x.ReferenceLink,
                      SeedingLinkCategoryValue = x.SeedingLinkCategoryValue,
                      SeedingLinkTypeValue = x.SeedingLinkTypeValue,
                      CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                      ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,

                  }).OrderByDescending(x => x.Id).ToList());
            return model;
        }

        public async Task<PaginationResult<MasterLinkVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // The total counts every row that is not deleted, whatever the page, so callers can
            // work out the page count.
            int total = _masterLinkRepository.Query().Where(w => w.IsDelete == false).Count();
            // Rows are ordered before Skip so that pages stay consistent. For example, pageNumber
            // 3 with pageSize 10 skips 20 rows and returns rows 21 to 30.
            var model = await Task.FromResult(_masterLinkRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select
                  (x => new MasterLinkVM
                  {
                      Id = x.Id,
                      IsActive = x.IsActive,
                      Name = x.Name,
                      FileName = x.FileName,
                      FilePath = x.FilePath,
                      ReferenceLink = x.ReferenceLink,
                      SeedingLinkCategoryValue = x.SeedingLinkCategoryValue,
                      SeedingLinkTypeValue = x.SeedingLinkTypeValue,
                      CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                      ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null,

                  }).ToList());
            return await Task.FromResult(new PaginationResult<MasterLinkVM>
            {
                Items = model,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = total
            });

        }

        public async Task<MasterLinkByIdVM> GetDataById(int id, int? userid = null)
        {
            MasterLinkByIdVM masterLinkByIdVM = new MasterLinkByIdVM();
            var result = _masterLinkRepository.GetById(id);
            // The claim is only taken when EditingBy is empty. If another user already holds the
            // record, nothing changes, and EditingByName below names that user.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterLinkRepository.Edit(result);
                    _masterLinkRepository.Save();
                }
            }
            masterLinkByIdVM = _mapper.Map<MasterLinkByIdVM>(result);
            if (masterLinkByIdVM != null && result != null)
            {
                // This builds the editor's name as first name, a space, then last name. When
                // EditingBy is null, no user matches and the name is null.
                masterLinkByIdVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(masterLinkByIdVM);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var entity = _masterLinkRepository.GetById(id);
            // Only the user who holds the claim can release it. For any other user, nothing is
            // written.
            if(entity.EditingBy == userid)
            {
                entity.EditingBy = null;
                await _masterLinkRepository.EditAsync(entity);
                await _masterLinkRepository.SaveAsync();
            }
            
        }
    }
}
