/*
 * Manages closing remark records tied to modules through repositories taken from one unit of work,
 * and maps between view models and the entity with AutoMapper. Create and Modify move the module's
 * default flag onto the saved record by first clearing it on an existing default of the same
 * module. GetDataById can claim a record for editing by writing the user id into EditingBy, and
 * CancelEditingById releases that claim only for the same user, so the two are called as a pair
 * around an edit session. The listing methods leave out soft-deleted rows and order them by
 * descending Id.
 */
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class MasterClosingRemarkService : BaseService<MasterClosingRemark>, IMasterClosingRemarkService
    {
        private readonly IRepository<MasterClosingRemark> _masterClosingRemarkRepository;
        private readonly IRepository<User> _userRepository;

        /// <summary>
        /// Both repositories come from the unit of work passed to the base service; _userRepository
        /// is used only to look up the name of the user editing a record.
        /// </summary>
        public MasterClosingRemarkService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterClosingRemarkRepository = unitOfWork.GetRepository<MasterClosingRemark>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task<List<MasterClosingRemarkVM>> GetDataByModule(string moduleName)
        {
            // The module is matched by its name through the Modules navigation, and the query runs
            // synchronously; Task.FromResult only wraps the finished list.
            List <MasterClosingRemark> closingRemarkData = _masterClosingRemarkRepository.Query().Where(x => !x.IsDelete && x.Modules.Name == moduleName).ToList();
            return await Task.FromResult(_mapper.Map<List<MasterClosingRemark>, List<MasterClosingRemarkVM>>(closingRemarkData));
        }

        public async Task Create(CreateMasterClosingRemarkVM masterClosingRemarkVM, int? userid)
        {
            //VM to model mapping
            var closingRemark = _mapper.Map<CreateMasterClosingRemarkVM, MasterClosingRemark>(masterClosingRemarkVM);

            //check if same module name exist with IsDefault==true
            var existingModuleRecord = _masterClosingRemarkRepository.Find(x => x.IsDefault && x.ModulesId == masterClosingRemarkVM.ModulesId);
            // Find does not filter on IsDelete, so a soft-deleted default of the same module also
            // loses its flag, and that change is saved on its own before the new record is added.
            // Example: if record 5 is the default for module 2, creating a default for module 2
            // sets record 5's IsDefault to false and then inserts the new record.
            if (masterClosingRemarkVM.IsDefault && existingModuleRecord is not null)
            {
                existingModuleRecord.IsDefault = false;
                await _masterClosingRemarkRepository.EditAsync(existingModuleRecord);
                await _masterClosingRemarkRepository.SaveAsync();
            }
            // The audit fields are set here and not taken from the view model; CreatedDate uses
            // the server's local time.
            closingRemark.CreatedBy = userid;
            closingRemark.CreatedDate = DateTime.Now;

            //Add model data
            await _masterClosingRemarkRepository.AddAsync(closingRemark);
            await _masterClosingRemarkRepository.SaveAsync();
        }

        public async Task Modify(EditMasterClosingRemarkVM masterClosingRemarkVM, int? userid)
        {
            //VM to model mapping
            var closingRemark = _mapper.Map<EditMasterClosingRemarkVM, MasterClosingRemark>(masterClosingRemarkVM);

            //check if same module name exist with IsDefault==true
            var existingModule = _masterClosingRemarkRepository.Find(x => x.IsDefault && x.ModulesId == masterClosingRemarkVM.ModulesId);
            // The Id check leaves the flag alone when the record being edited is already the
            // module's default, so only a different record loses it.
            if (masterClosingRemarkVM.IsDefault && existingModule is not null && existingModule.Id != masterClosingRemarkVM.Id)
            {
                existingModule.IsDefault = false;
                await _masterClosingRemarkRepository.EditAsync(existingModule);
                await _masterClosingRemarkRepository.SaveAsync();
            }
            // This call passes no user id, so it reads the stored row without claiming it for
            // editing. The creation fields are copied back so the update keeps them; if no row is
            // found they stay as mapped.
            var closingRemarkData = await GetDataById(masterClosingRemarkVM.Id);
            if (closingRemarkData is not null)
            {
                closingRemark.CreatedBy = closingRemarkData.CreatedBy;
                closingRemark.CreatedDate = closingRemarkData.CreatedDate;
            }
            closingRemark.ModifiedBy = userid;

            //Edit model data
            await _masterClosingRemarkRepository.EditAsync(closingRemark);
            await _masterClosingRemarkRepository.SaveAsync();
        }

        public async Task<List<ViewMasterClosingRemarkVM>> GetAllData()
        {
            // The converter is used inside the projection to turn each stored date into a string,
            // and gives null where the stored date is null.
            DateFormatConverter dateFormatConverter = new DateFormatConverter();

            var query = _masterClosingRemarkRepository.Query().Where(x => !x.IsDelete).Select(
                        x => new ViewMasterClosingRemarkVM()
                        {
                            Id = x.Id,
                            IsActive = x.IsActive,
                            ModulesId = x.ModulesId,
                            Remarks = x.Remarks,
                            ModuleName = x.Modules.Name,
                            IsDefault = x.IsDefault,
                            CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                            ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null
                        }
                        ).OrderByDescending(x => x.Id);
            // All non-deleted rows are returned in one list, with the newest Id first and no
            // paging.
            return await Task.FromResult(query.ToList());
        }
        public async Task<PaginationResult<ViewMasterClosingRemarkVM>> GetAllDataByPagination(
            int pageNumber,
            int pageSize,
            int? userId
        )
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();

            var filteredQuery = _masterClosingRemarkRepository.Query().Where(x => !x.IsDelete);

            // The count covers every non-deleted row before paging, so TotalItems is the full
            // total, not the size of the page.
            var totalItems = filteredQuery.Count();

            // pageNumber is one-based. Example: pageNumber 3 with pageSize 10 skips 20 rows and
            // takes the next 10, so the page holds the 21st to 30th rows in descending Id order.
            var data = filteredQuery
                .Select(
                    x => new ViewMasterClosingRemarkVM()
                    {
                        Id = x.Id,
                        IsActive = x.IsActive,
                        ModulesId = x.ModulesId,
                        Remarks = x.Remarks,
                        ModuleName = x.Modules.Name,
                        IsDefault = x.IsDefault,
                        CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                        ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null
                    }
                ).OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .ToList();

            // pageNumber and pageSize are returned exactly as given.
            return await Task.FromResult(new PaginationResult<ViewMasterClosingRemarkVM>
            {
                Items = data,
                TotalItems = totalItems,
                PageNumber = pageNumber,
                PageSize = pageSize,
            });
        }

        public async Task<MasterClosingRemarkByIdVM?> GetDataById(int id, int? userid = null)
        {
            var closingRemarkData = _masterClosingRemarkRepository.GetById(id);
            // With a user id, the record is claimed for that user only if no one holds it; a claim
            // held by someone else is left in place. The caller can see who holds the record
            // through EditingBy and EditingByName, and the claim is saved synchronously before the
            // read below.
            if (userid != null && closingRemarkData != null)
            {
                if(closingRemarkData.EditingBy == null)
                {
                    closingRemarkData.EditingBy = userid;
                    _masterClosingRemarkRepository.Edit(closingRemarkData);
                    _masterClosingRemarkRepository.Save();
                }
            }
            
            // The row is read again through a projection that does not filter out soft-deleted
            // rows, so IsDelete is returned for the caller to check. EditingByName joins first and
            // last name with a space and is null when no user matches. The method returns null
            // when no row has the id.
            return _masterClosingRemarkRepository.Query().Include(x=>x.Modules).Where(w => w.Id == id)
                   .Select(
                        x => new MasterClosingRemarkByIdVM()
                        {
                            Id = x.Id,
                            ModulesId = x.ModulesId,
                            ModuleName = x.Modules.Name,
                            Remarks = x.Remarks,
                            IsDefault = x.IsDefault,
                            IsActive = x.IsActive,
                            IsDelete = x.IsDelete,
                            EditingBy = x.EditingBy,
                            EditingByName = _userRepository.Query().Where(w => w.Id == x.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault(),
                            CreatedBy = x.CreatedBy,
                            CreatedDate = x.CreatedDate,
                            ModifiedBy = x.ModifiedBy,
                            ModifiedDate = x.ModifiedDate,
                        }
                   ).FirstOrDefault();
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var closingRemarkData = _masterClosingRemarkRepository.GetById(id);
            // Only the user who holds the claim can release it; for any other user, or for a
            // missing record, the call does nothing.
            if (closingRemarkData != null && closingRemarkData.EditingBy == userid)
            {
                closingRemarkData.EditingBy = null;
                await _masterClosingRemarkRepository.EditAsync(closingRemarkData);
                await _masterClosingRemarkRepository.SaveAsync();
            }
        }

        public async Task<List<SelectionDataVM>> GetModulesList()
        {
            var modulesList = new List<SelectionDataVM>();
            // Enum.GetValues returns the members sorted by value, so the list follows numeric
            // order, with Id set to each member's number and Value to its name.
            foreach (var remarksModule in (ClosingRemarkModuleEnum[])Enum.GetValues(typeof(ClosingRemarkModuleEnum)))
            {
                modulesList.Add(new SelectionDataVM()
                {
                    Id = (int)remarksModule,
                    Value = remarksModule.ToString(),
                });
            }
            return modulesList;
        }
    }
}
