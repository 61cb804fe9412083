/*
 * Keeps one active lock value per employee. Create updates that employee's active row when one
 * exists and otherwise inserts the mapped view model, while GetLockData reads the value back. Both
 * use the same LockData repository taken from the unit of work, and each write is saved at once.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using Entities.Models;
using Services.Common;

namespace PeldaTec.Services
{
    public class LockDataService : BaseService<LockData>, ILockDataService
    {
        private readonly IRepository<LockData> _LockDataRepository;

        public LockDataService(IUnitOfWork unitOfWork, IMapper mapper, IConfigureEmailTemplateService configureEmailTemplateService) : base(unitOfWork, mapper)
        {
            _LockDataRepository = unitOfWork.GetRepository<LockData>();
        }

        public async Task<LockDataVM> Create(LockDataVM lockData, int? userId)
        {
            var newLockData = _mapper.Map<LockData>(lockData);
            // The lookup key is the employee id plus IsActive. When a row matches, only Value and
            // the modified stamps change; other fields from the view model are not applied.
            var findLockData = _LockDataRepository.Find(x =>
                                  (x.MasterEmployeeId == newLockData.MasterEmployeeId) &&
                                  x.IsActive == true);

            if (findLockData != null)
            {
                findLockData.Value = lockData.Value;
                findLockData.ModifiedDate = DateTime.Now;
                findLockData.ModifiedBy = userId;
                await _LockDataRepository.EditAsync(findLockData);
                await _LockDataRepository.SaveAsync();
            }
            else
            {
                newLockData.CreatedDate = DateTime.Now;
                newLockData.CreatedBy = userId;
                await _LockDataRepository.AddAsync(newLockData);
                await _LockDataRepository.SaveAsync();
            }
            // Returns the caller's view model as given rather than the stored entity, so any id or
            // stamps set while saving are not reflected.
            return lockData;
        }
        public async Task<string> GetLockData(int? employeeId)
        {
            // Yields null when no active, undeleted row exists for the employee; the
            // null-conditional keeps that case from throwing.
            return _LockDataRepository.Find(x => x.IsActive && !x.IsDelete && x.MasterEmployeeId == employeeId)?.Value;
        }


    }
}
