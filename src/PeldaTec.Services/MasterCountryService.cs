/*
 * Manages country master records through repositories from one unit of work: creating, editing,
 * listing, paging and fetching them. Lists and pages skip soft-deleted rows and turn dates into
 * formatted strings. GetDataById also acts as an edit claim: given a user id, it marks an
 * unclaimed record as being edited by that user. CancelEditingById releases that claim only for
 * the same user. Modify reads the stored record through GetDataById without a user id, so it takes
 * no claim, and uses it to keep the original creation stamp.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.Services
{
    public class MasterCountryService : BaseService<MasterCountry>, IMasterCountryService
    {
        private readonly IRepository<MasterCountry> _masterCountryRepository;
        private readonly IRepository<User> _userRepository;
        public MasterCountryService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterCountryRepository = unitOfWork.GetRepository<MasterCountry>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        public async Task Create(CreateMasterCountryVM createMasterCountryVM, int? userid)
        {
            var country = _mapper.Map<MasterCountry>(createMasterCountryVM);
            // Creation time is the server's local time. CreatedBy stays null when no user id is
            // passed.
            country.CreatedDate = DateTime.Now;
            country.CreatedBy = userid;
            await _masterCountryRepository.AddAsync(country);
            await _masterCountryRepository.SaveAsync();
        }
        public async Task Modify(EditMasterCountryVM editMasterCountryVM, int? userid)
        {
            // The mapped entity replaces the stored row, so the creation fields are copied from
            // the stored record below. If no record is found, they keep whatever the mapping
            // produced.
            var country = _mapper.Map<MasterCountry>(editMasterCountryVM);
            country.ModifiedBy = userid;
            var result = await GetDataById(editMasterCountryVM.Id);
            if (result != null)
            {
                country.CreatedBy = result.CreatedBy;
                country.CreatedDate = result.CreatedDate;
            }
            await _masterCountryRepository.EditAsync(country);
            await _masterCountryRepository.SaveAsync();
        }
        public async Task<List<ViewMasterCountryVM>> GetAllData()
        {

            var dateFormatConverter = new DateFormatConverter();
            // Only rows with IsDelete false are returned, highest Id first. The null checks keep a
            // missing date as null instead of formatting it.
            var result = _masterCountryRepository.Query().Where(w => w.IsDelete == false)
                .Select(x => new ViewMasterCountryVM()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                }).OrderByDescending(x => x.Id).ToList();
            return result;
        }
        public async Task<PaginationResult<ViewMasterCountryVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // This count uses the same filter as the page query, so TotalItems covers every page
            // and not only the current one.
            var totalItems = _masterCountryRepository.Query().Where(w => w.IsDelete == false).Count();
            // Page numbers start at 1: page 3 with size 10 skips 20 rows and returns rows 21 to
            // 30. Ordering before Skip keeps the page contents the same from one call to the next.
            var result = _masterCountryRepository.Query().Where(w => w.IsDelete == false)
                .OrderByDescending(w => w.Id).Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .Select(x => new ViewMasterCountryVM()
                {
                    Id = x.Id,
                    IsActive = x.IsActive,
                    Name = x.Name,
                    CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                    ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
                }).ToList();
            return await Task.FromResult(new PaginationResult<ViewMasterCountryVM>()
            {
                Items = result,
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItems
            });
        }
        public async Task<MasterCountryVM> GetDataById(int id, int? userid = null)
        {
            MasterCountryVM countryVM = new MasterCountryVM();
            var result = _masterCountryRepository.GetById(id);
            // The record is claimed only if nobody holds it, so another user's claim is left in
            // place. The claim is saved at once so that later reads see it.
            if (userid is not null && result is not null && result.EditingBy == null)
            {
                result.EditingBy = userid;
                _masterCountryRepository.Edit(result);
                _masterCountryRepository.Save();
            }
            countryVM = _mapper.Map<MasterCountryVM>(result);
            if (result != null)
            {
                // The claim holder's name is the first and last name joined by a space. It is null
                // when no user matches EditingBy.
                countryVM.EditingByName = _userRepository.Query().Where(x => x.Id == result.EditingBy).Select(x => x.FirstName + " " + x.LastName).FirstOrDefault();
            }
            return await Task.FromResult(countryVM);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterCountryRepository.GetById(id);
            // Only the user who holds the claim can release it. For any other user, nothing
            // changes.
            if (result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterCountryRepository.EditAsync(result);
                await _masterCountryRepository.SaveAsync();
            }
        }
    }
}
