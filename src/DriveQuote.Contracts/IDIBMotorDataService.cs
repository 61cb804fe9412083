/*
 * Extends the generic service for DIBMotorData with listing, create and modify, lookup, cancelling
 * edits and paging. It adds option lookups for main group 3, cable entry and brake voltage,
 * rectifier and torque, plus an update of DIBR data.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBMotorDataService : IBaseService<DIBMotorData>
    {
        Task<List<DIBMotorDataVM>> GetAllData();
        /// <summary>
        /// MainGroup2 is passed as a string, while MainGroup1Id is an int.
        /// </summary>
        Task<List<MainGroup3VM>> GetMainGroup3(int MainGroup1Id, string MainGroup2);
        Task<List<TBCableEntryVM>> GetTBCableEntry();
        Task<List<BrakeVoltageVM>> GetBrakeVoltage();
        Task<List<BrakeVoltageVM>> GetBrakeVoltageByMainGroup3Id(int MainGroup3Id);
        /// <summary>
        /// Rectifier options depend on both the main group 3 and the chosen brake voltage id.
        /// </summary>
        Task<List<BrakeRectifierVM>> GetBrakeRectifier(int MainGroup3Id, int BrakeVoltageId);
        Task<List<BrakeTorqueVM>> GetBrakeTorque(int MainGroup3Id);
        Task Create(CreateDIBMotorDataVM dIBMotorDataVM, int? userid);
        /// <summary>
        /// Speed and power are nullable decimals, so the update may be called with either left
        /// unset.
        /// </summary>
        Task UpdateDIBR(string MotorType, decimal? MotorSpeed, decimal? MotorPower);
        Task Modify(EditDIBMotorDataVM dIBMotorDataVM, int? userid);
        Task<ViewDIBMotorDataByIdVM> GetDataById(int id, int? userid=null);
        Task CancelEditingById(int id, int userId);
        Task<PaginationResult<DIBMotorDataVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<PaginationResult<DIBMotorDataVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBMotorDataByFilterVM dIBMotorDataByFilterVM);
    }
}
