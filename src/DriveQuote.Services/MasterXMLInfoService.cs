/*
 * Provides create, update, listing and lookup for MasterXMLInfo records, plus a per-record edit
 * lock kept in EditingBy. Both repositories come from the unit of work passed to the base service.
 * GetDataById claims the lock for a given user if no one holds it, and CancelEditingById releases
 * it only for the user who holds it. Modify calls GetDataById without a user, so it reads the
 * stored creation audit fields without taking the lock. Both listings skip soft-deleted rows and
 * return the highest Id first.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Services.Common;

namespace DriveQuote.Services
{
    public class MasterXMLInfoService : BaseService<MasterXMLInfo>, IMasterXMLInfoService
    {
        private readonly Contract.Common.IRepository<MasterXMLInfo> _masterXMLInfoRepository;
        private readonly Contract.Common.IRepository<global::Entities.Models.User> _userRepository;
        public MasterXMLInfoService(Contract.Common.IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterXMLInfoRepository = unitOfWork.GetRepository<MasterXMLInfo>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
        }

        public async Task Create(CreateMasterXMLInfoVM createMasterXMLInfoVM, int? userid)
        {
            var result = _mapper.Map<CreateMasterXMLInfoVM, MasterXMLInfo>(createMasterXMLInfoVM);
            result.CreatedBy = userid;
            // CreatedDate uses local server time, not UTC.
            result.CreatedDate = DateTime.Now;
            await _masterXMLInfoRepository.AddAsync(result);
            await _masterXMLInfoRepository.SaveAsync();
        }

        public async Task Modify(EditMasterXMLInfoVM editMasterXMLInfoVM, int? userid)
        {
            // The mapper builds a new entity from the edit model, which carries no creation audit
            // values, so the stored row is read to copy them back before saving. If no row has
            // this Id, they stay as mapped.
            var xmlInfo = _mapper.Map<EditMasterXMLInfoVM, MasterXMLInfo>(editMasterXMLInfoVM);
            xmlInfo.ModifiedBy = userid;
            var data = await GetDataById(editMasterXMLInfoVM.Id);
            if (data != null)
            {
                xmlInfo.CreatedBy = data.CreatedBy;
                xmlInfo.CreatedDate = data.CreatedDate;
            }
            await _masterXMLInfoRepository.EditAsync(xmlInfo);
            await _masterXMLInfoRepository.SaveAsync();
        }

        public async Task<List<ViewMasterXMLInfoVM>> GetAllData()
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            // CreatedDate and ModifiedDate become formatted strings, or stay null when the stored
            // value is null.
            var data = _masterXMLInfoRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterXMLInfoVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Description = x.Description,
                Code=x.Code,               
                Priority = x.Priority,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,               
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,               
            }).OrderByDescending(x => x.Id).ToList();

            return data;
        }       

        public async Task<PaginationResult<ViewMasterXMLInfoVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();
            var query = _masterXMLInfoRepository.Query().Where(w => w.IsDelete == false);
            // The count is taken before paging, so TotalItems covers every non-deleted row, not
            // just this page.
            var totalItems = query.Count();
            // Ordering comes before Skip so that pages are stable; for example, pageNumber 3 with
            // pageSize 10 skips 20 rows and returns rows 21 to 30.
            var data = query.OrderByDescending(x => x.Id).Skip((pageNumber - 1) * pageSize).Take(pageSize).Select(x => new ViewMasterXMLInfoVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Description = x.Description,
                Code = x.Code,                
                Priority = x.Priority,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null,
            }).ToList();

            // All work above runs synchronously, and Task.FromResult only wraps the finished
            // result.
            return await Task.FromResult(new PaginationResult<ViewMasterXMLInfoVM>
            {
                Items = data,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }

        public async Task<MasterXMLInfoVM?> GetDataById(int id, int? userid = null)
        {
            var result = _masterXMLInfoRepository.GetById(id);


            // The lock is claimed only when a user is given and nobody holds it yet. If another
            // user holds it, it is left unchanged, and EditingByName reports that holder. The
            // claim is saved at once.
            if (userid.HasValue && result != null)
            {
                if (result.EditingBy is null)
                {
                    result.EditingBy = userid;
                    _masterXMLInfoRepository.Edit(result);
                    _masterXMLInfoRepository.Save();
                }
            }
            var response = _mapper.Map<MasterXMLInfoVM>(result);
            if (response != null && result != null)
            {
                // The name joins the holder's FirstName and LastName. It is null when EditingBy
                // matches no user, including when nobody holds the lock.
                response.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(response);
        }

        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterXMLInfoRepository.GetById(id);
            // Only the lock holder can clear EditingBy. A call from any other user changes
            // nothing.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterXMLInfoRepository.EditAsync(result);
                await _masterXMLInfoRepository.SaveAsync();
            }
        }
    }
}
