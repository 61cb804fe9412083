/*
 * Creates drive-flow headers with their first detail row and attachments, lists the flows waiting
 * on a user, and collects a header's attachments together with matching PDFs stored on disk. Each
 * query method first turns the caller's user id into an employee id through the employee
 * repository. It then loads headers through the drive-flow repository, filters them by waiting
 * user and, where asked, by date or application status, and maps the results to view models with
 * AutoMapper.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore.Query;
using Services.Common;

namespace PeldaTec.Services
{
    public partial class DriveFlowService : BaseService<DriveFlowHeader>, IDriveFlowService
    {
        #region API Handler

        /// <summary>
        /// Builds the header from the view model and fills in the sender, status, waiting user and
        /// one detail row. The header, its detail and its attachments are then added in one
        /// AddAsync and one SaveAsync, and the saved header is returned as a view model.
        /// </summary>
        public async Task<DriveFlowHeaderVM> AddDriveFlowAsync(CreateDriveFlowHeaderVM createDriveFlowHeaderVM, int? userId, string DocumentNo, 
            List<DriveFlowAttachmentVM> Attachments)
        {
            var driveFlowHeaderData = _mapper.Map<DriveFlowHeader>(createDriveFlowHeaderVM);
            // If no employee row carries this user id, FirstOrDefault returns null and reading Id
            // throws, so the caller must be linked to an employee.
            int FromEmployeeId = _employeeRepository.Query().FirstOrDefault(x => x.UserId == userId).Id;
            driveFlowHeaderData.IsFlowAssigned = false;
            driveFlowHeaderData.DocumentNo =DocumentNo;
            // The default status is set only when the sender's employee id differs from ToUserId.
            // When they are equal, MasterStatusId keeps whatever the mapper produced.
            if (FromEmployeeId != createDriveFlowHeaderVM.ToUserId)
                driveFlowHeaderData.MasterStatusId = _statusRepository.Query().FirstOrDefault(x => x.IsDefault == true).Id;

            // The common service's out-of-office lookup for the recipient decides the waiting
            // user, and the detail row below reuses that value as ToEmployeeId.
            driveFlowHeaderData.WaitingUserId = await _commonService.GetOutOfOfficeUser(createDriveFlowHeaderVM.ToUserId).ConfigureAwait(false);
           
            driveFlowHeaderData.CreatedBy = userId;
            driveFlowHeaderData.CreatedDate = DateTime.Now;
            driveFlowHeaderData.Attachments = _mapper.Map<List<DriveFlowAttachment>>(Attachments);

            // The lookup first looks for the sender's default mapping that is active and not
            // deleted. If none exists, the else branch accepts any active, non-deleted mapping. If
            // neither is found, the detail's From* location fields stay unset.
            var location = _mappingDriveFlowEmployeeRepository.Find(x => x.MasterEmployeeId == FromEmployeeId 
            && x.IsDefault == true && !x.IsDelete && x.IsActive);

            driveFlowHeaderData.MasterBranchId = createDriveFlowHeaderVM.MasterBranchId;
            driveFlowHeaderData.MasterSubDepartmentId = createDriveFlowHeaderVM.MasterSubDepartmentId;

            driveFlowHeaderData.Details = new List<DriveFlowDetail>();

            var detail = new DriveFlowDetail();
            detail.MasterPriorityId = createDriveFlowHeaderVM.Priority;
            detail.Comment = createDriveFlowHeaderVM.Comment;
            detail.ToEmployeeId = driveFlowHeaderData.WaitingUserId;
            detail.FromEmployeeId = FromEmployeeId;
            if (location != null)
            {
                // A null branch on the mapping is stored as 0.
                detail.FromUserBranchId = location.MasterBranchId??0;
                detail.FromUserSubDepartmentId = location.MasterSubDepartmentId;
                // The department is not kept on the mapping, so it is read from the sub-department
                // record.
                detail.FromUserDepartmentId = _subDepartmentRepository.GetById(location.MasterSubDepartmentId).MasterDepartmentId;
            }
            else
            {
                location = _mappingDriveFlowEmployeeRepository.Find(x => x.MasterEmployeeId == FromEmployeeId 
                && !x.IsDelete && x.IsActive);
                if (location != null)
                {
                    detail.FromUserBranchId = location.MasterBranchId ?? 0;
                    detail.FromUserSubDepartmentId = location.MasterSubDepartmentId;
                    detail.FromUserDepartmentId = _subDepartmentRepository.GetById(location.MasterSubDepartmentId).MasterDepartmentId;
                }
            }
            detail.Description = createDriveFlowHeaderVM.Description;
            detail.CreatedDate = DateTime.Now;
            detail.CreatedBy = userId;

            driveFlowHeaderData.Details.Add(detail);
            await _driveFlowRepository.AddAsync(driveFlowHeaderData);
            await _driveFlowRepository.SaveAsync();
            return _mapper.Map<DriveFlowHeaderVM>(driveFlowHeaderData);
        }

        /// <summary>
        /// Returns flows waiting on the caller that were modified within the last
        /// PendingFlowNotificationInDays days, newest first. For example, with 7 days checkDate is
        /// now minus 7 days, so a flow last modified 8 days ago is left out.
        /// </summary>
        public async Task<List<ViewDriveFlowHeaderVM>> GetPendingFlowsAsync(int? userId, int PendingFlowNotificationInDays)
        {
            // Selecting the int Id means FirstOrDefault yields 0, not null, when no employee
            // matches.
            int? authUserId = _employeeRepository.Query().Where(x => x.UserId == userId).Select(x => x.Id).FirstOrDefault();
            DateTime checkDate = DateTime.Now.AddDays(-1 * PendingFlowNotificationInDays);
            Func<IQueryable<DriveFlowHeader>, IOrderedQueryable<DriveFlowHeader>> OrderBy = q => q.OrderByDescending(x => x.ModifiedDate);
            var driveFLowheaderDatas = _driveFlowRepository.All(null, OrderBy, "Details");
            var pendingFlows = driveFLowheaderDatas.Where(x => x.WaitingUserId == authUserId && x.ModifiedDate >= checkDate).ToList();

            var pendingFlowVMs = _mapper.Map<List<ViewDriveFlowHeaderVM>>(pendingFlows);
            return pendingFlowVMs;
        }

        /// <summary>
        /// Works like the method above but has no date window. A flow also matches when it waits on
        /// either of the caller's out-of-office users, looked up with types 1 and 2. The filtered
        /// list is mapped in full and then cut to the requested page.
        /// </summary>
        public async Task<PaginationResult<ViewDriveFlowHeaderVM>> GetPendingFlowsWithPaginationAsync(int? userId, int PendingFlowNotificationInDays, bool? IsInbox, int pageNumber, int pageSize)
        {
            int? authUserId = _employeeRepository.Query().Where(x => x.UserId == userId).Select(x => x.Id).FirstOrDefault();
            Func<IQueryable<DriveFlowHeader>, IOrderedQueryable<DriveFlowHeader>> OrderBy = q => q.OrderByDescending(x => x.ModifiedDate);

            var statusId = 1;
            var parallelStatusId = 36;
            var driveFLowheaderDatas = _driveFlowRepository.All(null, OrderBy, "Details, Application");

            var oOFDriveQuoteUserData = _commonService.GetOutOfOfficeUserWithType(authUserId, 1);
            var oOFSignatureUserData = _commonService.GetOutOfOfficeUserWithType(authUserId, 2);


            // A null IsInbox is treated as false.
            if (IsInbox??false)
            {
                // Inbox mode: the three status tests together accept status 1, status 36 and any
                // other status, so the waiting-user match decides which flows are kept.
                driveFLowheaderDatas = driveFLowheaderDatas.Where(x =>
                     (x.Application.MasterStatusId != statusId
                    || x.Application.MasterStatusId == statusId
                    || x.Application.MasterStatusId == parallelStatusId)
                        && (x.WaitingUserId == (authUserId)
                    || x.WaitingUserId == (oOFDriveQuoteUserData)
                    || x.WaitingUserId == (oOFSignatureUserData)))
                .ToList();
            }
            else
            {
                // Non-inbox mode keeps only flows whose application has status 1.
                driveFLowheaderDatas = driveFLowheaderDatas.Where(x =>
                     x.Application.MasterStatusId == statusId
                    && (x.WaitingUserId == (authUserId)
                    || x.WaitingUserId == (oOFDriveQuoteUserData)
                    || x.WaitingUserId == (oOFSignatureUserData)))
                .ToList();
            }

            var driveFlows = _mapper.Map<List<ViewDriveFlowHeaderVM>>(driveFLowheaderDatas);
            
            var data = driveFlows.ToPagination(pageNumber, pageSize);
            return data;
        }

        /// <summary>
        /// Returns template attachments for the header, then adds up to two PDFs named after the
        /// header's folder: the first match under DocSigning and the first match under
        /// DocSigning/Signed.
        /// </summary>
        public async Task<List<ViewAttachmentVM>> GetAttachmentsByHeaderId(int headerId)
        {
            var attachments = (from a in _driveFlowAttachmentRepository.All(
                                     includeProperties: "MasterTemplate")
                               where a.DriveFlowHeaderId == headerId && a.IsTemplate != false
                               select new ViewAttachmentVM
                               {
                                   // The display name comes from the linked template, not from the
                                   // attachment row.
                                   DocumentName = a.MasterTemplate.TemplateName,
                                   DocumentPath = a.DocumentPath,
                               }).ToList();
            // If the header is missing or has no folder name, only the template attachments are
            // returned.
            var folderName = _driveFlowRepository.Find(x => x.Id == headerId)?.FolderName;
            if (folderName is not null)
            {
                var subfolderDocSigning = _folderRepository.FindRelativePath("DocSigning");
                // The folder is created when missing so that Directory.GetFiles does not throw
                // DirectoryNotFoundException.
                var isExists = Directory.Exists(subfolderDocSigning);
                if (!isExists)
                    Directory.CreateDirectory(subfolderDocSigning);

                // This search is recursive, so it also looks inside the Signed subfolder.
                var filePathDocSigning = Directory.GetFiles(subfolderDocSigning, $"{folderName}.pdf", SearchOption.AllDirectories);
                if (filePathDocSigning.Count() != 0)
                {
                    attachments.Add(new()
                    {
                        DocumentName = $"{folderName}",
                        DocumentPath = filePathDocSigning[0],
                    });
                }
                var subfolderSigned = subfolderDocSigning + "/Signed";
                isExists = Directory.Exists(subfolderSigned);
                if (!isExists)
                    Directory.CreateDirectory(subfolderSigned);

                var filePaths = Directory.GetFiles(subfolderSigned, $"{folderName}.pdf", SearchOption.AllDirectories);
                if (filePaths.Count() != 0)
                {
                    attachments.Add(new()
                    {
                        DocumentName = $"{folderName}",
                        DocumentPath = filePaths[0],
                    });
                }
            }


            return attachments.ToList();
        }

        #endregion

        #region UI Handler

        #endregion
    }
}
