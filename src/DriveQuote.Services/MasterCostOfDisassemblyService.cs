/*
 * Manages cost-of-disassembly master records and a simple per-record edit lock, working through
 * repositories taken from the shared unit of work. Create and Modify map view models to entities
 * with AutoMapper and stamp audit fields. The list methods return only rows not marked deleted,
 * newest Id first, either all at once or one page at a time. GetDataById, when given a user id,
 * claims the record by setting EditingBy if nobody holds it. CancelEditingById releases the claim,
 * but only for the user who holds it.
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
using System.Threading.Tasks;

namespace DriveQuote.Services
{
    public class MasterCostOfDisassemblyService : BaseService<MasterCostOfDisassembly>, IMasterCostOfDisassemblyService
    {
        private readonly IRepository<MasterCostOfDisassembly> _masterCostOfDisassemblyRepository;
        private readonly IRepository<User> _userRepository;
        public MasterCostOfDisassemblyService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _masterCostOfDisassemblyRepository = unitOfWork.GetRepository<MasterCostOfDisassembly>();
            _userRepository = unitOfWork.GetRepository<User>();
        }
        public async Task Create(CreateMasterCostOfDisassemblyVM createMasterCostOfDisassemblyVM, int? userid)
        {
            var costOfDisassembly = _mapper.Map<MasterCostOfDisassembly>(createMasterCostOfDisassemblyVM);
            costOfDisassembly.CreatedBy = userid;
            costOfDisassembly.CreatedDate = DateTime.Now;
            await _masterCostOfDisassemblyRepository.AddAsync(costOfDisassembly);
            await _masterCostOfDisassemblyRepository.SaveAsync();
        }
        public async Task Modify(EditMasterCostOfDisassemblyVM editMasterCostOfDisassemblyVM, int? userid)
        {
            // The mapper builds a new entity from the view model, so the stored creation audit
            // values are copied back below. If no stored row is found, CreatedBy and CreatedDate
            // keep whatever the mapping produced.
            var costOfDisassembly = _mapper.Map<MasterCostOfDisassembly>(editMasterCostOfDisassemblyVM);
            costOfDisassembly.ModifiedBy = userid;
            // Called without a user id, so reading the existing row does not claim the edit lock.
            var result = await GetDataById(editMasterCostOfDisassemblyVM.Id);
            if(result != null)
            {
                costOfDisassembly.CreatedBy = result.CreatedBy;
                costOfDisassembly.CreatedDate = result.CreatedDate;
            }
            await _masterCostOfDisassemblyRepository.EditAsync(costOfDisassembly);
            await _masterCostOfDisassemblyRepository.SaveAsync();
        }
        public async Task<List<ViewMasterCostOfDisassemblyVM>> GetAllData()
        {
            var dateFormatConverter = new DateFormatConverter();
            // Null audit dates stay null in the view model instead of being formatted.
            var data = _masterCostOfDisassemblyRepository.Query().Where(w => w.IsDelete == false).Select(x => new ViewMasterCostOfDisassemblyVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null
            }).OrderByDescending(x => x.Id).ToList();

            return data;
        }
        public async Task <PaginationResult<ViewMasterCostOfDisassemblyVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // The count uses the same IsDelete filter as the page query, so TotalItems matches the
            // rows that can be paged through.
            int totalItems = _masterCostOfDisassemblyRepository.Query().Where(w => w.IsDelete == false).Count();

            // Ordering comes before Skip so pages are stable. For example, pageNumber 3 and
            // pageSize 10 skip 20 rows and return the 21st to 30th rows by descending Id.
            var data = _masterCostOfDisassemblyRepository.Query().Where(w => w.IsDelete == false).OrderByDescending(x => x.Id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize).Select(x => new ViewMasterCostOfDisassemblyVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                Name = x.Name,
                CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.CreatedDate) : null,
                ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime((DateTime)x.ModifiedDate) : null

            }).ToList();
            // The queries above run synchronously, so the result is wrapped in a completed task.
            return await Task.FromResult(new PaginationResult<ViewMasterCostOfDisassemblyVM> { Items = data, PageNumber = pageNumber, PageSize = pageSize, TotalItems = totalItems });
        }
        public async Task<MasterCostOfDisassemblyVM> GetDataById(int id, int? userid = null)
        {
            var result = _masterCostOfDisassemblyRepository.GetById(id);

            // When another user already holds the record, EditingBy is left alone, and the caller
            // learns who holds it through EditingByName. The same user opening it again also
            // changes nothing.
            if (userid != null && result != null)
            {
                if (result.EditingBy == null)
                {
                    result.EditingBy = userid;
                    _masterCostOfDisassemblyRepository.Edit(result);
                    _masterCostOfDisassemblyRepository.Save();
                }
            }
            var dataVM = _mapper.Map<MasterCostOfDisassemblyVM>(result);
            // The holder's first and last names are joined with a space. The name is null when no
            // one holds the record or no matching user exists.
            if (dataVM != null)
                dataVM.EditingByName = _userRepository
                            .Query()
                            .Where(x => x.Id == result.EditingBy)
                            .Select(x => x.FirstName + " " + x.LastName)
                            .FirstOrDefault();
            return await Task.FromResult(dataVM);
        }
        public async Task CancelEditingById(int id, int userid)
        {
            var result = _masterCostOfDisassemblyRepository.GetById(id);
            // A missing record, or a request from a user who does not hold the lock, does nothing
            // and raises no error.
            if (result != null && result.EditingBy == userid)
            {
                result.EditingBy = null;
                await _masterCostOfDisassemblyRepository.EditAsync(result);
                await _masterCostOfDisassemblyRepository.SaveAsync();
            }
        }
    }
}
