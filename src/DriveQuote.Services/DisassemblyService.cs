/*
 * Runs the create, edit, listing and approval workflow for disassembly documents. Each document is
 * a DisassemblyHeader with its details, attachments and an approval history. Incoming view models
 * are mapped with AutoMapper into entities and saved through repositories taken from the shared
 * unit of work. Read methods project headers into view models, and GetByFilter and the pagination
 * methods filter or page that list in memory. An approval event sets the header's status and
 * waiting employee and adds one history row. GetDataById reads that history to work out the inbox
 * and outbox flags, and the pending lists select headers with IsSelfApproved set that are neither
 * Closed nor Approved.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.ViewModel;
using global::Services.Common;
using Microsoft.EntityFrameworkCore;

namespace DriveQuote.Services
{
    /// <summary>
    /// The business logic sits here. The base class receives the same unit of work and mapper, and
    /// the inherited _mapper and GetById are used below.
    /// </summary>
    public class DisassemblyService : BaseService<DisassemblyHeader>, IDisassemblyService
    {
        /// <summary>
        /// Every repository field is fetched once in the constructor from the injected unit of work
        /// and reused by every method.
        /// </summary>
        private readonly IRepository<DisassemblyHeader> _disassemblyRepository;
        private readonly IRepository<DisassemblyDetail> _disassemblyDetailRepository;
        private readonly IRepository<DisassemblyAttachment> _disassemblyAttachmentRepository;
        /// <summary>
        /// Holds one row per approval event: who sent it, who receives it, the event and the
        /// resulting status. GetDataById and the reject branch read these rows back.
        /// </summary>
        private readonly IRepository<DisassemblyApprovalHistory> _disassemblyHistoryRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        private readonly IRepository<Modules> _moduleRepository;
        /// <summary>
        /// Maps a logged-in user to an employee through MasterEmployee.UserId. Most write paths
        /// need that employee's Id, designation and DisassemblyApprovalUserId.
        /// </summary>
        private readonly IRepository<MasterEmployee> _employeeRepository;
        /// <summary>
        /// Read only by UpdateApprovalStatus, to put the customer name on the incoming request.
        /// </summary>
        private readonly IRepository<MasterCustomer> _customerRepository;
        /// <summary>
        /// Supplies the rules for each module and category: whether self-approval is needed, the
        /// final approving designation, and whether a designation's approval limit covers a cost.
        /// </summary>
        private readonly IConfigureFinalApprovalService _configureFinalApprovalService;
        /// <summary>
        /// Turns an approver id into the employee who should actually receive the document
        /// (GetOutOfOfficeUser), and looks up a user's designation.
        /// </summary>
        private readonly ICommonService _commonService;
        /// <summary>
        /// Every repository comes from the unit of work handed to the base class, so saves made
        /// through any of them go through that same unit of work.
        /// </summary>
        public DisassemblyService(IUnitOfWork unitOfWork, IMapper mapper, IConfigureFinalApprovalService configureFinalApprovalService, ICommonService commonService) : base(unitOfWork, mapper)
        {
            _disassemblyRepository = unitOfWork.GetRepository<DisassemblyHeader>();
            _disassemblyDetailRepository = unitOfWork.GetRepository<DisassemblyDetail>();
            _disassemblyAttachmentRepository = unitOfWork.GetRepository<DisassemblyAttachment>();
            _disassemblyHistoryRepository = unitOfWork.GetRepository<DisassemblyApprovalHistory>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _configureFinalApprovalService = configureFinalApprovalService;
            _moduleRepository = unitOfWork.GetRepository<Modules>();
            _commonService = commonService;
            _customerRepository = unitOfWork.GetRepository<MasterCustomer>();
        }
        /// <summary>
        /// Builds a new header from the create model plus the already-uploaded attachment models
        /// and stamps the creator, the time and the supplied DocumentNo. It then decides the first
        /// approval routing and saves everything in one AddAsync and SaveAsync.
        /// </summary>
        public async Task<ViewDisassemblyHeaderVM> Create(CreateDisassemblyHeaderVM createDisassemblyVM, int? userId, List<DisassemblyAttachmentVM> disassemblyAttachment, string DocumentNo)
        {
            DisassemblyHeader disassembly = _mapper.Map<DisassemblyHeader>(createDisassemblyVM);
            disassembly.Attachments = _mapper.Map<List<DisassemblyAttachment>>(disassemblyAttachment);
            // The caller's user id must belong to an employee record. FirstOrDefault returns null
            // otherwise, and the later Employee.Id read would throw.
            MasterEmployee Employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            disassembly.CreatedDate = DateTime.Now;
            disassembly.CreatedBy = userId;
            disassembly.DocumentNo = DocumentNo;
            disassembly.DocumentCreatorId = Employee.Id;
            // The routing rules are keyed by the module whose Name is "Disassembly", so that
            // module row must exist for FirstOrDefault().Id to succeed.
            int moduleId = _moduleRepository.FindAll(x => x.Name == "Disassembly").FirstOrDefault().Id;
            // A null answer means no rule is configured for this category. The document is then
            // saved as Waiting with no waiting employee and no history row.
            bool? IsSelfApproval = await _configureFinalApprovalService.IsSelfAprovalNeeded(moduleId, createDisassemblyVM.SeedingDisassemblyCategoryValue);
            if (IsSelfApproval != null)
            {
                // Only an explicit false sets IsSelfApproved. On true, the flag keeps whatever
                // value the mapper copied from the create model.
                if (IsSelfApproval == false)
                {
                    disassembly.IsSelfApproved = true;
                }
                // A self-approved document with an approver configured goes to that approver, or
                // to their out-of-office substitute as resolved by the common service. Any other
                // case leaves it waiting on the creator. For example, a creator with Id 7 and no
                // approver gets WaitingEmployeeId = 7.
                disassembly.WaitingEmployeeId = disassembly.IsSelfApproved && Employee.DisassemblyApprovalUserId != null ? await _commonService.GetOutOfOfficeUser(Employee.DisassemblyApprovalUserId.Value) : Employee.Id;
                // The new header carries exactly one history row, the Submit event from the
                // creator to the waiting employee, and it is saved together with the header.
                disassembly.ApproverHistory = new List<DisassemblyApprovalHistory>();
                DisassemblyApprovalHistory data = new DisassemblyApprovalHistory
                {
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                    FromEmployeeId = Employee.Id,
                    ToEmployeeId = disassembly.WaitingEmployeeId.Value,
                    SeedingApprovalEventValue = ApprovalEvent.Submit.ToString(),
                    SeedingApprovalStatusValue = ApprovalStatus.Waiting.ToString()
                };
                disassembly.ApproverHistory.Add(data);
            }
            // Set outside the rule check, so every new document starts as Waiting, even when no
            // rule was found.
            disassembly.SeedingApprovalStatusValue = ApprovalStatus.Waiting.ToString();
            await _disassemblyRepository.AddAsync(disassembly);
            await _disassemblyRepository.SaveAsync();
            return _mapper.Map<ViewDisassemblyHeaderVM>(disassembly);
        }
        /// <summary>
        /// Syncs the child rows first and then overwrites the header. Details and attachments whose
        /// ids are missing from the request are deleted and saved right away. A freshly mapped
        /// header is then edited in, with its immutable fields copied from the stored row. Finally
        /// the metadata of each kept attachment is updated one row at a time.
        /// </summary>
        public async Task<ViewDisassemblyHeaderVM> Modify(EditDisassemblyHeaderVM editDisassemblyVM, int? userId, List<DisassemblyAttachmentVM> disassemblyAttachment)
        {
            // When Details is null the stored details are left alone. An empty list, by contrast,
            // deletes them all.
            if (editDisassemblyVM.Details != null)
            {
                // Request rows with a null or zero Id are new rows. Only non-zero ids count as
                // existing rows to keep.
                List<int?> DeatailsIdList = editDisassemblyVM.Details.Where(e => e.Id != 0 && e.Id != null).Select(x => x.Id).ToList();
                // Deletes this header's stored details whose Id the request no longer lists. For
                // example, stored 4, 5 and 6 with request ids 4, 6 and a new row deletes only 5.
                List<DisassemblyDetail> oldDetails = _disassemblyDetailRepository.FindAll(x => x.DisassemblyHeaderId == editDisassemblyVM.Id && !DeatailsIdList.Contains(x.Id)).ToList();
                _disassemblyDetailRepository.DeleteRange(oldDetails);
                await _disassemblyDetailRepository.SaveAsync();
            }
            // Starts empty so that a null attachment list deletes every stored attachment of the
            // header in the next query, unlike the Details case above.
            List<int?> AttachmnetIdList = new List<int?>();
            if (editDisassemblyVM.DisassemblyAttachmentList != null)
            {
                AttachmnetIdList = editDisassemblyVM.DisassemblyAttachmentList.Where(e => e.Id != 0 && e.Id != null).Select(x => x.Id).ToList();
            }
            List<DisassemblyAttachment> oldAttachments = _disassemblyAttachmentRepository.FindAll(x => x.DisassemblyHeaderId == editDisassemblyVM.Id && !AttachmnetIdList.Contains(x.Id)).ToList();
            _disassemblyAttachmentRepository.DeleteRange(oldAttachments);
            await _disassemblyAttachmentRepository.SaveAsync();
            MasterEmployee Employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            // The header is rebuilt from the edit model rather than loaded and patched. Any field
            // not copied back below takes the mapper's value.
            DisassemblyHeader disassembly = _mapper.Map<DisassemblyHeader>(editDisassemblyVM);
            // The attachments passed in are attached to the rebuilt header. The existing ones that
            // survived the request are updated separately after the save.
            disassembly.Attachments = _mapper.Map<List<DisassemblyAttachment>>(disassemblyAttachment);
            disassembly.ModifiedBy = userId;
            // Reloads the stored row so the creator, creation time, DocumentNo, self-approval flag
            // and approval status survive the edit unchanged.
            DisassemblyHeader? result = await GetById(editDisassemblyVM.Id);
            if (result != null)
            {
                disassembly.CreatedBy = result.CreatedBy;
                disassembly.CreatedDate = result.CreatedDate;
                disassembly.DocumentNo = result.DocumentNo;
                disassembly.DocumentCreatorId = result.DocumentCreatorId;
                disassembly.IsSelfApproved = result.IsSelfApproved;
                disassembly.SeedingApprovalStatusValue = result.SeedingApprovalStatusValue;
            }
            // Follows the same routing rule as Create, but keyed on the stored IsSelfApproved. If
            // no stored row was found, the document waits on the editing employee.
            disassembly.WaitingEmployeeId = result?.IsSelfApproved == true && Employee.DisassemblyApprovalUserId != null ? await _commonService.GetOutOfOfficeUser(Employee.DisassemblyApprovalUserId.Value) : Employee.Id;
            await _disassemblyRepository.EditAsync(disassembly);
            await _disassemblyRepository.SaveAsync();
            if (editDisassemblyVM.DisassemblyAttachmentList != null)
            {
                // Only attachments with a non-zero Id are updated. Each one is reloaded and has
                // its validity type, system name and sub-type overwritten with the request values.
                foreach (DisassemblyAttachmentModelVM modelVM in editDisassemblyVM.DisassemblyAttachmentList)
                {
                    if (modelVM.Id != null && modelVM.Id != 0)
                    {
                        DisassemblyAttachment disassemblyAttachments = _disassemblyAttachmentRepository.GetById(modelVM.Id.Value);
                        disassemblyAttachments.SeedingValidityTypeValue = modelVM.SeedingValidityTypeValue;
                        disassemblyAttachments.SystemName = modelVM.SystemName;
                        disassemblyAttachments.MasterSubAttachmentTypeId = modelVM.MasterSubAttachmentTypeId;
                        disassemblyAttachments.ModifiedBy = userId;
                        disassemblyAttachments.ModifiedDate = DateTime.Now;
                        await _disassemblyAttachmentRepository.EditAsync(disassemblyAttachments);
                        // Saves after each attachment, so a failure partway leaves the earlier
                        // attachments updated.
                        await _disassemblyAttachmentRepository.SaveAsync();
                    }
                }
            }
            return _mapper.Map<ViewDisassemblyHeaderVM>(disassembly);
        }
        /// <summary>
        /// Returns every non-deleted header as a flat list view, ordered by Id with the newest
        /// first. Dates are turned into strings by DateFormatConverter.
        /// </summary>
        public async Task<List<ViewDisassemblyHeaderVM>> GetAllData(int? userId)
        {
            var result = _disassemblyRepository.FindAll(x => x.IsDelete == false);

            var dateFormatConverter = new DateFormatConverter();
            // ApprovalStatus becomes a sentence. Waiting gives "Waiting for approval from " plus
            // the waiting employee's role and name, Closed and Approved map to themselves, and any
            // other value, null included, shows as "Rejected". Customer, segment, type and
            // transport names fall back to null when the related row is absent.
            IQueryable<ViewDisassemblyHeaderVM> orders = result
                .OrderByDescending(x => x.Id)
                .Select(y => new ViewDisassemblyHeaderVM
                {
                    Id = y.Id,
                    IsActive = y.IsActive,
                    DocumentNo = y.DocumentNo,
                    MasterBusinessSegmentId = y.MasterBusinessSegmentId,
                    MasterCustomerId = y.MasterCustomerId,
                    MasterCustomerName = y.MasterCustomer != null ? y.MasterCustomer.Name : null,
                    OANo = y.OANo,
                    MasterOrderCompanyId = y.MasterOrderCompany.Id,
                    OrderToCompanyName = y.MasterOrderCompany != null ? y.MasterOrderCompany.AccountCode + " - " + y.MasterOrderCompany.AccountName : null,
                    TotalCost = y.TotalCost,
                    TotalFreightCost = y.TotalFreightCost,
                    CreatedBy = y.CreatedBy,
                    CreatedDate = y.CreatedDate.HasValue ? dateFormatConverter.FormatDateTime(y.CreatedDate.Value) : null,
                    ModifiedBy = y.ModifiedBy,
                    ModifiedDate = y.ModifiedDate.HasValue ? dateFormatConverter.FormatDateTime(y.ModifiedDate.Value) : null,
                    MasterBusinessSegmentName = y.MasterBusinessSegment != null ? y.MasterBusinessSegment.Name : null,
                    MasterOrderCompanyName = y.MasterOrderCompany != null ? y.MasterOrderCompany.AccountCode + " - " + y.MasterOrderCompany.AccountName : null,
                    SeedingApprovalStatusValue = y.SeedingApprovalStatusValue,
                    WaitingEmployeeId = y.WaitingEmployeeId,
                    WaitingEmployeeName = y.WaitingEmployee != null ? (y.WaitingEmployee.CustomText1 + " " + y.WaitingEmployee.Name) : null,
                    DocumentCreator = y.DocumentCreatorId != null ? y.DocumentCreator : null,
                    ClosingRemark = y.ClosingRemark,
                    AwbAvailable = y.AwbAvailable,
                    CustomText1 = y.CustomText1,
                    CustomText2 = y.CustomText2,
                    CustomNumber1 = y.CustomNumber1,
                    CustomNumber2 = y.CustomNumber2,
                    EditingBy = y.EditingBy,
                    Humidity = y.Humidity,
                    IsFlowAssigned = y.IsFlowAssigned,
                    IsSelfApproved = y.IsSelfApproved,
                    MasterReasonOfRejectionTypeId = y.MasterReasonOfRejectionTypeId,
                    MasterTransportationModeId = y.MasterTransportationModeId,
                    OldSpqDate = dateFormatConverter.FormatDate(y.OldSpqDate),
                    OldSpqNo = y.OldSpqNo,
                    OldSpqPrice = y.OldSpqPrice,
                    RemainingStockDate = dateFormatConverter.FormatDate(y.RemainingStockDate),
                    Remarks = y.Remarks,
                    SegragationDate = dateFormatConverter.FormatDate(y.SegragationDate),
                    SeedingDisassemblyCategoryValue = y.SeedingDisassemblyCategoryValue,
                    SeedingShipmentModeValue = y.SeedingShipmentModeValue,
                    ShippingIncomeTerm = y.ShippingIncomeTerm,
                    Temp = y.Temp,
                    TempUnitValue = y.TempUnitValue,
                    MasterTransportationModeName = y.MasterTransportationMode != null ? y.MasterTransportationMode.Name : null,
                    MasterTypeId = y.MasterTypeId,
                    MasterTypeName = y.MasterType != null ? y.MasterType.Name : null,
                    DocumentCreatorId = y.DocumentCreatorId,
                    ApprovalStatus = y.SeedingApprovalStatusValue == ApprovalStatus.Waiting.ToString() ? "Waiting for approval from " + y.WaitingEmployee.UserRole.RoleName + " - " + y.WaitingEmployee.Name : y.SeedingApprovalStatusValue == ApprovalStatus.Closed.ToString() ? "Closed" : y.SeedingApprovalStatusValue == ApprovalStatus.Approved.ToString() ? "Approved" : "Rejected",
                });
            // The query runs here. Nothing is read from the database before ToList.
            return orders.ToList();
        }
        /// <summary>
        /// True only when at least one history row is not Closed, the given id sent at least one
        /// row, and the latest row is not addressed to that id. For example, rows sent 7→9 and then
        /// 9→12, checked for 9, give true. Checked for 12, they give false, because 12 is in the
        /// inbox.
        /// </summary>
        private static bool? GetOutboxFlag(int? employeeId, List<DisassemblyHistoryVM> historyVMs)
        {
            // Every other combination, an empty history included, falls through to false, never
            // null.
            if (historyVMs.Any(w => w.SeedingApprovalStatusValue != ApprovalStatus.Closed.ToString()) &&
                historyVMs.Any(x => x.FromEmployeeId == employeeId))
            {
                if (GetInboxFlag(employeeId, historyVMs) != true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the history row with the highest Id, whatever order the list is in. The flag is
        /// true when that row is addressed to the given id, and false for an empty list.
        /// </summary>
        private static bool? GetInboxFlag(int? employeeId, List<DisassemblyHistoryVM> historyVMs)
        {
            var data = historyVMs.OrderBy(x => x.Id).LastOrDefault();
            if (data != null && data.ToEmployeeId == employeeId)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Loads one non-deleted header with its related names and its full approval history
        /// ordered newest first. Null is returned when the id is missing or deleted. The projection
        /// runs as a single query, and the inbox and outbox flags are computed in memory
        /// afterwards.
        /// </summary>
        public async Task<ViewDisassemblyHeaderByIdVM> GetDataById(int id, int? userId = null)
        {
            var result = _disassemblyRepository.Query()
        .Where(x => x.Id == id && x.IsDelete == false)
        .Select(y => new ViewDisassemblyHeaderByIdVM
        {
            Id = y.Id,
            IsActive = y.IsActive,
            DocumentNo = y.DocumentNo,
            MasterBusinessSegmentId = y.MasterBusinessSegmentId,
            MasterCustomerId = y.MasterCustomerId,
            MasterCustomerName = y.MasterCustomer != null ? y.MasterCustomer.Name : null,
            OANo = y.OANo,
            MasterOrderCompanyId = y.MasterOrderCompany.Id,
            OrderToCompanyName = y.MasterOrderCompany != null ? y.MasterOrderCompany.AccountCode + " - " + y.MasterOrderCompany.AccountName : null,
            TotalCost = y.TotalCost,
            TotalFreightCost = y.TotalFreightCost,
            CreatedBy = y.CreatedBy,
            CreatedDate = y.CreatedDate,
            ModifiedBy = y.ModifiedBy,
            ModifiedDate = y.ModifiedDate,
            MasterBusinessSegment = y.MasterBusinessSegment,
            MasterOrderCompany = y.MasterOrderCompany,
            SeedingApprovalStatusValue = y.SeedingApprovalStatusValue,
            ApprovalStatus = y.SeedingApprovalStatusValue == ApprovalStatus.Waiting.ToString() ? "Waiting for approval from " + y.WaitingEmployee.UserRole.RoleName + " - " + y.WaitingEmployee.Name : y.SeedingApprovalStatusValue == ApprovalStatus.Closed.ToString() ? "Closed" : y.SeedingApprovalStatusValue == ApprovalStatus.Approved.ToString() ? "Approved" : "Rejected",
            WaitingEmployeeId = y.WaitingEmployeeId,
            WaitingEmployeeName = y.WaitingEmployee != null ? (y.WaitingEmployee.CustomText1 + " " + y.WaitingEmployee.Name) : null,
            WaitingEmployee = y.WaitingEmployee != null,
            DocumentCreator = y.DocumentCreatorId != null ? y.DocumentCreator : null,
            ClosingRemark = y.ClosingRemark,
            AwbAvailable = y.AwbAvailable,
            CustomText1 = y.CustomText1,
            CustomText2 = y.CustomText2,
            CustomNumber1 = y.CustomNumber1,
            CustomNumber2 = y.CustomNumber2,
            EditingBy = y.EditingBy,
            Humidity = y.Humidity,
            IsFlowAssigned = y.IsFlowAssigned,
            IsSelfApproved = y.IsSelfApproved,
            MasterReasonOfRejectionTypeId = y.MasterReasonOfRejectionTypeId,
            MasterTransportationModeId = y.MasterTransportationModeId,
            OldSpqDate = y.OldSpqDate,
            OldSpqNo = y.OldSpqNo,
            OldSpqPrice = y.OldSpqPrice,
            RemainingStockDate = y.RemainingStockDate,
            Remarks = y.Remarks,
            SegragationDate = y.SegragationDate,
            SeedingDisassemblyCategoryValue = y.SeedingDisassemblyCategoryValue,
            SeedingShipmentModeValue = y.SeedingShipmentModeValue,
            ShippingIncomeTerm = y.ShippingIncomeTerm,
            Temp = y.Temp,
            TempUnitValue = y.TempUnitValue,
            MasterTransportationModeName = y.MasterTransportationMode != null ? y.MasterTransportationMode.Name : null,
            MasterTypeId = y.MasterTypeId,
            MasterTypeName = y.MasterType != null ? y.MasterType.Name : null,
            DocumentCreatorId = y.DocumentCreatorId,
            DocumentCreatorName = y.DocumentCreatorId != null ? y.DocumentCreator.Name : null,
            MasterReasonOfRejectionTypeName = y.MasterReasonOfRejectionType != null ? y.MasterReasonOfRejectionType.Name : null,
            ApproverHistory = y.ApproverHistory
            .OrderByDescending(z => z.Id)
            .Select(c => new DisassemblyHistoryVM
            {
                Id = c.Id,
                IsActive = c.IsActive,
                IsDelete = c.IsDelete,
                CreatedBy = c.CreatedBy,
                CreatedDate = c.CreatedDate,
                ModifiedBy = c.ModifiedBy,
                ModifiedDate = c.ModifiedDate,
                FromEmployeeId = c.FromEmployeeId,
                FromEmployeeName = c.FromEmployee.Name,
                ToEmployeeId = c.ToEmployeeId,
                ToEmployeeName = c.ToEmployee.Name,
                ToCompanyId = c.ToCompanyId,
                SeedingApprovalEventValue = c.SeedingApprovalEventValue,
                SeedingApprovalStatusValue = c.SeedingApprovalStatusValue,
                Remarks = c.Remarks
            })
            .ToList()
        })
        .FirstOrDefault();

            if (result != null)
            {
                // Both flags are derived from the history just loaded. GetInboxFlag reorders by Id
                // itself, so the descending order of ApproverHistory does not affect the result.
                result.Inbox = GetInboxFlag(userId, result.ApproverHistory);
                result.Outbox = GetOutboxFlag(userId, result.ApproverHistory);
            }

            return result;
        }
        /// <summary>
        /// Releases an edit lock only if the caller holds it. A missing header or a lock held by
        /// someone else leaves the row untouched, and nothing is saved.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            DisassemblyHeader disassemblyHeader = _disassemblyRepository.GetById(id);
            if (disassemblyHeader?.EditingBy == userid)
            {
                disassemblyHeader.EditingBy = null;
                await _disassemblyRepository.EditAsync(disassemblyHeader);
                await _disassemblyRepository.SaveAsync();
            }
        }
        /// <summary>
        /// Applies an Approve, Reject or Close event from the acting employee. The configured final
        /// designation for the module and category decides whether an approval finishes the
        /// document or forwards it to the next approver. The change is saved with one new history
        /// row, and the response reports the new waiting employee and a message.
        /// </summary>
        public async Task<ApprovalResponseVM> UpdateApprovalStatus(DisassemblyApprovalHistoryVM approvalHistory, int? userid)
        {
            ApprovalResponseVM approvalResponseVM = new ApprovalResponseVM();
            DisassemblyHeader disassembly = _disassemblyRepository.GetById(approvalHistory.DisassemblyHeaderId);
            // The customer name and OANo are written onto the incoming request object, so the
            // caller sees them after this call.
            if (disassembly.MasterCustomerId > 0)
            {
                approvalHistory.CustomerName = _customerRepository.Query().Where(x => x.Id == disassembly.MasterCustomerId).FirstOrDefault()?.Name;
            }
            approvalHistory.OANo = disassembly?.OANo;
            int moduleId = _moduleRepository.FindAll(x => x.Name == "Disassembly").FirstOrDefault().Id;
            MasterEmployee Employee = _employeeRepository.Query().Where(x => x.UserId == userid).FirstOrDefault();
            // These are the starting values, status Rejected and the document back with its
            // creator. The branches below overwrite them for their own event.
            string ApproveStatus = ApprovalStatus.Rejected.ToString();
            int waitingEmployeeId = disassembly.DocumentCreatorId.Value;
            string message = string.Empty;
            // Stays 0 when the acting employee has no approver configured. Otherwise it holds that
            // approver's designation, which the approve checks below compare against the final
            // designation.
            int nextApproverDesignationId = 0;
            if (Employee.DisassemblyApprovalUserId != null)
            {
                nextApproverDesignationId = await _commonService.GetDesignationofUser(Employee.DisassemblyApprovalUserId.Value);
            }
            // A null result means no final-approval rule exists for the category. The else branch
            // at the end then reports IsEventCompleted = false without saving anything.
            int? designationId = await _configureFinalApprovalService.GetFinalDesignationId(moduleId, disassembly.SeedingDisassemblyCategoryValue);
            if (designationId != null)
            {
                // The Approve path distinguishes three cases. A final designation of 0 means
                // approval is decided by cost limit. A final designation equal to the approver's
                // own designation approves outright. Anything else must forward to the approver.
                if (approvalHistory.SeedingApprovalEventValue == ApprovalEvent.Approve.ToString())
                {
                    int MasterDesignationId = _employeeRepository.Query().Where(x => x.UserId == userid).FirstOrDefault().MasterDesignationId;
                    approvalResponseVM.SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue;
                    if (designationId == 0)
                    {
                        // TotalCost must have a value here. The limit check compares it against
                        // what the acting employee's designation may approve for this category.
                        bool? isApprovalAvailable = await _configureFinalApprovalService.IsValidApprovalLimit(moduleId, disassembly.SeedingDisassemblyCategoryValue, MasterDesignationId, disassembly.TotalCost.Value);
                        // Approves when the cost is within the limit, unless an approver is
                        // configured whose designation equals the final designation, in which case
                        // the document still moves on to that approver.
                        if (isApprovalAvailable == true && !(Employee.DisassemblyApprovalUserId != null && designationId == nextApproverDesignationId))
                        {
                            ApproveStatus = ApprovalStatus.Approved.ToString();
                        }
                        else if (isApprovalAvailable != null)
                        {
                            // Without a configured approver there is nobody to forward to. The
                            // method returns IsEventCompleted = false and nothing is saved.
                            if (Employee.DisassemblyApprovalUserId == null)
                            {
                                approvalResponseVM.IsEventCompleted = false;
                                return approvalResponseVM;
                            }
                            waitingEmployeeId = await _commonService.GetOutOfOfficeUser(Employee.DisassemblyApprovalUserId.Value);
                        }
                    }
                    else if (designationId == Employee.MasterDesignationId && !(Employee.DisassemblyApprovalUserId != null && designationId == nextApproverDesignationId))
                    {
                        ApproveStatus = ApprovalStatus.Approved.ToString();
                    }
                    else
                    {
                        if (Employee.DisassemblyApprovalUserId == null)
                        {
                            approvalResponseVM.IsEventCompleted = false;
                            return approvalResponseVM;
                        }
                        waitingEmployeeId = await _commonService.GetOutOfOfficeUser(Employee.DisassemblyApprovalUserId.Value);
                    }
                }
                else if (approvalHistory.SeedingApprovalEventValue == ApprovalEvent.Reject.ToString())
                {
                    ApproveStatus = ApprovalStatus.Rejected.ToString();
                    waitingEmployeeId = disassembly.DocumentCreatorId.Value;
                    disassembly.IsSelfApproved = false;
                    message = disassembly.DocumentNo + " has been rejected.";
                    List<ToEmployeeIdVM> ToEmployeeIdList = _disassemblyHistoryRepository.Query().Where(x => x.DisassemblyHeaderId == disassembly.Id).OrderByDescending(x => x.ToEmployeeId)
                                  .Select(x => new ToEmployeeIdVM()
                                  {
                                      ToEmployeeId = x.ToEmployeeId
                                  }).Distinct().ToList();
                    approvalResponseVM.ToEmployeeIdList = ToEmployeeIdList;

                    approvalResponseVM.SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue;

                }
                else if (approvalHistory.SeedingApprovalEventValue == ApprovalEvent.Close.ToString())
                {
                    ApproveStatus = ApprovalStatus.Closed.ToString();
                    waitingEmployeeId = disassembly.DocumentCreatorId.Value;
                    message = disassembly.DocumentNo + " is Closed ";
                }
                // From here on, every path that reaches this point writes the chosen status and
                // one new history row from the acting employee to waitingEmployeeId. The same id
                // becomes the header's WaitingEmployeeId.
                disassembly.SeedingApprovalStatusValue = ApproveStatus;
                // The list assigned to the header holds only the row for this event, and that row
                // is saved together with the header.
                disassembly.ApproverHistory = new List<DisassemblyApprovalHistory>();
                DisassemblyApprovalHistory disassemblyHistory = new DisassemblyApprovalHistory
                {
                    FromEmployeeId = Employee.Id,
                    ToEmployeeId = waitingEmployeeId,
                    SeedingApprovalEventValue = approvalHistory.SeedingApprovalEventValue,
                    SeedingApprovalStatusValue = ApproveStatus,
                    Remarks = approvalHistory.Remarks,
                    CreatedBy = userid,
                    CreatedDate = DateTime.Now
                };

                disassembly.ApproverHistory.Add(disassemblyHistory);
                disassembly.WaitingEmployeeId = waitingEmployeeId;
                await _disassemblyRepository.EditAsync(disassembly);
                await _disassemblyRepository.SaveAsync();
                approvalResponseVM.IsEventCompleted = true;
                approvalResponseVM.DocumentNumber = disassembly.DocumentNo;
                // The waiting id must name an existing employee, because GetById(...).Name is read
                // directly.
                string ToEmployee = _employeeRepository.GetById(waitingEmployeeId).Name;
                approvalResponseVM.ToEmployee = _employeeRepository.GetById(waitingEmployeeId).Name;
                // This field is filled with the acting employee's Id, not with the header's
                // DocumentCreatorId.
                approvalResponseVM.DocumentCreatorId = Employee.Id;
				approvalResponseVM.WaitingEmployeeId = waitingEmployeeId;
				approvalResponseVM.SeedingApprovalStatusValue = ApproveStatus;
				// Unless a reject or close message was set, the text says the document "will now
				// go to" the waiting employee's name "for next process".
				approvalResponseVM.Message = string.IsNullOrEmpty(message) ? disassembly.DocumentNo + " will now go to " + ToEmployee + " for next process." : message;
                return approvalResponseVM;
            }
            else
            {
                approvalResponseVM.IsEventCompleted = false;
                return approvalResponseVM;
            }
        }
        /// <summary>
        /// Decides the acting employee's approval outcome first, using the same designation and
        /// limit rules as UpdateApprovalStatus, and only then looks at the event. The event is
        /// matched by trimmed, case-insensitive text. Approve enters the document into the pending
        /// queues by setting IsSelfApproved. Close records the closing remark. Either way a history
        /// row from the creator is saved.
        /// </summary>
        public async Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks)
        {
            ApprovalResponseVM approvalResponseVM = new ApprovalResponseVM();
            DisassemblyHeader disassembly = _disassemblyRepository.GetById(id);
            int moduleId = _moduleRepository.FindAll(x => x.Name == "Disassembly").FirstOrDefault().Id;
            MasterEmployee Employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            int nextApproverDesignationId = 0;
            if (Employee.DisassemblyApprovalUserId != null)
            {
                nextApproverDesignationId = await _commonService.GetDesignationofUser(Employee.DisassemblyApprovalUserId.Value);
            }
            string ApproveStatus = ApprovalStatus.Rejected.ToString();
            // Here the default recipient is the acting employee, not the creator, so an approval
            // that neither finishes nor forwards stays with them.
            int waitingEmployeeId = Employee.Id;
            int? designationId = await _configureFinalApprovalService.GetFinalDesignationId(moduleId, disassembly.SeedingDisassemblyCategoryValue);
            string message = string.Empty;
            if (designationId != null)
            {
                if (designationId == 0)
                {
                    // TotalCost must have a value. The limit is checked against the acting
                    // employee's designation, as in the approve path of UpdateApprovalStatus.
                    bool? isApprovalAvailable = await _configureFinalApprovalService.IsValidApprovalLimit(moduleId, disassembly.SeedingDisassemblyCategoryValue, Employee.MasterDesignationId, disassembly.TotalCost.Value);
                    if (isApprovalAvailable == true && !(Employee.DisassemblyApprovalUserId != null && designationId == nextApproverDesignationId))
                    {
                        ApproveStatus = ApprovalStatus.Approved.ToString();
                    }
                    else if (isApprovalAvailable != null)
                    {
                        // A forward with no approver configured ends the call with
                        // IsEventCompleted = false before any change is saved.
                        if (Employee.DisassemblyApprovalUserId == null)
                        {
                            approvalResponseVM.IsEventCompleted = false;
                            return approvalResponseVM;
                        }
                        waitingEmployeeId = await _commonService.GetOutOfOfficeUser(Employee.DisassemblyApprovalUserId.Value);
                    }
                }
                else if (designationId == Employee.MasterDesignationId && !(Employee.DisassemblyApprovalUserId != null && designationId == nextApproverDesignationId))
                {
                    ApproveStatus = ApprovalStatus.Approved.ToString();
                }
                else
                {
                    if (Employee.DisassemblyApprovalUserId == null)
                    {
                        approvalResponseVM.IsEventCompleted = false;
                        return approvalResponseVM;
                    }
                    waitingEmployeeId = await _commonService.GetOutOfOfficeUser(Employee.DisassemblyApprovalUserId.Value);
                }
                // For example, " approve " matches Approve. The header then becomes self-approved,
                // takes the computed status and waits on the computed employee.
                if (seedingApprovalEventValue.Trim().ToLower() == ApprovalEvent.Approve.ToString().Trim().ToLower())
                {
                    disassembly.IsSelfApproved = true;
                    disassembly.SeedingApprovalStatusValue = ApproveStatus;
                    disassembly.WaitingEmployeeId = waitingEmployeeId;
                    approvalResponseVM.SeedingApprovalEventValue = seedingApprovalEventValue;
                }
                else if (seedingApprovalEventValue.Trim().ToLower() == ApprovalEvent.Close.ToString().Trim().ToLower())
                {
                    ApproveStatus = ApprovalStatus.Closed.ToString();
                    disassembly.SeedingApprovalStatusValue = ApprovalStatus.Closed.ToString();
                    disassembly.ClosingRemark = remarks;
                    message = disassembly.DocumentNo + " is Closed ";
                    waitingEmployeeId = disassembly.DocumentCreatorId.Value;
                }
                disassembly.ApproverHistory = new List<DisassemblyApprovalHistory>();
                // The history row is recorded as sent from the document's creator, whoever the
                // acting user is, so DocumentCreatorId must have a value.
                DisassemblyApprovalHistory disassemblyHistory = new DisassemblyApprovalHistory
                {
                    FromEmployeeId = disassembly.DocumentCreatorId.Value,
                    ToEmployeeId = waitingEmployeeId,
                    SeedingApprovalEventValue = seedingApprovalEventValue,
                    SeedingApprovalStatusValue = ApproveStatus,
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                    Remarks = remarks
                };

                disassembly.ApproverHistory.Add(disassemblyHistory);
                await _disassemblyRepository.EditAsync(disassembly);
                await _disassemblyRepository.SaveAsync();
                approvalResponseVM.IsEventCompleted = true;
                approvalResponseVM.DocumentNumber = disassembly.DocumentNo;
                approvalResponseVM.ToEmployee = _employeeRepository.GetById(waitingEmployeeId).Name;
                approvalResponseVM.DocumentCreatorId = disassembly.DocumentCreatorId;
                approvalResponseVM.WaitingEmployeeId = waitingEmployeeId;
                // Same message rule as in UpdateApprovalStatus: the close text if one was set,
                // otherwise the "will now go to" sentence naming the waiting employee.
                approvalResponseVM.Message = message != string.Empty ? message : disassembly.DocumentNo + " will now go to " + approvalResponseVM.ToEmployee + " for next process.";
                return approvalResponseVM;
            }
            approvalResponseVM.IsEventCompleted = false;
            return approvalResponseVM;
        }
        /// <summary>
        /// Lists documents still in the approval flow: not deleted, with IsSelfApproved set, and
        /// with a status other than Closed or Approved. A non-null id narrows the list to rows
        /// whose WaitingEmployeeId equals it, and null returns every such row.
        /// </summary>
        public async Task<List<ViewDisassemblyHeaderVM>> GetPendingApproval(int? userId)
        {
            var query = _disassemblyRepository.Query()
              .Where(w => w.IsDelete == false && w.IsSelfApproved && w.SeedingApprovalStatusValue != ApprovalStatus.Closed.ToString() && w.SeedingApprovalStatusValue != ApprovalStatus.Approved.ToString());
            var dateFormatConverter = new DateFormatConverter();

            if (userId != null)
            {
                query = query.Where(w => w.WaitingEmployeeId == userId);
            }
            var result = query.Select(x => new ViewDisassemblyHeaderVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                DocumentNo = x.DocumentNo,
                WaitingEmployeeName = x.WaitingEmployee.Name,
                WaitingEmployeeId = x.WaitingEmployeeId,
                SeedingApprovalStatusValue = x.SeedingApprovalStatusValue,
                CreatedDate = x.CreatedDate.HasValue ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate.HasValue ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            });
            // The query runs first, and the newest-first ordering by Id is then applied in memory.
            return result.ToList().OrderByDescending(x => x.Id).ToList();
        }
        /// <summary>
        /// Closes a document once an order number is assigned. It stores OANo, sets the status to
        /// Closed and saves a Close history row from the creator to the creator. In edit mode
        /// IsFlowAssigned keeps its stored value; otherwise it becomes true.
        /// </summary>
        public async Task ConvertToFlow(int id, string orderNumber, bool isEditMode = false)
        {
            var result = _disassemblyRepository.GetById(id);
            result.OANo = orderNumber;
            result.IsFlowAssigned = isEditMode ? result.IsFlowAssigned : true;
            result.SeedingApprovalStatusValue = ApprovalStatus.Closed.ToString();
            result.ApproverHistory = new List<DisassemblyApprovalHistory>();
            DisassemblyApprovalHistory disassemblyHistory = new DisassemblyApprovalHistory
            {
                FromEmployeeId = result.DocumentCreatorId.Value,
                ToEmployeeId = result.DocumentCreatorId.Value,
                SeedingApprovalEventValue = ApprovalEvent.Close.ToString(),
                SeedingApprovalStatusValue = ApprovalStatus.Closed.ToString(),
                CreatedBy = _employeeRepository.Find(x => x.Id == result.DocumentCreatorId.Value).UserId,
                CreatedDate = DateTime.Now
            };

            result.ApproverHistory.Add(disassemblyHistory);
            await _disassemblyRepository.EditAsync(result);
            await _disassemblyRepository.SaveAsync();
        }
        /// <summary>
        /// Loads the full list from GetAllData and filters it in memory. A DocumentNo filter is an
        /// exact, case-insensitive match and, when present, replaces the date and search filters
        /// entirely.
        /// </summary>
        public async Task<List<ViewDisassemblyHeaderVM>> GetByFilter(ViewDisassemblyByFilterVM disassemblyByFilterVM, int? userId = null)
        {
            List<ViewDisassemblyHeaderVM> orders = (await GetAllData(userId)).ToList();

            if (!string.IsNullOrEmpty(disassemblyByFilterVM.DocumentNo))
            {
                orders = orders.Where(w => w.DocumentNo.ToLower() == disassemblyByFilterVM.DocumentNo.ToLower()).ToList();
            }

            else
            {
                if (!string.IsNullOrEmpty(disassemblyByFilterVM.DateFilterType))
                {
                    // Date filtering needs a recognised DateFilterType and both bounds. A missing
                    // bound or an unknown type skips date filtering.
                    if (disassemblyByFilterVM.FromDate != null && disassemblyByFilterVM.ToDate != null)
                    {
                        DateTime fromDate = Convert.ToDateTime(disassemblyByFilterVM.FromDate);
                        DateTime toDate = Convert.ToDateTime(disassemblyByFilterVM.ToDate);

                        if (disassemblyByFilterVM.DateFilterType == "Createddate")
                        {
                            // Compares whole days inclusively, so a row stamped late on the ToDate
                            // day still passes. The formatted date string is parsed back with
                            // DateTime.Parse, so it must be parseable under the current culture.
                            orders = orders.Where(w => w.CreatedDate != null && DateTime.Parse(w.CreatedDate).Date >= fromDate.Date && DateTime.Parse(w.CreatedDate).Date <= toDate.Date).ToList();
                        }
                        else if (disassemblyByFilterVM.DateFilterType == "OldSpqDate")
                        {
                            orders = orders.Where(w => w.OldSpqDate != null && DateTime.Parse(w.OldSpqDate).Date >= fromDate.Date && DateTime.Parse(w.OldSpqDate).Date <= toDate.Date).ToList();
                        }
                        else if (disassemblyByFilterVM.DateFilterType == "SegragationDate")
                        {
                            orders = orders.Where(w => w.SegragationDate != null && DateTime.Parse(w.SegragationDate).Date >= fromDate.Date && DateTime.Parse(w.SegragationDate).Date <= toDate.Date).ToList();
                        }
                        else if (disassemblyByFilterVM.DateFilterType == "RemainingStockDate")
                        {
                            orders = orders.Where(w => w.RemainingStockDate != null && DateTime.Parse(w.RemainingStockDate).Date >= fromDate.Date && DateTime.Parse(w.RemainingStockDate).Date <= toDate.Date).ToList();
                        }
                        else if (disassemblyByFilterVM.DateFilterType == "ModifiedDate")
                        {
                            orders = orders.Where(w => w.ModifiedDate != null && DateTime.Parse(w.ModifiedDate).Date >= fromDate.Date && DateTime.Parse(w.ModifiedDate).Date <= toDate.Date).ToList();
                        }
                    }
                }

                // The search text is matched case-insensitively as a substring of the document
                // number, category, order company name, creator id as text, or status. A null
                // OrderToCompanyName never matches.
                if (!string.IsNullOrEmpty(disassemblyByFilterVM.Search))
                {
                    orders = orders.Where(w => w.DocumentNo.ToLower().Contains(disassemblyByFilterVM.Search.ToLower())
                  || w.SeedingDisassemblyCategoryValue.ToString().ToLower().Contains(disassemblyByFilterVM.Search.ToLower())
                  || w.OrderToCompanyName?.ToLower().Contains(disassemblyByFilterVM.Search.ToLower()) == true
                  || w.DocumentCreatorId.ToString().ToLower().Contains(disassemblyByFilterVM.Search.ToLower())
                  || w.SeedingApprovalStatusValue.ToLower().Contains(disassemblyByFilterVM.Search.ToLower())).ToList();
                }
            }
            return orders;
        }
        /// <summary>
        /// Returns false when no attachment has the id. Otherwise it deletes and saves the
        /// attachment and returns true.
        /// </summary>
        public async Task<bool> DeleteAttachmentById(int id)
        {
            var attdetails = _disassemblyAttachmentRepository.GetById(id);
            if (attdetails != null)
            {
                await _disassemblyAttachmentRepository.DeleteAsync(attdetails);
                await _disassemblyAttachmentRepository.SaveAsync();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns only the active attachments of one header. The attachment type and sub-type come
        /// through the sub-type row and are null when no sub-type is set, and Log carries just the
        /// attachment Id.
        /// </summary>
        public async Task<List<ViewAttachmentVM>> GetAttachment(int headerId)
        {
            var dateFormatConverter = new DateFormatConverter();

		IQueryable<ViewAttachmentVM> orders = _disassemblyAttachmentRepository
				.Query().Include(x => x.MasterSubAttachmentType)
					.Where(x => x.IsActive == true && x.DisassemblyHeaderId == headerId)
					.Select(x => new ViewAttachmentVM
					{
						Date = x.Date != null ? dateFormatConverter.FormatDate(x.Date) : null,
						FileName = x.FileName,
						FilePath = x.FilePath,
						SystemName = x.SystemName,
						SeedingValidityTypeValue = x.SeedingValidityTypeValue,
						MasterSubAttachmentTypeId = x.MasterSubAttachmentTypeId,
						MasterAttachmentTypeId = x.MasterSubAttachmentTypeId != null ? x.MasterSubAttachmentType.MasterAttachmentTypeId : null,
						AttachmentType = x.MasterSubAttachmentTypeId != null ? x.MasterSubAttachmentType.MasterAttachmentType.Type : null,
						SubAttachmentType = x.MasterSubAttachmentTypeId != null ? x.MasterSubAttachmentType.Type : null,
						Log = new() { Id = x.Id }
					});
			return orders.ToList();
        }
        /// <summary>
        /// Builds the reminder list over the same rows as GetPendingApproval, adding the waiting
        /// employee's email. WaitingFromDate is the latest history CreatedDate, and WaitingFromDays
        /// is the fractional number of days since then. For example, a latest row stamped 36 hours
        /// ago gives 1.5.
        /// </summary>
        public async Task<List<PendingApprovalNotificationVM>> GetPendingApprovalForNotification(int? employeeId)
        {
            DateFormatConverter dateFormatConverter = new DateFormatConverter();

            IQueryable<DisassemblyHeader> disassemblyHeader = _disassemblyRepository.Query();

            disassemblyHeader = disassemblyHeader.Where(w => w.IsDelete == false
            && w.IsSelfApproved
            && w.SeedingApprovalStatusValue != ApprovalStatus.Closed.ToString()
            && w.SeedingApprovalStatusValue != ApprovalStatus.Approved.ToString());

            // A null employeeId keeps every pending document. Otherwise only documents waiting on
            // that employee are returned.
            if (employeeId != null)
            {
                disassemblyHeader = disassemblyHeader.Where(w => w.WaitingEmployeeId == employeeId);
            }

            var result = disassemblyHeader.Select(x => new PendingApprovalNotificationVM
            {
                Id = x.Id,
                IsActive = x.IsActive,
                DocumentNo = x.DocumentNo,
                WaitingEmployee = x.WaitingEmployee.Name,
                WaitingEmployeeEmail = x.WaitingEmployee.Email,
                WaitingEmployeeId = x.WaitingEmployeeId,
                SeedingApprovalStatusValue = x.SeedingApprovalStatusValue,
                WaitingFromDate = x.ApproverHistory.Select(y => y.CreatedDate).OrderBy(z => z.Value).LastOrDefault().Value,
                WaitingFromDays = (DateTime.Now - x.ApproverHistory.Select(y => y.CreatedDate).OrderBy(z => z.Value).LastOrDefault().Value).TotalDays,
                CreatedDate = x.CreatedDate != null ?
                dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                ModifiedDate = x.ModifiedDate != null ?
                dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
            });
            // Sorted newest Id first before the query runs.
            return result.OrderByDescending(x => x.Id).ToList();
        }
        /// <summary>
        /// Builds the full unfiltered list and then pages it in memory, so every call still reads
        /// all non-deleted headers.
        /// </summary>
        public async Task<PaginationResult<ViewDisassemblyHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            List<ViewDisassemblyHeaderVM> data = await GetAllData(userId);
            return data.ToPaginationResult(pageNumber, pageSize);
        }
        /// <summary>
        /// Applies GetByFilter's in-memory filtering first and then pages the filtered list.
        /// </summary>
        public async Task<PaginationResult<ViewDisassemblyHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDisassemblyByFilterVM disassemblyByFilterVM, int? userId = null)
        {
            List<ViewDisassemblyHeaderVM> data = await GetByFilter(disassemblyByFilterVM, userId);
            return data.ToPaginationResult(pageNumber, pageSize);
        }
    }
}
