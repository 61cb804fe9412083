/*
 * Routes a document between employees. Each header holds a document number, a status, a waiting
 * employee and a current branch and sub-department, and owns a list of detail rows that record
 * each hand-off from one employee to another. Create and Modify append a hand-off detail, pass the
 * chosen recipient through the common service's GetOutOfOfficeUser to get the waiting user, and
 * save through repositories that all come from the one unit of work given to the constructor.
 * GetDataById sets an EditingBy lock that CancelEditingById releases. The listing methods project
 * headers into view models and work out inbox, outbox, reassignment and reverse-flow flags from
 * the detail history. Other methods handle attachments, conversion history, bulk reassignment,
 * approval state and scheduled reminders.
 */
namespace PeldaTec.Services
{
    using AutoMapper;

    using Contract.Common;

    using DriveQuote.Contracts;
    using DriveQuote.Entities.Common;
    using DriveQuote.Entities.Models;
    using DriveQuote.Entities.ViewModel;
    using DriveQuote.Services.Common;

    using PeldaTec.Contracts;
    using PeldaTec.Entities.Models;
    using PeldaTec.Entities.ViewModel;
    using PeldaTec.Services.Common;

    using global::Entities.ViewModel;
    using global::Services.Common;

    using Microsoft.EntityFrameworkCore;
    using Microsoft.IdentityModel.Tokens;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    public partial class DriveFlowService : BaseService<DriveFlowHeader>, IDriveFlowService
    {
        private readonly IRepository<DriveFlowHeader> _driveFlowRepository;
        private readonly IRepository<DriveFlowDetail> _driveFlowDetailRepository;
        private readonly IRepository<DriveFlowAttachment> _driveFlowAttachmentRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        private readonly IRepository<MasterSubDepartment> _subDepartmentRepository;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IRepository<DriveFlowConversionAttachments> _flowConversionAttachmentRepository;
        private readonly IRepository<MappingDriveFlowEmployee> _mappingDriveFlowEmployeeRepository;
        private readonly IRepository<Modules> _moduleRepository;
        private readonly IRepository<MasterStatus> _statusRepository;
        private readonly IRepository<DriveFlowConversionHistory> _driveFlowConversionHistoryRepository;
        private readonly IRepository<DriveFlowReminder> _driveFlowReminderRepository;
        private readonly IRepository<MasterFolder> _folderRepository;
        /// <summary>
        /// Supplies GetOutOfOfficeUser. Create, Modify and WorkAssigned store its result as the
        /// waiting user instead of the employee that was picked directly.
        /// </summary>
        private ICommonService _commonService;


        /// <summary>
        /// Every repository is resolved from the same unit of work. The unit of work and the mapper
        /// also go to the base service.
        /// </summary>
        public DriveFlowService(IUnitOfWork unitOfWork, IMapper mapper, ICommonService commonService)
            : base(unitOfWork, mapper)
        {
            _driveFlowRepository = unitOfWork.GetRepository<DriveFlowHeader>();
            _driveFlowAttachmentRepository = unitOfWork.GetRepository<DriveFlowAttachment>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _flowConversionAttachmentRepository = unitOfWork.GetRepository<DriveFlowConversionAttachments>();
            _mappingDriveFlowEmployeeRepository = unitOfWork.GetRepository<MappingDriveFlowEmployee>();
            _statusRepository = unitOfWork.GetRepository<MasterStatus>();
            _moduleRepository = unitOfWork.GetRepository<Modules>();
            _driveFlowConversionHistoryRepository = unitOfWork.GetRepository<DriveFlowConversionHistory>();
            _subDepartmentRepository = unitOfWork.GetRepository<MasterSubDepartment>();
            _commonService = commonService;
            _driveFlowDetailRepository = unitOfWork.GetRepository<DriveFlowDetail>();
            _driveFlowReminderRepository = unitOfWork.GetRepository<DriveFlowReminder>();
            _folderRepository = unitOfWork.GetRepository<MasterFolder>();
        }

        /// <summary>
        /// Maps the create model to a header and replaces its last mapped detail with a fresh
        /// hand-off row from the caller to the chosen recipient. It saves the header, stamps the
        /// attachments with the new header id and saves them, then returns the header reloaded with
        /// its conversion histories. userId must have a value and Details must not be empty,
        /// because both are dereferenced without checks.
        /// </summary>
        public async Task<DriveFlowHeaderVM> Create(CreateDriveFlowHeaderVM createDriveFlowHeaderVM, List<DriveFlowAttachmentVM> Attachments, string DocumentNo, int? userId)
        {
            // The create model is passed as a DriveFlowHeaderVM, so the mapping that runs is the
            // one configured from that type to the entity.
            var driveFlowHeader = _mapper.Map<DriveFlowHeaderVM, DriveFlowHeader>(createDriveFlowHeaderVM);
            var lastDetail = createDriveFlowHeaderVM.Details.LastOrDefault();

            // A recipient of 0 means nobody should act next, so the header gets no waiting user.
            // Any other recipient goes through GetOutOfOfficeUser, and the id it returns becomes
            // WaitingUserId.
            if (lastDetail != null)
            {
                if (lastDetail.ToEmployeeId == 0)
                {
                    driveFlowHeader.WaitingUserId = null;
                }
                else
                {
                    var toUserId = await _commonService.GetOutOfOfficeUser(lastDetail.ToEmployeeId);
                    driveFlowHeader.WaitingUserId = toUserId;
                }
            }

            driveFlowHeader.DocumentNo = DocumentNo;
            // A new detail replaces the mapped last one. Only priority, comment, recipient,
            // recipient organisation and description carry over from the input, and the sender
            // fields are rebuilt from the caller. Indexing Count - 1 throws on an empty Details
            // list.
            DriveFlowDetail detail = new();
            detail.MasterPriorityId = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].MasterPriorityId;
            detail.Comment = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].Comment;
            detail.ToEmployeeId = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].ToEmployeeId;
            detail.ToUserBranchId = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].ToUserBranchId;
            detail.ToUserDepartmentId = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].ToUserDepartmentId;
            detail.ToUserSubDepartmentId = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].ToUserSubDepartmentId;
            detail.FromEmployeeId = userId.Value;
            // The sender's department, sub-department and branch come from the employee mapping
            // row whose MasterEmployeeId equals userId. If no row exists, those fields keep their
            // defaults. A null branch on the mapping row is stored as 0.
            var fromEmployee = _mappingDriveFlowEmployeeRepository.Find(y => y.MasterEmployeeId == userId.Value);
            if (fromEmployee != null)
            {
                detail.FromUserDepartmentId = fromEmployee.MasterDepartmentId;
                detail.FromUserSubDepartmentId = fromEmployee.MasterSubDepartmentId;
                detail.FromUserBranchId = fromEmployee.MasterBranchId ?? 0;
            }
            detail.Description = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].Description;
            // The header's current sub-department and branch follow the recipient of the last
            // detail, so listings show the flow where it now waits.
            driveFlowHeader.MasterSubDepartmentId = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].ToUserSubDepartmentId;
            driveFlowHeader.MasterBranchId = driveFlowHeader.Details[driveFlowHeader.Details.Count - 1].ToUserBranchId;
            driveFlowHeader.Details[driveFlowHeader.Details.Count - 1] = detail;
            // Every new flow starts Pending, with creation time and creator stamped here from the
            // local clock.
            driveFlowHeader.MasterStatusId = (int)FlowStatus.Pending;
            driveFlowHeader.CreatedDate = DateTime.Now;
            driveFlowHeader.CreatedBy = userId;
            // The header is saved before the attachments so that its generated Id exists when each
            // attachment's DriveFlowHeaderId is set below.
            await _driveFlowRepository.AddAsync(driveFlowHeader);
            await _driveFlowRepository.SaveAsync();
            Attachments.ForEach(c =>
            {
                c.DriveFlowHeaderId = driveFlowHeader.Id;
            });
            await _driveFlowAttachmentRepository.AddAllAsync(_mapper.Map<List<DriveFlowAttachment>>(Attachments));
            await _driveFlowAttachmentRepository.SaveAsync();
            // Reloads the saved header with DriveFlowConversionHistories included so that the
            // returned view model carries them.
            var res = await _driveFlowRepository.Query().Include(x => x.DriveFlowConversionHistories).FirstOrDefaultAsync(p => p.Id == driveFlowHeader.Id);

            return _mapper.Map<DriveFlowHeader, DriveFlowHeaderVM>(res);

        }

        /// <summary>
        /// Loads the header and its attachments and checks the edit model against the previously
        /// viewed model. It appends a new hand-off detail, closing the flow when the recipient is
        /// 0, and adds extra rows when the flow already has parallel or pipeline approval rows.
        /// Finally it maps the edit model back onto the header and saves everything. The header
        /// with editFlowHeaderVM.Id must exist, because it is dereferenced at once.
        /// </summary>
        public async Task<DriveFlowHeaderVM> Modify(EditDriveFlowHeaderVM editFlowHeaderVM, List<DriveFlowAttachmentVM> Attachments, int? userId, ViewDriveFlowHeaderByIdVM viewDriveFlowHeaderByIdVM)
        {
            var flow = await _driveFlowRepository.Query().Where(x => x.Id == editFlowHeaderVM.Id)
              .Include(t => t.Attachments).FirstOrDefaultAsync();
            // Details is reset to an empty list so that only the rows built in this call are
            // attached to the header. The stored details are not loaded by this query.
            flow.Details = new List<DriveFlowDetail>();
            var dateFormatConverter = new DateFormatConverter();
            if (editFlowHeaderVM != null && viewDriveFlowHeaderByIdVM != null)
            {
                // WaitingUserId is cleared on both models before comparing, so a change that
                // touches only the waiting user does not affect what CompareObjects sees.
                editFlowHeaderVM.Details.ForEach(x => x.WaitingUserId = null);
                viewDriveFlowHeaderByIdVM.Details.ForEach(x => x.WaitingUserId = null);

                // When CompareObjects returns true, the call stops with the record-modified
                // validation key before any entity is changed.
                var isMatch = dateFormatConverter.CompareObjects(editFlowHeaderVM, viewDriveFlowHeaderByIdVM);
                if (isMatch)
                {
                    throw new Exception("Valid.RecordAlreadyModifiedOrDeleted");
                }
            }

            var fromUser = _mappingDriveFlowEmployeeRepository.Find(x => x.MasterEmployeeId == userId);
            var FromEmployee = await _employeeRepository.FindAsync(x => x.UserId == userId);
            // Same waiting-user rule as Create: recipient 0 clears the waiting user, and any other
            // recipient is passed through GetOutOfOfficeUser.
            var lastDetail = editFlowHeaderVM.Details.LastOrDefault();

            if (lastDetail != null)
            {
                if (lastDetail.ToEmployeeId == 0)
                {
                    flow.WaitingUserId = null;
                }
                else
                {
                    var toUserId = await _commonService.GetOutOfOfficeUser(lastDetail.ToEmployeeId);
                    flow.WaitingUserId = toUserId;
                }
            }


            DriveFlowDetail detail = new();

            // With an empty Details list no hand-off row is appended and the status is not
            // touched. Only the mapped header fields and the attachments are saved.
            if (editFlowHeaderVM.Details.Count > 0)
            {
                DriveFlowDetailVM detailVM = editFlowHeaderVM.Details[editFlowHeaderVM.Details.Count - 1];
                // Recipient 0 closes the flow. Header and detail are both marked closed, status
                // becomes Close, the detail has no recipient, and its sender organisation fields
                // stay unset.
                if (detailVM.ToEmployeeId == 0)
                {
                    flow.IsClosed = true;
                    flow.MasterStatusId = (int)FlowStatus.Close;
                    detail.FromEmployeeId = userId.Value;
                    detail.ToEmployeeId = null;
                    detail.IsClosed = true;
                    detail.Comment = detailVM.Comment;
                    detail.MasterPriorityId = detailVM.MasterPriorityId;
                   
                }
                else
                {
                    // Any other recipient puts the flow back to Pending. Scope "Module" marks this
                    // row so that GetDataById reads it back, while the history in GetByFilter only
                    // counts rows with a null or "Flow" scope.
                    flow.MasterStatusId = (int)FlowStatus.Pending;
                    detail.MasterPriorityId = detailVM.MasterPriorityId;
                    detail.Comment = detailVM.Comment;
                    detail.ToEmployeeId = detailVM.ToEmployeeId;
                    detail.FromEmployeeId = userId.Value;
                    var fromEmployee = _mappingDriveFlowEmployeeRepository.Find(y => y.MasterEmployeeId == userId.Value);
                    if (fromEmployee != null)
                    {
                        detail.FromUserDepartmentId = fromEmployee.MasterDepartmentId;
                        detail.FromUserSubDepartmentId = fromEmployee.MasterSubDepartmentId;
                        detail.FromUserBranchId = fromEmployee.MasterBranchId ?? 0;
                    }
                    detail.Scope = "Module";
                }
                // The recipient's organisation, the description and the approval event are copied
                // in both branches, so a closing row still records where it was aimed.
                detail.ToUserSubDepartmentId = detailVM.ToUserSubDepartmentId;
                detail.ToUserDepartmentId = detailVM.ToUserDepartmentId;
                detail.ToUserBranchId = detailVM.ToUserBranchId;
                detail.Description = detailVM.Description;
                detail.ApprovalEvent = detailVM.ApprovalEvent;





                // Finds this flow's newest detail flagged ParallelApproval. If that row has a
                // recipient, a copy is addressed to that recipient but carries this edit's sender,
                // text and priority. The header's waiting user, branch and sub-department then
                // move to that recipient instead of the new detail's recipient.
                var ParallelapproveData = await _driveFlowDetailRepository.Query().Where(x => x.DriveFlowHeaderId == flow.Id &&
                                                            x.ParallelApproval == true
                                                           ).OrderByDescending(x => x.Id).FirstOrDefaultAsync();

                if (ParallelapproveData != null && ParallelapproveData.ToEmployeeId.HasValue)
                {
                    var parallelDetail = new DriveFlowDetail
                    {
                        DriveFlowHeaderId = flow.Id,
                        FromEmployeeId = detail.FromEmployeeId,
                        ToEmployeeId = ParallelapproveData.ToEmployeeId,
                        FromUserDepartmentId = detail.FromUserDepartmentId,
                        FromUserSubDepartmentId = detail.FromUserSubDepartmentId,
                        FromUserBranchId = detail.FromUserBranchId,
                        ToUserDepartmentId = ParallelapproveData.ToUserDepartmentId,
                        ToUserSubDepartmentId = ParallelapproveData.ToUserSubDepartmentId,
                        ToUserBranchId = ParallelapproveData.ToUserBranchId,
                        Description = detail.Description,
                        Comment = detail.Comment,
                        MasterPriorityId = detail.MasterPriorityId,
                        CreatedBy = userId,
                        CreatedDate = DateTime.Now,
                        IsClosed = false,
                        ApprovalStatus = false
                    };

                    // The parallel row is saved right away, separately from the header save at the
                    // end, and is also added to the header's fresh Details list.
                    await _driveFlowDetailRepository.AddAsync(parallelDetail);
                    await _driveFlowDetailRepository.SaveAsync();
                    flow.Details.Add(parallelDetail);


                    flow.WaitingUserId = ParallelapproveData.ToEmployeeId;
                    flow.MasterBranchId = ParallelapproveData.ToUserBranchId;
                    flow.MasterSubDepartmentId = ParallelapproveData.ToUserSubDepartmentId;
                 
                    // Sets the flag on the edit model before that model is mapped onto the header
                    // further down.
                    editFlowHeaderVM.ParallelApproval = true;
                }
                else
                {
                    // ??= keeps a waiting user already set from GetOutOfOfficeUser. Only when none
                    // is set does the new detail's recipient fill it, and for a closing detail
                    // that recipient is null, so the header stays without a waiting user.
                    flow.WaitingUserId ??= detail.ToEmployeeId;
                    flow.MasterBranchId = detail.ToUserBranchId;
                    flow.MasterSubDepartmentId = detail.ToUserSubDepartmentId;
                }
                // Finds this flow's newest pipeline-approval row. If it has a recipient, a new row
                // is built from that row's own sender, targets and text, marked approved and
                // flagged as parallel rather than pipeline. The header then waits on that row's
                // recipient.
                var PipelineapproveData = await _driveFlowDetailRepository.Query().Where(x => x.DriveFlowHeaderId == flow.Id &&
                                                          x.PipelineApproval == true
                                                         ).OrderByDescending(x => x.Id).FirstOrDefaultAsync();

                if (PipelineapproveData != null && PipelineapproveData.ToEmployeeId.HasValue)
                {
                    // The new hand-off row is explicitly not a pipeline row, so a later Modify
                    // does not pick it up as the newest pipeline row.
                    detail.PipelineApproval = false;
                    editFlowHeaderVM.PipelineApproval = true;
                    var parallelDetail = new DriveFlowDetail
                    {
                        DriveFlowHeaderId = flow.Id,
                        FromEmployeeId = PipelineapproveData.FromEmployeeId,
                        ToEmployeeId = PipelineapproveData.ToEmployeeId,
                        FromUserDepartmentId = PipelineapproveData.FromUserDepartmentId,
                        FromUserSubDepartmentId = PipelineapproveData.FromUserSubDepartmentId,
                        FromUserBranchId = PipelineapproveData.FromUserBranchId,
                        ToUserDepartmentId = PipelineapproveData.ToUserDepartmentId,
                        ToUserSubDepartmentId = PipelineapproveData.ToUserSubDepartmentId,
                        ToUserBranchId = PipelineapproveData.ToUserBranchId,
                        Description = PipelineapproveData.Description,
                        Comment = PipelineapproveData.Comment,
                        MasterPriorityId = PipelineapproveData.MasterPriorityId,
                        CreatedBy = userId,
                        CreatedDate = DateTime.Now,
                        IsClosed = false,
                        ApprovalStatus = true,
                        PipelineApproval = false,
                        ParallelApproval = true
                    };

                    await _driveFlowDetailRepository.AddAsync(parallelDetail);
                    await _driveFlowDetailRepository.SaveAsync();
                    flow.Details.Add(parallelDetail);


                    flow.WaitingUserId = PipelineapproveData.ToEmployeeId;
                    flow.MasterBranchId = PipelineapproveData.ToUserBranchId;
                    flow.MasterSubDepartmentId = PipelineapproveData.ToUserSubDepartmentId;
                    // Reopened is cleared and ParallelApproval set on the edit model, so these
                    // values are what the mapping step sees.
                    editFlowHeaderVM.Reopened = false;
                    editFlowHeaderVM.ParallelApproval = true;

                    // If this edit was closing the flow, the pipeline row keeps it open: the
                    // header's IsClosed is cleared and the edit model's IsRejected is inverted.
                    if (detail.IsClosed.HasValue && (bool)detail.IsClosed)
                    {
                        flow.IsClosed = false;
                        editFlowHeaderVM.IsRejected = !editFlowHeaderVM.IsRejected;
                    }


                }



                // The main hand-off detail is added last, after any parallel or pipeline copies,
                // and is stored by the header save at the end.
                detail.CreatedBy = userId;
                detail.CreatedDate = DateTime.Now;
                flow.Details.Add(detail);
            }





            // Id, creator, creation date, conversion type, module name and RefId are copied from
            // the stored header into the edit model, so mapping the model onto the header leaves
            // those values as stored.
            editFlowHeaderVM.Id = flow.Id;
            editFlowHeaderVM.CreatedBy = flow.CreatedBy;
            editFlowHeaderVM.CreatedDate = flow.CreatedDate;
            editFlowHeaderVM.FlowConversionTypeId = flow.FlowConversionTypeId;
            editFlowHeaderVM.ModuleName = flow.ModuleName;
            editFlowHeaderVM.RefId = flow.RefId;
            _mapper.Map(editFlowHeaderVM, flow);


            // Each attachment is stamped with this header's id and passed to EditAsync rather than
            // added.
            foreach (var attachment in Attachments)
            {
                attachment.DriveFlowHeaderId = flow.Id;
                await _driveFlowAttachmentRepository.EditAsync(_mapper.Map<DriveFlowAttachment>(attachment));;
            }

            await _driveFlowRepository.EditAsync(flow);
            await _driveFlowRepository.SaveAsync();
            return _mapper.Map<DriveFlowHeaderVM>(flow);

        }

        /// <summary>
        /// Returns every header, newest Id first, with only status, module, RefId, Id and document
        /// number filled. Priority is null and Description is empty. The list is wrapped in a
        /// PaginationResult only to return its Data, so the caller gets all rows unpaged.
        /// </summary>
        public async Task<List<ViewDriveFlowHeaderVM>> GetAllData(int PendingFlowNotificationInDays, int? userId)
        {
            var result = _driveFlowRepository.FindAll();

            var driveFlowVM = await (from driveflow in result
                                     let statusId = driveflow.MasterStatusId
                                     select new ViewDriveFlowHeaderVM
                                     {
                                         Priority = null,
                                         StatusId = driveflow.MasterStatusId,
                                         ModuleName = driveflow.ModuleName,
                                         RefId = driveflow.RefId,
                                         Description = "",
                                         Id = driveflow.Id,
                                         DocumentNo = driveflow.DocumentNo,

                                     }).ToListAsync();
            var DriveFlows = new PaginationResult<ViewDriveFlowHeaderVM>(driveFlowVM.OrderByDescending(x => x.Id).ToList(), driveFlowVM.Count);

            return DriveFlows.Data;
        }

        /// <summary>
        /// Returns true when the employee sent at least one detail and the last detail by Id comes
        /// back to them from someone else. Example: history A→B (Id 1), then B→A (Id 2). For A the
        /// result is true, since A sent Id 1 and Id 2 is addressed to A from B. For B it is false.
        /// An empty list gives false, because Any never runs its predicate.
        /// </summary>
        static bool getReverseFlowStatus(List<DriveFlowDetailVM> driveFlowDetailVMs, int? employeeId)
        {

            var LastHistoryData = driveFlowDetailVMs.OrderBy(x => x.Id).LastOrDefault();


            if (employeeId.HasValue && driveFlowDetailVMs.Any(x => x.FromEmployeeId == employeeId && LastHistoryData.ToEmployeeId == employeeId && LastHistoryData.FromEmployeeId != LastHistoryData.ToEmployeeId))
            {
                return true;
            }

            return false;


        }

        /// <summary>
        /// Marks a flow as in the employee's outbox when it is not at the closing status, the
        /// employee sent some detail, and the last detail is not addressed to them. Example:
        /// history A→B on a pending flow gives true for A and false for B, who never sent. Every
        /// path returns a plain true or false.
        /// </summary>
        static bool? GetOutboxFlag(int? employeeId, List<DriveFlowDetailVM> historyVMs, int statusId, int flowClosingStatusId)
        {
            if (statusId != flowClosingStatusId && historyVMs.Any(x => x.FromEmployeeId == employeeId))
            {

                if (!GetInboxFlag(employeeId, historyVMs).Value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the last detail by Id is addressed to the employee. An empty history
        /// gives false. A null employee id matches a last detail that has no recipient, such as a
        /// closing row.
        /// </summary>
        static bool? GetInboxFlag(int? employeeId, List<DriveFlowDetailVM> historyVMs)
        {

            var LastHistoryData = historyVMs.OrderBy(x => x.Id).LastOrDefault();
            if (LastHistoryData != null && LastHistoryData.ToEmployeeId == employeeId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads this flow's details with "Module" or null scope in Id order and takes the waiting
        /// employee from the last one. It projects the header with those details into the view
        /// model and, for non-view calls, either takes the EditingBy lock for the caller or refuses
        /// because another user holds it.
        /// </summary>
        public async Task<ViewDriveFlowHeaderByIdVM> GetDataById(int id, int? userId, bool IsView)
        {
            var driveflowdetail = await _driveFlowDetailRepository.Query().Where(x => x.DriveFlowHeaderId == id)
                                                                    .Where(x => x.Scope == "Module" || x.Scope == null)
                                                                    .OrderBy(x => x.Id).ToListAsync();

            // The waiting employee comes from the last detail's recipient, or 0 when it has none,
            // and replaces the header's own WaitingUserId in the projection below.
            int waitingEmployeeId = 0;
            if (driveflowdetail != null && driveflowdetail.Count() > 0)
            {

                var lastDetail = driveflowdetail[driveflowdetail.Count() - 1];
                waitingEmployeeId = lastDetail.ToEmployeeId ?? 0;

            }
            else
            {
                // A flow with no Module- or null-scoped details is reported with the same key as a
                // missing or changed record.
                throw new Exception("Valid.RecordAlreadyModifiedOrDeleted");
            }
            bool reverseFlowAvailable = false;


            var flow = await _driveFlowRepository.Query().Where(i => i.Id == id)
           .Include(t => t.Details)
           .Include(p => p.Employee)
           .Include(p => p.flowConversionType)
           .Include(p => p.Attachments)
           .Include(p => p.User)
           .Include(p => p.MasterBranch)
           .Include(p => p.MasterStatus)
           .Include(p => p.WaitingUser)
           .Include(p => p.MasterSubDepartment)
           .Include(p => p.DriveFlowConversionHistories)
           .Select(n => new ViewDriveFlowHeaderByIdVM
            {
                Id = n.Id,
                ModuleName = n.ModuleName,
                RefId = n.RefId,
                DocumentNo = n.DocumentNo,

                MasterStatusName = n.Status.GetEnumDescriptionByValue(),
                MasterBranchName = n.MasterBranch.Name,
                MasterSubDepartmentId = n.MasterSubDepartmentId,
                MasterSubDepartmentName = (n.MasterSubDepartment == null) ? null : n.MasterSubDepartment.Name,
                MasterDepartmentId = n.DepartmentId,
                MasterDepartmentName = (n.Department == null) ? null : n.Department.Name,
                WaitingUserName = n.WaitingUserId != 0 ? n.WaitingUser.Name : null,
                CreatedUserName = n.User.Name,
                ModuleId = n.DriveFlowConversionHistories.Select(x => x.MasterModuleId).FirstOrDefault(),
                EditingBy = n.EditingBy,
                FlowConversionTypeId = n.FlowConversionTypeId,
                CreatedBy = n.CreatedBy,
                CreatedDate = n.CreatedDate,
                IsClosed = n.IsClosed,
                IsConverted = n.IsConverted,
                ConvertedModule = n.ConvertedModule,
                SourceName = n.Source,
                WaitingUserId = waitingEmployeeId,
                Description = n.Description,
                BtnName = n.flowConversionType.Conversion,
                IsInbox = false,
                Details = _mapper.Map<List<DriveFlowDetailVM>>(driveflowdetail),
                Attachments = _mapper.Map<ICollection<DriveFlowAttachmentVM>>(n.Attachments.Where(a => a.DriveFlowHeaderId == id))
            }).FirstOrDefaultAsync(x => x.Id == id);

            if (flow == null)
            {
                throw new Exception("Valid.RecordAlreadyModifiedOrDeleted");
            }

            // The lock is taken when the caller is the creator or the waiting employee, nobody
            // holds the lock, and the call is not view-only. It is written to the stored header as
            // well as to the returned model.
            if ((flow.CreatedBy == userId || flow.WaitingUserId == userId) && flow.EditingBy == null && IsView == false)
            {
                flow.EditingBy = userId;
                var lockedFlow = _driveFlowRepository.GetById(id);
                lockedFlow.EditingBy = userId;
                await _driveFlowRepository.EditAsync(lockedFlow);
                await _driveFlowRepository.SaveAsync();
            }
            else if ((flow.CreatedBy != userId || flow.WaitingUserId != userId) && flow.EditingBy != null && flow.EditingBy != userId && IsView == false)
            {
                throw new AppValidationException("Valid.CanNotEdit", flow.ModuleName, flow.RefId);
            }

            return flow;
        }

        /// <summary>
        /// Releases the lock only when this user holds it. A missing header or a different holder
        /// leaves everything unchanged and raises no error.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var driveFlows = _driveFlowRepository.GetById(id);
            if (driveFlows?.EditingBy == userid)
            {
                driveFlows.EditingBy = null;
                await _driveFlowRepository.EditAsync(driveFlows);
                await _driveFlowRepository.SaveAsync();
            }


        }

        /// <summary>
        /// Returns true after deleting and saving a found attachment, and false when the id does
        /// not exist.
        /// </summary>
        public async Task<bool> DeleteAttachmentById(int id)
        {
            var driveFlow = _driveFlowAttachmentRepository.GetById(id);
            if (driveFlow != null)
            {
                await _driveFlowAttachmentRepository.DeleteAsync(driveFlow);
                await _driveFlowAttachmentRepository.SaveAsync();
                return true;
            }

            return false;

        }

        /// <summary>
        /// Lists the header's attachments with a download name built as headerId_attachmentId plus
        /// the stored path's extension. Example: header 12, attachment 40 and a path ending in .pdf
        /// give 12_40.pdf.
        /// </summary>
        public async Task<List<ViewAttachmentVM>> GetAttachment(int headerId)
        {
            var flow = await _driveFlowRepository.Query().Where(i => i.Id == headerId).FirstOrDefaultAsync();
            var attachments = _driveFlowAttachmentRepository.Query().Where(i => i.DriveFlowHeaderId == headerId)
                .Select(n => new ViewAttachmentVM
                {
                    Id = n.Id,
                    Path = n.Path,
                    FileName = $"{n.DriveFlowHeaderId.ToString()}_{n.Id.ToString()}{Path.GetExtension(n.Path)}",
                });

            return await attachments.ToListAsync();
        }
        /// <summary>
        /// Maps the conversion attachment model to its entity and saves it as a new row.
        /// </summary>
        public async Task CreateFlowConversionAttchament(FlowConversionAttachmentVM flowAttachment)
        {
            var attachment = _mapper.Map<FlowConversionAttachmentVM, DriveFlowConversionAttachments>(flowAttachment);
            await _flowConversionAttachmentRepository.AddAsync(attachment);
            await _flowConversionAttachmentRepository.SaveAsync();

        }

        /// <summary>
        /// Returns id/name pairs for employees mapped to both the given branch and sub-department.
        /// The query runs with ToList, so the task is already complete when it is returned.
        /// </summary>
        public async Task<List<SelectionDataVM>> GetEmployee(int branchId, int subDepartmentId)
        {
            var list = _mappingDriveFlowEmployeeRepository.Query().Where(y =>
                                                        y.MasterBranchId == branchId &&
                                                        y.MasterSubDepartmentId == subDepartmentId
                                                    )
                                                    .Select(x => new SelectionDataVM { Id = x.MasterEmployeeId, Value = x.MasterEmployee.Name }).ToList();

            return list;
        }
        /// <summary>
        /// Records that the flow with this document number was converted into the named module
        /// under ConvertedId. The module name is trimmed and compared case-insensitively. The
        /// method does nothing when the module or the flow is not found, or when the same header,
        /// module and ConvertedId already exist, so repeated calls add at most one row. ModuleName
        /// must not be null, because Trim is called on it.
        /// </summary>
        public async Task ConvertToFlowHistory(string DocNo, string ModuleName, int? ConvertedId)
        {
            var module = _moduleRepository.Find(x => x.Name.ToLower() == ModuleName.Trim().ToLower());
            var FlowHeaderData = _driveFlowRepository.Find(x => x.DocumentNo == DocNo);
            if (FlowHeaderData != null && module != null)
            {
                var ExistingConvertData = _driveFlowConversionHistoryRepository.FindAll(x => x.DriveFlowHeaderId == FlowHeaderData.Id && x.MasterModuleId == module.Id && x.ConvertedId == ConvertedId).FirstOrDefault();

                if (ExistingConvertData == null)
                {
                    DriveFlowConversionHistory flowConversionHistory = new DriveFlowConversionHistory()
                    {
                        DriveFlowHeaderId = FlowHeaderData.Id,
                        MasterModuleId = module.Id,
                        ConvertedId = ConvertedId
                    };
                    await _driveFlowConversionHistoryRepository.AddAsync(flowConversionHistory);
                    await _driveFlowConversionHistoryRepository.SaveAsync();
                }
            }
        }
        /// <summary>
        /// Loads the caller's role names and employee id, narrows headers by status and
        /// creation-date range, and projects each one with flags worked out from its null- or
        /// "Flow"-scoped details. Users with the ADMIN or SADMIN role get outbox flows plus inbox
        /// flows, all marked IsInbox. Everyone else gets only inbox flows. Both lists are newest
        /// first.
        /// </summary>
        public async Task<List<ViewDriveFlowHeaderVM>> GetByFilter(ViewFlowByFilterVM flowByFilterVM, int PendingFlowNotificationInDays, int? userId = null)
        {

            // The user must exist with its role mappings loaded, because UserRoleMapping is read
            // without a null check.
            var user = await _userRepository.Query().Include(t => t.UserRoleMapping).ThenInclude(p => p.Role).FirstOrDefaultAsync(p => p.Id == userId);

            var userrole = user.UserRoleMapping.Select(x => x.Role.RoleName).ToList();

            // employeeId is null when the user has no employee record. The flag helpers then
            // compare details against null.
            var employeeId = (await _employeeRepository.FindAsync(x => x.UserId == userId))?.Id;

            var result = _driveFlowRepository.FindAll();
            if (flowByFilterVM != null)
            {
                if (flowByFilterVM.Status.HasValue)
                {
                    result = result.Where(t => t.MasterStatusId == flowByFilterVM.Status.Value);
                };

                // Both date bounds are inclusive. The text is parsed with Convert.ToDateTime and
                // compared with the full CreatedDate timestamp.
                if (flowByFilterVM.FromDate != null && flowByFilterVM.FromDate != "")
                {
                    result = result.Where(x => x.CreatedDate >= Convert.ToDateTime(flowByFilterVM.FromDate));
                };

                if (flowByFilterVM.ToDate != null && flowByFilterVM.ToDate != "")
                {
                    result = result.Where(x => x.CreatedDate <= Convert.ToDateTime(flowByFilterVM.ToDate));
                };
            }
            var flowClosingStatusId = (int)FlowStatus.Close;

            // historyVMs, Scope and ReverseScope each read only this flow's rows with a null or
            // "Flow" scope, so the "Module" rows written by Modify never count toward the inbox,
            // outbox or reassignment flags. Scope is the newest row addressed to the employee, and
            // ReverseScope is the newest row they sent.
            var driveFlows = await (from driveflow in result
                                    let historyVMs = _mapper.Map<List<DriveFlowDetailVM>>(_driveFlowDetailRepository.Query().Where(x => x.DriveFlowHeaderId == driveflow.Id && ((x.Scope == null) || x.Scope == "Flow")).ToList())
                                    let statusId = driveflow.MasterStatusId
                                    let Scope = (_mapper.Map<DriveFlowDetailVM>(_driveFlowDetailRepository.Query().Where(x => x.DriveFlowHeaderId == driveflow.Id && ((x.Scope == null) || x.Scope == "Flow"))
                                        .OrderByDescending(x => x.Id)
                                        .FirstOrDefault(x => x.ToEmployeeId == employeeId))
                                    )
                                    let ReverseScope = (_mapper.Map<DriveFlowDetailVM>(_driveFlowDetailRepository.Query().Where(x => x.DriveFlowHeaderId == driveflow.Id && ((x.Scope == null) || x.Scope == "Flow"))
                                        .OrderByDescending(x => x.Id)
                                        .FirstOrDefault(x => x.FromEmployeeId == employeeId))
                                     )
                                    select new ViewDriveFlowHeaderVM
                                    {
                                        // Priority is the priority of the first detail that is not
                                        // "Module"-scoped.
                                        Priority = driveflow.Details.Where(x => x.Scope != "Module").Select(x => x.MasterPriorityId).FirstOrDefault(),
                                        StatusId = driveflow.MasterStatusId,
                                        ModuleName = driveflow.ModuleName,
                                        RefId = driveflow.RefId,
                                        Description = driveflow.Description,
                                        Source = driveflow.Source,
                                        Id = driveflow.Id,
                                        DocumentNo = driveflow.DocumentNo,
                                        Branch = driveflow.MasterBranch.Name,
                                        SubDepartment = driveflow.MasterSubDepartment.Name,
                                        ToUser = driveflow.Details.Where(x => x.Scope != "Module").OrderBy(x => x.Id).Select(x => x.ToUser.Name).LastOrDefault(),
                                        FlowType = driveflow.flowConversionType.Conversion,
                                        CreatedDate = driveflow.CreatedDate,
                                        Status = Enum.Parse<FlowStatus>(driveflow.MasterStatusId.ToString()).GetEnumDescriptionByValue(),
                                        BtnName = driveflow.Status == FlowStatus.Close ? "Reopen" : driveflow.flowConversionType.Conversion,
                                        IsConverted = driveflow.IsConverted,
                                        IsReassignment = Scope == null ? true : (Scope.ToEmployeeId == Scope.FromEmployeeId) ? false : true,
                                        ReverseFlow = ReverseScope == null ? false : getReverseFlowStatus(historyVMs, employeeId),
                                        IsInbox = GetInboxFlag(employeeId, historyVMs) ?? default,
                                        IsOutbox = GetOutboxFlag(employeeId, historyVMs, statusId, flowClosingStatusId) ?? default,
                                    }).ToListAsync();

            // The priority filter is applied in memory, after the database query has returned.
            if (flowByFilterVM != null && flowByFilterVM.Priority.HasValue)
            {
                driveFlows = driveFlows.Where(x => x.Priority == flowByFilterVM.Priority).ToList();
            }

            if (userrole.Contains("ADMIN") || userrole.Contains("SADMIN"))
            {
                // The outbox set and the inbox-but-not-outbox set are disjoint by IsOutbox, so the
                // union lists each flow once, outbox flows first and each part newest first.
                var DriveFlowForAdminOutbox = new PaginationResult<ViewDriveFlowHeaderVM>(driveFlows.Where(x => x.IsOutbox == true).OrderByDescending(x => x.Id).ToList(), driveFlows.Where(x => x.IsOutbox == true).Count());
                var DriveFlowForAdminInbox = new PaginationResult<ViewDriveFlowHeaderVM>(driveFlows.Where(x => x.IsOutbox == false && x.IsInbox == true).OrderByDescending(x => x.Id).ToList(), driveFlows.Where(x => x.IsOutbox == false && x.IsInbox == true).Count());

                var DriveFlowInbox = DriveFlowForAdminOutbox.Data.Union(DriveFlowForAdminInbox.Data.ToList()).Select(x =>
                {
                    // Each row is copied into a new model with IsInbox true. IsOutbox,
                    // IsReassignment and ReverseFlow are not copied and take their defaults.
                    return new ViewDriveFlowHeaderVM
                    {
                        Priority = x.Priority,
                        FlowType = x.FlowType,
                        ToUser = x.ToUser,
                        StatusId = x.StatusId,
                        ModuleName = x.ModuleName,
                        RefId = x.RefId,
                        Description = x.Description,
                        Source = x.Source,
                        Id = x.Id,
                        DocumentNo = x.DocumentNo,
                        Branch = x.Branch,
                        SubDepartment = x.SubDepartment,
                        CreatedDate = x.CreatedDate,
                        Status = x.Status,
                        BtnName = x.BtnName,
                        IsConverted = x.IsConverted,
                        IsInbox = true
                    };
                }).ToList();

                return DriveFlowInbox;
            }
            else
            {
                // Non-admin users see only flows whose last detail is addressed to them, newest
                // first.
                var DriveFlowInbox = new PaginationResult<ViewDriveFlowHeaderVM>(driveFlows.Where(x => x.IsInbox == true).OrderByDescending(x => x.Id).ToList(), driveFlows.Where(x => x.IsInbox == true).Count());

                return DriveFlowInbox.Data;

            }

        }

        /// <summary>
        /// Reassigns each listed flow to the target employee in the target branch. For every found
        /// header, a detail from the caller's employee record to the target is appended, copying
        /// priority, comment and description from the flow's last detail, and the header's waiting
        /// user, branch and sub-department move to the target. Headers are edited in the loop and
        /// saved once after it.
        /// </summary>
        public async Task<List<DriveFlowHeaderVM>> WorkAssigned(WorkAssignVM workAssignVM, int? userId)
        {
            List<DriveFlowHeaderVM> driveFlowHeaders = new List<DriveFlowHeaderVM>();
            // The target is replaced by the GetOutOfOfficeUser result before the branch mapping is
            // looked up, so the mapping must exist for the returned employee.
            workAssignVM.MasterEmployeeId = await _commonService.GetOutOfOfficeUser(workAssignVM.MasterEmployeeId);
            var driveflowEmployee = _mappingDriveFlowEmployeeRepository.Find(x => x.MasterEmployeeId == workAssignVM.MasterEmployeeId && x.MasterBranchId == workAssignVM.MasterBranchId);
            foreach (var item in workAssignVM.FlowId)
            {

                var data = _driveFlowRepository.GetById(item.Id);
                if (data != null)
                {
                    data.Details = new List<DriveFlowDetail>();
                    // Without a mapping for the target in that branch, the header is only passed
                    // on with an emptied Details list and keeps its waiting user and location.
                    if (driveflowEmployee != null)
                    {
                        // The caller must have an employee record, and the flow must have at least
                        // one detail, because both are dereferenced directly.
                        var fromUserId = _employeeRepository.Find(x => x.UserId == userId).Id;
                        var lastHistoryData = _driveFlowDetailRepository.FindAll(x => x.DriveFlowHeaderId == item.Id).OrderBy(x => x.Id).LastOrDefault();
                        DriveFlowDetail flowDetail = new DriveFlowDetail();
                        flowDetail.MasterPriorityId = lastHistoryData.MasterPriorityId;
                        flowDetail.Comment = lastHistoryData.Comment;
                        flowDetail.ToEmployeeId = workAssignVM.MasterEmployeeId;
                        flowDetail.FromEmployeeId = fromUserId;
                        // The sender's mapping is looked up in the flow's current branch, which is
                        // read before the header's branch is changed to the target below.
                        var fromEmployee = _mappingDriveFlowEmployeeRepository.Find(y => y.MasterEmployeeId == fromUserId && y.MasterBranchId == data.MasterBranchId);
                        if (fromEmployee != null)
                        {
                            flowDetail.FromUserBranchId = fromEmployee.MasterBranchId.Value;
                            flowDetail.FromUserSubDepartmentId = fromEmployee.MasterSubDepartmentId;
                            // The sender's department is read from the sub-department master
                            // rather than from the mapping row.
                            flowDetail.FromUserDepartmentId = _subDepartmentRepository.GetById(fromEmployee.MasterSubDepartmentId).MasterDepartmentId;
                        }
                        flowDetail.Description = lastHistoryData.Description;
                        flowDetail.CreatedDate = DateTime.Now;
                        flowDetail.CreatedBy = userId;
                        data.Details.Add(flowDetail);
                        data.WaitingUserId = workAssignVM.MasterEmployeeId;
                        data.MasterBranchId = workAssignVM.MasterBranchId;
                        data.MasterSubDepartmentId = driveflowEmployee.MasterSubDepartmentId;

                    }
                }
                await _driveFlowRepository.EditAsync(data);
                driveFlowHeaders.Add(_mapper.Map<DriveFlowHeader, DriveFlowHeaderVM>(data));
            }
            await _driveFlowRepository.SaveAsync();
            return driveFlowHeaders;
        }

        /// <summary>
        /// Lists flows waiting on the given employee that have a module name and whose status is
        /// neither Pending nor Close. Contact, country and customer data are projected as blanks
        /// when missing. With employeeId null, the two WaitingUserId filters exclude every row, so
        /// the list is empty.
        /// </summary>
        public async Task<List<PendingApprovalNotificationVM>> PendingFlowForNotification(int? employeeId = null)
        {
            var driveFlows = await _driveFlowRepository.Query()
                .Where(p => p.WaitingUserId == employeeId && p.Status != FlowStatus.Pending && p.Status != FlowStatus.Close)
                .Where(p => p.WaitingUserId != null)
                .Where(p => p.ModuleName != null).Select(x => new PendingApprovalNotificationVM
                {
                    ContactPerson = x.Contact == null ? "" : x.Contact.ContactPerson,
                    CountryLicenceValid = x.Country == null ? (DateTime?)null : x.Country.LicenceValidUpto,
                    CustomerCode = x.Customer == null ? "" : x.Customer.CustomerCode,
                    CustomerTypeName = x.Customer == null ? "" : x.Customer.CustomerType.Value,
                    CustomerName = x.Customer == null ? "" : x.Customer.Name,
                    DocumentNo = x.DocumentNo,
                    Id = x.Id,
                    MasterStatusId = x.MasterStatusId,
                    RefId = x.RefId,
                    Source = x.Source == null ? null : x.Source,
                    CreatedDate = new DateFormatConverter().FormatDateTime(x.CreatedDate),
                    StatusName = Enum.Parse<FlowStatus>(x.MasterStatusId.ToString())
                    .GetEnumDescriptionByValue(),
                    ModuleName = x.ModuleName,
                    Priority = x.Details.OrderBy(s => s.Id).Select(s => s.Priority.Name).Where(s => s != null).LastOrDefault(),
                    FromUserDepartmentName = x.Details.OrderBy(s => s.Id).Select(s => s.FromUserDepartment.Name).Where(s => s != null).LastOrDefault(),
                    FromUserSubDepartmentName = x.Details.OrderBy(s => s.Id).Select(s => s.FromUserSubDepartment.Name).Where(s => s != null).LastOrDefault(),
                    FromUserBranchName = x.Details.OrderBy(s => s.Id).Select(s => s.FromUserBranch.Name).Where(s => s != null).LastOrDefault(),
                    FromUser = x.Details.OrderBy(s => s.Id).Select(s => s.FromUser.Name).Where(s => s != null).LastOrDefault(),
                    WaitingFor = x.WaitingUser.Name,
                    PipelineApproval = x.Details.OrderBy(s => s.Id).LastOrDefault().PipelineApproval == true,
                    ParallelApproval = x.Details.OrderBy(s => s.Id).LastOrDefault().ParallelApproval == true,
                    Description = x.Details.OrderBy(s => s.Id).Select(s => s.Description).Where(s => s != null).LastOrDefault()
                }).ToListAsync();
            return driveFlows;
        }
        /// <summary>
        /// Parses the event name, loads the flow with its details and fills an ApprovalResponseVM.
        /// The fields are: the waiting user, the count of open details with the branch and
        /// sub-department of the first one, the scope of the first open detail and, when that scope
        /// is null, the sender of the newest stored detail as NextApprover. Open means IsClosed not
        /// true and status id not 5.
        /// </summary>
        public async Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks)
        {
            ApprovalResponseVM approvalResponse = new();
            ApprovalEvent approvalEvent = GlobalService.GetValueOfEnum<ApprovalEvent>(seedingApprovalEventValue);

            var driveflow = _driveFlowRepository.Query()
                                                .Where(x => x.Id == id)
                                                .Include(x => x.Details)
                                                .FirstOrDefault();
            if (driveflow == null)
            {
                throw new Exception("Valid.RecordAlreadyModifiedOrDeleted");
            }
            var dateFormatConverter = new DateFormatConverter();
            // When any detail's event differs from the requested one, the first detail's event is
            // set to Rejected in memory. CompareObjects then compares the newest detail's event
            // with the raw event text, and a true result stops the call with the record-modified
            // key.
            if (driveflow != null && driveflow.Details.FirstOrDefault(x => x.ApprovalEvent != approvalEvent) != null)
            {

                driveflow.Details.FirstOrDefault().ApprovalEvent = ApprovalEvent.Rejected;
                var isMatch = dateFormatConverter.CompareObjects(driveflow.Details.OrderByDescending(x => x.Id).FirstOrDefault().ApprovalEvent, seedingApprovalEventValue);
                if (isMatch)
                {
                    throw new Exception("Valid.RecordAlreadyModifiedOrDeleted");
                }
            }
            if (userId != null)
            {
                // A rejection while any detail is still open makes the caller the waiting user.
                if (approvalEvent == ApprovalEvent.Rejected && driveflow.Details.Any(x => x.IsClosed != true && x.MasterStatusId != 5))
                {
                    approvalResponse.WaitingUserId = Convert.ToInt32(userId);
                }
                else if (driveflow != null)
                {
                    // A Pending request needs an approved detail with IsClosed exactly false,
                    // otherwise it throws. A null IsClosed does not count as open here.
                    if (approvalEvent == ApprovalEvent.Pending && driveflow.Details.Any(x => x.ApprovalEvent == ApprovalEvent.Approved && x.IsClosed == false) == false)
                    {
                        throw new Exception("Valid.RecordAlreadyModifiedOrDeleted");
                    }
                    else
                    {

                        // Otherwise the waiting user is the recipient of the first open approved
                        // detail. It stays null when there is none, and the count block below is
                        // then skipped.
                        approvalResponse.WaitingUserId = driveflow.Details?.FirstOrDefault(x => x.ApprovalEvent == ApprovalEvent.Approved && x.IsClosed == false && x.MasterStatusId != 5)?.ToEmployeeId;
                    }
                }
            }
            if (approvalResponse.WaitingUserId != null)
            {
                // Example: details with Id 1 closed, Id 2 open and Id 3 open give a count of 2,
                // and the current branch and sub-department come from Id 2.
                approvalResponse.FinalApprovalCount = driveflow.Details.Where(x => x.IsClosed != true && x.MasterStatusId != 5).OrderBy(x => x.Id).ToList().Count();
                var firstEmpDetail = driveflow.Details.Where(x => x.IsClosed != true && x.MasterStatusId != 5).OrderBy(x => x.Id).FirstOrDefault();
                if (firstEmpDetail != null)
                {
                    approvalResponse.FlowCurrentBranch = firstEmpDetail.ToUserBranchId;
                    approvalResponse.FlowCurrentSubDepartment = firstEmpDetail.ToUserSubDepartmentId;
                }
            }
            if (driveflow != null && driveflow.Details.Where(x => x.IsClosed != true && x.MasterStatusId != 5).ToList().Count != 0)
            {
                approvalResponse.Scope = driveflow?.Details?.FirstOrDefault(x => x.IsClosed != true && x.MasterStatusId != 5)?.Scope;
                // NextApprover is read from the newest stored detail for the flow, whatever its
                // status.
                if (approvalResponse.Scope == null && driveflow?.Details?.Where(x => x.IsClosed != true && x.MasterStatusId != 5).ToList().Count != 0)
                {
                    var lastScopeData = _driveFlowDetailRepository.FindAll(x => x.DriveFlowHeaderId == driveflow.Id).OrderByDescending(x => x.Id).FirstOrDefault();
                    approvalResponse.NextApprover = lastScopeData?.FromEmployeeId;
                }
            }

            return approvalResponse;
        }

        /// <summary>
        /// Uses the same minimal projection as GetAllData but pages it newest first, and marks
        /// every row in the page as not in the inbox. When userId is given, the user must have an
        /// employee record, because its Id is read without a check.
        /// </summary>
        public async Task<PaginationResult<ViewDriveFlowHeaderVM>> GetAllDataByPagination(int PendingFlowNotificationInDays, int pageNumber, int pageSize, int? userId, bool? IsInbox)
        {
            int employeeId = 0;
            if (userId != null)
            {
                employeeId = _employeeRepository.Find(x => x.UserId == userId).Id;
            }
            var result = _driveFlowRepository.FindAll();

            var driveFlowVM = await (from driveflow in result
                                     let statusId = driveflow.MasterStatusId
                                     select new ViewDriveFlowHeaderVM
                                     {
                                         Priority = null,
                                         StatusId = driveflow.MasterStatusId,
                                         ModuleName = driveflow.ModuleName,
                                         RefId = driveflow.RefId,
                                         Description = "",
                                         Id = driveflow.Id,
                                         DocumentNo = driveflow.DocumentNo,

                                     }).ToListAsync();
            var DriveFlows = driveFlowVM.OrderByDescending(x => x.Id).ToPaginationResult(pageNumber, pageSize);
            DriveFlows.Data.ForEach(x =>
            {
                x.IsInbox = false;
            });

            return DriveFlows;
        }


        /// <summary>
        /// Applies the same status and date filters as GetByFilter and pages the newest-first
        /// result. Only IsReassignment is computed, with no inbox, outbox or reverse-flow flags.
        /// Returns null when no filter object is passed.
        /// </summary>
        public async Task<PaginationResult<ViewDriveFlowHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewFlowByFilterVM flowByFilterVM, int PendingFlowNotificationInDays, int? userId = null)
        {
            int? employeeId = (await _employeeRepository.FindAsync(x => x.UserId == userId))?.Id;
            var result = _driveFlowRepository.FindAll();
            if (flowByFilterVM != null)
            {
                if (flowByFilterVM.Status.HasValue)
                {
                    result = result.Where(t => t.MasterStatusId == flowByFilterVM.Status.Value);
                };
                if (flowByFilterVM.FromDate != null && flowByFilterVM.FromDate != "")
                {
                    result = result.Where(x => x.CreatedDate >= Convert.ToDateTime(flowByFilterVM.FromDate));
                };

                if (flowByFilterVM.ToDate != null && flowByFilterVM.ToDate != "")
                {
                    result = result.Where(x => x.CreatedDate <= Convert.ToDateTime(flowByFilterVM.ToDate));
                };



                var driveFlow = await (from driveflow in result
                                       let Scope = (_mapper.Map<DriveFlowDetailVM>(_driveFlowDetailRepository.Query().Where(x => x.DriveFlowHeaderId == driveflow.Id && ((x.Scope == null) || x.Scope == "Flow"))
                                    .OrderByDescending(x => x.Id)
                                    .FirstOrDefault(x => x.ToEmployeeId == employeeId))
                                   )
                                       select new ViewDriveFlowHeaderVM
                                       {
                                           Priority = driveflow.Details.Where(x => x.Scope != "Module").Select(x => x.MasterPriorityId).FirstOrDefault(),
                                           StatusId = driveflow.MasterStatusId,
                                           ModuleName = driveflow.ModuleName,
                                           RefId = driveflow.RefId,
                                           Description = driveflow.Description,
                                           Source = driveflow.Source,
                                           Id = driveflow.Id,
                                           DocumentNo = driveflow.DocumentNo,
                                           Branch = driveflow.MasterBranch.Name,
                                           SubDepartment = driveflow.MasterSubDepartment.Name,
                                           ToUser = driveflow.Details.Where(x => x.Scope != "Module").OrderBy(x => x.Id).Select(x => x.ToUser.Name).LastOrDefault(),
                                           FlowType = driveflow.flowConversionType.Conversion,
                                           CreatedDate = driveflow.CreatedDate,
                                           Status = Enum.Parse<FlowStatus>(driveflow.MasterStatusId.ToString()).GetEnumDescriptionByValue(),
                                           BtnName = driveflow.Status == FlowStatus.Close ? "Reopen" : driveflow.flowConversionType.Conversion,
                                           IsConverted = driveflow.IsConverted,
                                           IsReassignment = Scope == null ? true : (Scope.ToEmployeeId == Scope.FromEmployeeId) ? false : true
                                       }).ToListAsync();
                var DriveFlows = driveFlow.OrderByDescending(x => x.Id).ToPaginationResult(pageNumber, pageSize);
                return DriveFlows;
            }
            return null;
        }

        /// <summary>
        /// Collects active reminders whose next date is today and builds one notification per
        /// reminder. It then advances or stops each reminder and saves every change straight away.
        /// </summary>
        public async Task<List<FlowReminderNotificationVM>> SendFlowReminderNotification()
        {
            List<FlowReminderNotificationVM> flowReminders = new List<FlowReminderNotificationVM>();

            DateTime date = DateTime.Now;

            var driveFlowReminders = await _driveFlowReminderRepository.Query().Where(x => x.IsActive == true &&
                                                                                              x.NextReminderDate.Date == date.Date
                                                                                              ).Include(x => x.User).Include(x => x.DriveFlowHeader.Created_User).ToListAsync();
            if (driveFlowReminders != null)
            {
                foreach (var item in driveFlowReminders)
                {


                    FlowReminderNotificationVM flowReminder = new FlowReminderNotificationVM
                    {
                        FlowHeaderId = item.DriveFlowHeaderId,
                        UserId = item.UserId,
                        DocumentNo = item.DriveFlowHeader.DocumentNo,
                        CreatorEmail = item.DriveFlowHeader.Created_User.Email,
                        RefId = item.DriveFlowHeader.RefId,
                        WaitingFor = item.User.Name,
                        WaitingNumberOfDays = (date.Date - (item.DriveFlowHeader.ModifiedDate ?? item.DriveFlowHeader.CreatedDate).Value.Date).Days,
                        DocumentDate = item.CreatedDate.Value.ConvertWithDateFormat(),
                        Status = item.DriveFlowHeader.Status.GetEnumDescriptionByValue(),
                        Description = item.Message,
                        Notification = "Reminder"
                    };
                    flowReminders.Add(flowReminder);

                    // With an end date still on or after the next date, the reminder moves forward
                    // by FollowUpCount days, which must then have a value.
                    if (item.EndByDate != null && item.EndByDate.Value.Date >= item.NextReminderDate.Date)
                    {
                        item.NextReminderDate = item.NextReminderDate.AddDays(item.FollowUpCount.Value).Date;
                        await _driveFlowReminderRepository.EditAsync(item);
                        await _driveFlowReminderRepository.SaveAsync();

                    }
                    else if (item.EndByDate != null || !(item.FollowUpCount > 0))
                    {
                        item.IsActive = false;
                        await _driveFlowReminderRepository.EditAsync(item);
                        await _driveFlowReminderRepository.SaveAsync();

                    }
                    // A positive EndAfterCount is decremented on each send and stops the reminder
                    // at 0. Example: count 2 and interval 3 with no end date. Today's send leaves
                    // 1 and moves the date 3 days ahead. That next send leaves 0 and deactivates
                    // the reminder, and the date still advances but is never selected again.
                    if (item.EndAfterCount != null && item.EndAfterCount > 0)
                    {
                        item.EndAfterCount = item.EndAfterCount - 1;
                        if (item.EndAfterCount <= 0)
                        {
                            item.IsActive = false;
                        }

                        await _driveFlowReminderRepository.EditAsync(item);
                        await _driveFlowReminderRepository.SaveAsync();
                    }

                    // Reminders with no end date and a positive interval move forward by that
                    // interval, independently of the EndAfterCount handling above.
                    if (item.EndByDate == null && item.FollowUpCount != null && item.FollowUpCount > 0)
                    {
                        item.NextReminderDate = item.NextReminderDate.AddDays(item.FollowUpCount ?? 1);

                        await _driveFlowReminderRepository.EditAsync(item);
                        await _driveFlowReminderRepository.SaveAsync();
                    }

                };
            }
            return flowReminders;


        }

    }
}
