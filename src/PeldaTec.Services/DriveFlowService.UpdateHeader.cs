/*
 * Applies an edit to a drive flow header. It merges the edit model with the stored header and the
 * acting user's default employee mapping, sets who the flow now waits on, and adds one new detail
 * row recording the hand-off. After saving the header, it updates the metadata of listed
 * attachments that already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriveQuote.Entities.ViewModel;
using Services.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
namespace PeldaTec.Services
{
    public partial class DriveFlowService : BaseService<DriveFlowHeader>, IDriveFlowService
    {
        public async Task<DriveFlowHeaderVM> UpdateDriveFlowHeader(EditDriveFlowHeaderVM editFlowHeaderVM, int? userId, List<DriveFlowAttachmentVM> Attachments, ViewDriveFlowHeaderByIdVM viewDriveFlowHeaderByIdVM)
        {
            var _entity = _driveFlowRepository.GetById(editFlowHeaderVM.Id);
            var closingStatusId = _statusRepository.Query().FirstOrDefault(x => x.IsClosingStatus == true).Id;
            var flowHeader = _mapper.Map<EditDriveFlowHeaderVM, DriveFlowHeader>(editFlowHeaderVM);
            var FromEmployee = _employeeRepository.Query().FirstOrDefault(x => x.UserId == userId);
            // Active, non-deleted default mapping of the acting employee; it may be null, and
            // later steps fall back to the stored header when it is.
            var _mapping = _mappingDriveFlowEmployeeRepository.Find(x => x.MasterEmployeeId == FromEmployee.Id && x.IsDefault == true && x.IsActive == true && !x.IsDelete);
            flowHeader.Attachments = _mapper.Map<List<DriveFlowAttachment>>(Attachments);
            // A null branch or sub-department in the edit keeps the stored value.
            flowHeader.MasterBranchId = editFlowHeaderVM.MasterBranchId == null ? _entity.MasterBranchId : editFlowHeaderVM.MasterBranchId;
            flowHeader.MasterSubDepartmentId = editFlowHeaderVM.MasterSubDepartmentId == null ? _entity.MasterSubDepartmentId : editFlowHeaderVM.MasterSubDepartmentId;
            // With no target user, the flow waits on the acting employee. Branch and
            // sub-department then come from the stored header, or from the mapping when the stored
            // value is null; this overrides the request's values. For example, a stored branch of
            // 5 stays 5 even if the edit sent 8.
            if (editFlowHeaderVM.ToUserId == null)
            {
                flowHeader.WaitingUserId = FromEmployee.Id;
                flowHeader.MasterBranchId = _entity.MasterBranchId == null ? _mapping?.MasterBranchId : _entity.MasterBranchId.Value;
                flowHeader.MasterSubDepartmentId = _entity.MasterSubDepartmentId == null ? _mapping?.MasterSubDepartmentId : _entity.MasterSubDepartmentId.Value;
            }
            else
            {
                // The waiting user is whatever GetOutOfOfficeUser returns for the requested user.
                flowHeader.WaitingUserId = await _commonService.GetOutOfOfficeUser(Convert.ToInt32(editFlowHeaderVM.ToUserId));


            }
            // Details holds only the single new row built below.
            flowHeader.Details = new List<DriveFlowDetail>();
            var details = new DriveFlowDetail();
            details.MasterPriorityId = Convert.ToInt32(editFlowHeaderVM.Priority);

            details.Comment = editFlowHeaderVM.Comment;
            details.ToEmployeeId = flowHeader.WaitingUserId;
            details.FromEmployeeId = FromEmployee.Id;
            // Takes the CreatedDate of the highest-Id detail already sent to the acting employee
            // on this header.
            var previousDetailDate = _driveFlowDetailRepository.Query().Where(x => x.DriveFlowHeaderId == editFlowHeaderVM.Id && x.ToEmployeeId == FromEmployee.Id).OrderBy(x=>x.Id).Select(x => x.CreatedDate).LastOrDefault();

            if (previousDetailDate != null)
            {
                details.DocDatetime = previousDetailDate;
            }
            // Without a mapping, the detail keeps no From-user branch or department.
            if (_mapping != null)
            {
                details.FromUserBranchId = _entity.MasterBranchId == null ? _mapping.MasterBranchId.Value : _entity.MasterBranchId.Value;
                details.FromUserSubDepartmentId = _entity.MasterSubDepartmentId == null ? _mapping.MasterSubDepartmentId : _entity.MasterSubDepartmentId.Value;
                // The department is looked up through whichever sub-department was chosen on the
                // line above.
                details.FromUserDepartmentId = _subDepartmentRepository.GetById(_entity.MasterSubDepartmentId == null ? _mapping.MasterSubDepartmentId : _entity.MasterSubDepartmentId.Value).MasterDepartmentId;
            }
            details.Description = editFlowHeaderVM.Description;
            details.CreatedDate = DateTime.Now;
            details.CreatedBy = userId;
            flowHeader!.Details.Add(details);

            // Creation audit fields and IsFlowAssigned come from the caller's view model rather
            // than the edit model.
            flowHeader.CreatedDate = viewDriveFlowHeaderByIdVM.CreatedDate;
            flowHeader.CreatedBy = viewDriveFlowHeaderByIdVM.CreatedBy;
            flowHeader.ModifiedBy = userId;
            flowHeader.ModifiedDate = DateTime.Now;
            flowHeader.IsFlowAssigned = viewDriveFlowHeaderByIdVM.IsFlowAssigned;
            await _driveFlowRepository.EditAsync(flowHeader);
            await _driveFlowRepository.SaveAsync();

            // Only entries with a non-null, non-zero Id are updated here, and each one is saved on
            // its own after the header is saved.
            if(editFlowHeaderVM.DriveFlowAttachmentList != null)
            {
                foreach (var item in editFlowHeaderVM.DriveFlowAttachmentList)
                {
                    if (item.Id != null && item.Id != 0)
                    {
                        var attachment = _driveFlowAttachmentRepository.GetById(item.Id.Value);
                        attachment.SeedingValidityTypeValue = item.SeedingValidityTypeValue;
                        attachment.SystemName = item.SystemName;
                        attachment.MasterSubAttachmentTypeId = item.MasterSubAttachmentTypeId;
                        attachment.ModifiedBy = userId;
                        attachment.ModifiedDate = DateTime.Now;
                        await _driveFlowAttachmentRepository.EditAsync(attachment);
                        await _driveFlowAttachmentRepository.SaveAsync();
                    }
                }
            }
          
            // The result is mapped from the entity as built here; nothing is reloaded after
            // saving.
            return _mapper.Map<DriveFlowHeader, DriveFlowHeaderVM>(flowHeader);
        }


    }
}
