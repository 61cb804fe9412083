/*
 * Closes or re-routes a drive-flow document, records conversions of a document into another
 * module, and creates new drive-flow headers with their first detail and their attachment records.
 * UpdateStatus adds a detail row that sends the document to the employee record of its creator,
 * and moves it to the closing status only for a Closed event. AddToConversionLog turns a document
 * number and a module name into ids before writing a history row. AddAsync builds a header with
 * one initial detail and any attachment logs, saves them in one call and maps the result to a view
 * model.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Microsoft.EntityFrameworkCore;
using Services.Common;

namespace PeldaTec.Services
{
    public partial class DriveFlowService : BaseService<DriveFlowHeader>, IDriveFlowService
    {
        /// <summary>
        /// When no header has this id, the response is returned empty, with IsEventCompleted left
        /// at its default.
        /// </summary>
        public async Task<ApprovalResponseVM> UpdateStatus(int id, string seedingApprovalEventValue, string remarks, int? userId)
        {
            ApprovalResponseVM approvalResponseVM = new ApprovalResponseVM();
            // The first status flagged as closing is read before the header lookup, so it is
            // fetched even when the event is not a close.
            var flowClosingStatus = _statusRepository.FindAll(x => x.IsClosingStatus).FirstOrDefault().Id;

            var data = _driveFlowRepository.GetById(id);

            if (data != null)
            {
                // Both sides are trimmed and lowercased, so " closed " matches Closed; any other
                // event skips this block but still adds a detail and reassigns the waiting user.
                if (seedingApprovalEventValue.Trim().ToLower() == ApprovalEvent.Closed.ToString().Trim().ToLower())
                {
                    data.MasterStatusId = flowClosingStatus;
                    data.ClosingRemark = remarks;
                }

                // Update details
                data.Details = new List<DriveFlowDetail>();
                // The creator's user id is mapped to an employee id, which becomes both the
                // detail's recipient and the header's waiting user.
                var employeeId = _employeeRepository.Find(x => x.UserId == data.CreatedBy).Id;
                var fromUserId = _employeeRepository.Find(x => x.UserId == userId).Id;
                // The newest existing detail, ordered by Id, supplies the priority and description
                // copied into the new row.
                var lastDetail = _driveFlowDetailRepository.FindAll(x => x.DriveFlowHeaderId == data.Id).OrderBy(x => x.Id).LastOrDefault();
                var df = new DriveFlowDetail();
                df.MasterPriorityId = lastDetail.MasterPriorityId;
                df.Comment = remarks;
                df.ToEmployeeId = employeeId;
                df.FromEmployeeId = fromUserId;
                // The sender's branch, sub-department and department are filled only when the
                // sender is mapped to the header's branch; otherwise those fields stay unset.
                var fromEmployee = _mappingDriveFlowEmployeeRepository.Find(x => x.MasterEmployeeId == fromUserId && x.MasterBranchId == data.MasterBranchId);
                if (fromEmployee != null)
                {
                    df.FromUserBranchId = (int)fromEmployee.MasterBranchId;
                    df.FromUserSubDepartmentId = fromEmployee.MasterSubDepartmentId;
                    df.FromUserDepartmentId = _subDepartmentRepository.GetById(fromEmployee.MasterSubDepartmentId).MasterDepartmentId;
                }

                df.Description = lastDetail.Description;
                df.CreatedDate = DateTime.Now;
                df.CreatedBy = userId;
                // Details was replaced with a new list above, so when EditAsync runs this list
                // holds only the new row.
                data.Details.Add(df);

                data.WaitingUserId = employeeId;
                await _driveFlowRepository.EditAsync(data);
                await _driveFlowRepository.SaveAsync();
                approvalResponseVM.IsEventCompleted = true;
                approvalResponseVM.DocumentNumber = data.DocumentNo;
                // WaitingUserId was just set to the creator's employee id, so ToEmployee is the
                // creator's name.
                approvalResponseVM.ToEmployee = _employeeRepository.GetById((int)data.WaitingUserId).Name;
                approvalResponseVM.DocumentCreatorId = employeeId;

                approvalResponseVM.WaitingEmployeeId = employeeId;
                // The message text is the same for every event value.
                approvalResponseVM.Message = data.DocumentNo + " is Closed ";
                return approvalResponseVM;
            }
            else
            {
                return approvalResponseVM;
            }
        }

        public async Task AddToConversionLog(string DocNo, string ModuleName, int? ConvertedId)
        {
            // FirstOrDefault on an int yields 0 when no header has this number; the module lookup
            // below also yields 0 when no name matches, after lowercasing both sides and trimming
            // only the argument.
            int documentId = _driveFlowRepository.Query().Where(y => y.DocumentNo == DocNo).Select(x => x.Id).FirstOrDefault();
            int moduleId = _moduleRepository.GetAll().Where(x => x.Name.ToLower() == ModuleName.Trim().ToLower()).Select(x => x.Id).FirstOrDefault();
            DriveFlowConversionHistory dfch = new DriveFlowConversionHistory();
            dfch.MasterModuleId = moduleId;
            dfch.DriveFlowHeaderId = documentId;
            // The cast throws InvalidOperationException when ConvertedId is null.
            dfch.ConvertedId = (int)ConvertedId;
            await _driveFlowConversionHistoryRepository.AddAsync(dfch);
            await _driveFlowConversionHistoryRepository.SaveAsync();
        }

        /// <summary>
        /// As an explicit interface implementation, this method is reachable only through an
        /// IDriveFlowService reference.
        /// </summary>
        async Task<DriveFlowHeaderVM> IDriveFlowService.AddAsync(CreateDriveFlowHeaderVM createDriveFlowHeaderVM, int? userId, string DocumentNo, List<DriveFlowAttachmentVM> Attachments)
        {
            DriveFlowHeader dfh = new DriveFlowHeader();
            dfh.OEMTransferId = createDriveFlowHeaderVM.OEMTransferId;
            dfh.DocumentNo = DocumentNo;
            dfh.OEMTransferDocumentNo = createDriveFlowHeaderVM.OEMTransferDocumentNo;
            dfh.MasterOrganizationId = createDriveFlowHeaderVM.MasterOrganizationId;
            dfh.MasterBranchId = createDriveFlowHeaderVM.MasterBranchId;
            dfh.MasterSubDepartmentId = createDriveFlowHeaderVM.MasterSubDepartmentId;
            dfh.WaitingUserId = createDriveFlowHeaderVM.WaitingUserId;
            dfh.MasterPartNumberId = createDriveFlowHeaderVM.MasterPartNumberId;
            dfh.CurrenyInformed = createDriveFlowHeaderVM.CurrenyInformed;
            dfh.MasterStatusId = createDriveFlowHeaderVM.MasterStatusId;
            dfh.MasterPartNumberId = createDriveFlowHeaderVM.MasterPartNumberId;
            dfh.DescriptionOfFault = createDriveFlowHeaderVM.DescriptionOfFault;
            dfh.MasterPriorityId = createDriveFlowHeaderVM.MasterPriorityId;
            dfh.ApprovedDate = createDriveFlowHeaderVM.ApprovedDate;
            dfh.SOAndPO = createDriveFlowHeaderVM.SOandPO;
            dfh.ValueStream = createDriveFlowHeaderVM.ValueStream;
            dfh.ApprovedRemarks = createDriveFlowHeaderVM.ApprovedRemarks;
            dfh.MasterApplicationId = createDriveFlowHeaderVM.MasterApplicationId;
            dfh.Details = new List<DriveFlowDetail>();

            DriveFlowDetail dfd = new DriveFlowDetail();
            // A null priority or status becomes 0 on the detail, while the header keeps the null.
            dfd.MasterPriorityId = createDriveFlowHeaderVM.MasterPriorityId != null ? createDriveFlowHeaderVM.MasterPriorityId : 0;
            dfd.MasterStatusId = createDriveFlowHeaderVM.MasterStatusId != null ? createDriveFlowHeaderVM.MasterStatusId : 0;
            dfd.MasterPartNumberId = createDriveFlowHeaderVM.MasterPartNumberId;
            // The userId value is stored as given, with no lookup to an employee id.
            dfd.FromEmployeeId = userId;
            dfd.ToEmployeeId = createDriveFlowHeaderVM.WaitingUserId;
            dfd.Description = createDriveFlowHeaderVM.DescriptionOfFault;
            dfd.CreatedDate = DateTime.Now;
            dfd.CreatedBy = userId;

            dfh.Details.Add(dfd);

            dfh.AttachmentLog = new List<DriveFlowAttachmentLog>();
            // A null list leaves AttachmentLog empty; each attachment is logged with the same
            // fixed comment.
            if (Attachments != null)
            {
                foreach (var attachment in Attachments)
                {
                    DriveFlowAttachmentLog otal = new DriveFlowAttachmentLog();
                    otal.Comment = "From OEM Transfer";
                    otal.FileName = attachment.FileName;
                    otal.DisplayName = attachment.DisplayName;
                    otal.MasterDocumentTypeId = attachment.MasterDocumentTypeId;
                    dfh.AttachmentLog.Add(otal);
                }
            }
            // The detail and attachment logs hang off the header, so they are added with it and
            // written by the single SaveAsync below.
            await _driveFlowRepository.AddAsync(dfh);
            try
            {
                await _driveFlowRepository.SaveAsync();
                return _mapper.Map<DriveFlowHeaderVM>(dfh);
            }
            catch (Exception ex)
            {

                // A bare throw rethrows the exception with its original stack trace.
                throw;
            }
        }
    }
}
