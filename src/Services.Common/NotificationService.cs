/*
 * Counts notifications for a user. The user id is first mapped to an employee id. The
 * GetNotificationCount stored procedure is then run through CommonService.GetDataSet with that
 * employee id. The first row of the first result table is mapped onto NotificationCountVM by
 * column name.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Newtonsoft.Json;
using System.Collections;
using System.Linq.Dynamic.Core;
using System.Data;

namespace Services.Common
{
    public class NotificationService : INotificationService
    {
        private readonly IMapper _mapper;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private IQuotationApprovalService _quotationApprovalService;
        private IMasterCustomerService _customerService;
        private IDisassemblyService _disassemblyService;
        private IFOCService _fOCService;
        private IComplaintService _complaintService;
        private ICopsService _copsService;
        private IDriveFlowService _driveFlowService;
        private ICommonService _commonService;
        public NotificationService(IUnitOfWork unitOfWork, IMapper mapper, IQuotationApprovalService quotationApprovalService, ICommonService commonService, IMasterCustomerService masterCustomerService,IDriveFlowService driveFlowService, ICopsService copsService, IDisassemblyService disassemblyService, IComplaintService complaintService, IFOCService fOCService)
        {
            _mapper = mapper;
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _quotationApprovalService = quotationApprovalService;
            _customerService = masterCustomerService;
            _disassemblyService = disassemblyService;
            _fOCService = fOCService;
            _complaintService = complaintService;
            _copsService = copsService;
            _driveFlowService = driveFlowService;
            _commonService = commonService;
        }


        public async Task<NotificationCountVM> GetNotifyCount(int? userId,string connectionString)
        {
            NotificationCountVM notification = new NotificationCountVM();
            // A null user gets a new, empty count model instead of an error.
            if (userId != null)
            {
                // An employee linked to this user must exist, because Id is read straight from
                // Find's result.
                var employeeId = _employeeRepository.Find(x => x.UserId == userId).Id;

                #region PassValue for StoreProcedure
                SortedList paramList = new SortedList();

                // The key "EmployeeId" becomes the stored procedure's parameter name.
                paramList.Add("EmployeeId", employeeId);

                DataSet countDataSet = _commonService.GetDataSet("GetNotificationCount", paramList, connectionString);
                #endregion
                // Result columns must match the property names of NotificationCountVM. When there
                // are no rows, FirstOrDefault gives null and that null is returned.
                notification = _commonService.ConvertToList<NotificationCountVM>(countDataSet.Tables[0]).FirstOrDefault();
            }
            return notification;

        }
    }

}
