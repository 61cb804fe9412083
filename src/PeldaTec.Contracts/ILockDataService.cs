/*
 * Adds to the LockData base service a create that returns LockDataVM and a per-employee lookup
 * that returns a string.
 */
using Contract.Common;
using Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface ILockDataService : IBaseService<LockData>
    {
        Task<LockDataVM> Create(LockDataVM lockData, int? userId);
        Task<string> GetLockData(int? employeeId);
    }
}
