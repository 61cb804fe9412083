/*
 * Manages COPS header records: it creates them with a waiting employee chosen by branch load,
 * edits their order numbers and attachments, transfers, accepts, force-closes and converts them to
 * flow, and lists them with per-user inbox and outbox flags. Create, Modify, TransferCops,
 * AcceptCops, ChangeApprovalStatus and the flow-assign step each give the header a new History
 * list holding one COPSHistory entry before saving. Load is counted from the rows that the
 * GetCOPSLoad stored procedure returns, split by their IsOwnBranchLoad value. The listing methods
 * project headers to view models first and then work out the inbox and outbox flags in memory from
 * the projected history.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;
using Contract.Common;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Contracts;
using Services.Common;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using DriveQuote.Services.Common;
using global::Entities.Models;
using global::Entities.ViewModel;

namespace DriveQuote.Services
{
    /// <summary>
    /// _mapper comes from BaseService and does every entity to view-model conversion in this class.
    /// </summary>
    public class CopsService : BaseService<COPSHeader>, ICopsService
    {
        #region Properties
        /// <summary>
        /// Every repository is fetched once in the constructor from the injected unit of work.
        /// </summary>
        private readonly IRepository<COPSHeader> _copsHeaderRepository;
        private readonly IRepository<COPSAttachment> _copsAttachmnetRepository;
        private readonly IRepository<COPSOrderNumber> _copsOrderNumberRepository;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IRepository<MappingEmployeeBranch> _employeebranchRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        private readonly IRepository<DriveQuote.Entities.Models.Modules> _moduleRepository;
        /// <summary>
        /// Read by the ModuleConversion projections and written by ConvertToCopsHistory.
        /// </summary>
        private readonly IRepository<COPSConversionHistory> _copsConversionHistoryRepository;
        /// <summary>
        /// Used only by Create to find the default priority.
        /// </summary>
        private readonly IRepository<MasterPriority> _masterPriorityRepository;

        #endregion Properties

        #region Constructor

        public CopsService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _copsHeaderRepository = unitOfWork.GetRepository<COPSHeader>();
            _copsAttachmnetRepository = unitOfWork.GetRepository<COPSAttachment>();
            _copsOrderNumberRepository = unitOfWork.GetRepository<COPSOrderNumber>();
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
            _employeebranchRepository = unitOfWork.GetRepository<MappingEmployeeBranch>();
            _moduleRepository = unitOfWork.GetRepository<DriveQuote.Entities.Models.Modules>();
            _copsConversionHistoryRepository = unitOfWork.GetRepository<COPSConversionHistory>();
            _masterPriorityRepository = unitOfWork.GetRepository<MasterPriority>();
        }
        #endregion Constructor

        #region public methods
        /// <summary>
        /// createCopsHeaderVM.FlowCreatorId is matched against MasterEmployee.UserId, but the saved
        /// FlowCreatorId is that employee's Id. The waiting employee defaults to the creator and is
        /// replaced by the load-based choice only when the creator has COPSNextUserId set. The
        /// header, its attachments and one history entry are then saved with a single SaveAsync.
        /// </summary>
        public async Task<ViewCopsHeaderVM> Create(CreateCopsHeaderVM createCopsHeaderVM,
            string DocumentNo, List<COPSAttachmentVM> cOPSAttachmentVMs, int? userid, string UserName)
        {

            //Get flow creator
            var creator = _employeeRepository.Query().Where(x => x.UserId == createCopsHeaderVM.FlowCreatorId).FirstOrDefault();
            // Used as the waiting employee when the creator has no configured next user.
            var nextId = creator.Id;
            if (creator.COPSNextUserId.HasValue)
            {
                // May return someone other than the configured next user when that user is out of
                // office or has no spare capacity.
                nextId = await GetNextUserAsPerLoad(creator.COPSNextUserId.Value, creator.Id);
            }
            // The mapped entity is then overwritten with the server-side values that follow.
            var Cops = _mapper.Map<CreateCopsHeaderVM, COPSHeader>(createCopsHeaderVM);
            // if master PriorityId not passed then use default one
            if (!createCopsHeaderVM.MasterPriorityId.HasValue)
            {
                // Needs at least one MasterPriority row with IsDefault. If there is none,
                // FirstOrDefault gives null before .Id is read.
                Cops.MasterPriorityId = _masterPriorityRepository.GetAll().Where(x => x.IsDefault).FirstOrDefault().Id;
            }
            //subject update when subject requested from email service
            Cops.EmailServiceSubject = createCopsHeaderVM.CreatedFromEmailService ?  createCopsHeaderVM.Subject?.Trim() : null;
            // True only when both ModuleName and ConvertedId are supplied.
            Cops.IsCopsAssigned = createCopsHeaderVM.ModuleName != null && createCopsHeaderVM.ConvertedId.HasValue;
            Cops.Attachments = _mapper.Map<List<COPSAttachmentVM>, List<COPSAttachment>>(cOPSAttachmentVMs);
            Cops.CreatedDate = DateTime.Now;
            // Email-created records record the VM's FlowCreatorId as CreatedBy; all others record
            // the calling userid.
            Cops.CreatedBy = createCopsHeaderVM.CreatedFromEmailService ? createCopsHeaderVM.FlowCreatorId : userid;
            Cops.DocumentNo = DocumentNo;
            // Holds the employee Id resolved above, not the user id from the VM.
            Cops.FlowCreatorId = creator.Id;
            Cops.WaitingUserId = nextId;
            // Always false at creation. updateMainFlowAssignFlage sets it to true later.
            Cops.IsFlowAssigned = false;
            // Must be set before AddCOPSHistory, which calls Add on this list.
            Cops.History = new List<COPSHistory>();
            // The entry runs from the creator to WaitingUserId, so WaitingUserId must already be
            // assigned.
            AddCOPSHistory(userid, creator.Id, Cops);
            await _copsHeaderRepository.AddAsync(Cops);

            // Attachments and the history entry are reachable only through the header's
            // collections. No separate repository call adds them.
            await _copsHeaderRepository.SaveAsync();
            return _mapper.Map<COPSHeader, ViewCopsHeaderVM>(Cops);
        }

        /// <summary>
        /// Copies the header's status and Remarks into the entry and uses the header's current
        /// WaitingUserId as the target.
        /// </summary>
        private static void AddCOPSHistory(int? userid, int fromEmployeeId, COPSHeader Cops)
        {
            COPSHistory history = new()
            {
                FromEmployeeId = fromEmployeeId,
                ToEmployeeId = Cops.WaitingUserId,
                SeedingCopsStatusValue = Cops.SeedingCopsStatusValue,
                CreatedBy = userid,
                CreatedDate = DateTime.Now,
                Remarks = Cops.Remarks
            };
            Cops.History.Add(history);
        }

        /// <summary>
        /// The next user keeps the item only if they are in office and under their limit. If they
        /// share a branch with the creator, MaxLoadOwnBranch is the limit; otherwise
        /// MaxLoadOtherBranch is. In every other case the other-branch search runs. Example:
        /// creator branches {1,2} and next-user branches {2,3} share branch 2, so own-branch
        /// capacity is checked. With MaxLoadOwnBranch 5 and 5 own-branch rows, the next user is
        /// full and the search runs.
        /// </summary>
        private async Task<int> GetNextUserAsPerLoad(int nextUserId, int creatorId)
        {
            // An out-of-office next user skips the branch checks entirely.
            if (CheckOutofOfficeUser(nextUserId))
            {
                return await GetNextUserAsPerLoadOtherBranch(nextUserId, creatorId);
            }
            else
            {
                //check if both user are from same branch then check own branch load
                //get creator branch id
                var CretorbranchIds = _employeebranchRepository
                    .FindAll(x => x.MasterEmployeeId == creatorId).Select(x => x.MasterBranchId).ToList();

                var nextUserBranchIds = _employeebranchRepository
                    .FindAll(x => x.MasterEmployeeId == nextUserId).Select(x => x.MasterBranchId).ToList();
                // Any single shared MasterBranchId counts. An employee with no branch mappings
                // never shares one.
                bool checkCommanBranch = CretorbranchIds.Intersect(nextUserBranchIds).Any();
                //if comman branch are avaialbel then check for own branch to assiging
                if (checkCommanBranch)
                {
                    //check for own branch sastify with priority object 
                    var hasOwnBranchCapacity = await CheckOwnBranchLoadCapacity(nextUserId);
                    if (hasOwnBranchCapacity)
                    {
                        return nextUserId;
                    }
                    else
                    {
                        return await GetNextUserAsPerLoadOtherBranch(nextUserId, creatorId);
                    }
                }
                else
                {
                    //check for other branch
                    var Mastemployee = _employeeRepository.GetById(nextUserId);
                    // Other-branch load counts the rows whose IsOwnBranchLoad is false or null.
                    var currentOtherBranchload = await GetCurrentLoadOtherBranch(nextUserId);
                    // Strictly greater: MaxLoadOtherBranch 3 with 3 current rows is full.
                    if ((Mastemployee.MaxLoadOtherBranch > currentOtherBranchload))
                    {
                        return Mastemployee.Id;
                    }
                    else
                    {
                        return await GetNextUserAsPerLoadOtherBranch(nextUserId, creatorId);
                    }
                }
            }
        }
        /// <summary>
        /// Compares the employee's MaxLoadOwnBranch with the own-branch row count, again strictly
        /// greater-than.
        /// </summary>
        private async Task<bool> CheckOwnBranchLoadCapacity(int nextUserId)
        {
            //check load of own branch 
            var CurrentOwnBranchload = await GetCurrentLoadOwnBranch(nextUserId);
            if ((_employeeRepository.Query().Where(x => x.Id == nextUserId).FirstOrDefault().MaxLoadOwnBranch > CurrentOwnBranchload))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts only rows whose IsOwnBranchLoad is true. Rows [true, false, null] give 1 here and
        /// 2 in GetCurrentLoadOtherBranch, so the two counts always add up to the total row count.
        /// </summary>
        public async Task<int> GetCurrentLoadOwnBranch(int employeeId)
        {
            var CurrentOwnBranchload = 0;
            var LoadOfUser = await GetLoadOfUser(employeeId);
            foreach (var Load in LoadOfUser)
            {
                if (Load.IsOwnBranchLoad.HasValue && Load.IsOwnBranchLoad.Value == true)
                {
                    CurrentOwnBranchload = CurrentOwnBranchload + 1;
                }
            }
            return CurrentOwnBranchload;
        }

        /// <summary>
        /// The candidates are active, non-deleted COPS main users other than the creator, taken in
        /// ascending PriorityOtherBranch. The first one that is in office and below
        /// MaxLoadOtherBranch wins. The list can include nextUserId itself.
        /// </summary>
        private async Task<int> GetNextUserAsPerLoadOtherBranch(int nextUserId, int creatorId)
        {
            //get another manager if mananger is out of his load
            var mastemployee = _employeeRepository.FindAll(x => x.Id != creatorId && x.IsCOPSMainUser
                && x.IsActive && !x.IsDelete).OrderBy(x => x.PriorityOtherBranch).ToList();
            foreach (var item in mastemployee)
            {
                if (item.IsCOPSOutOfOffice)
                {
                    continue;
                }
                // Each candidate costs one stored-procedure call, so the cost grows with the
                // number of main users checked before a match.
                var CurrentOtherBranchload = await GetCurrentLoadOtherBranch(item.Id);
                if ((item.MaxLoadOtherBranch > CurrentOtherBranchload))
                {
                    return item.Id;
                }
            }
            // If no candidate qualifies, the original next user is returned even when that user is
            // out of office or full.
            return nextUserId;
        }
        /// <summary>
        /// Counts every row that GetCurrentLoadOwnBranch does not count.
        /// </summary>
        public async Task<int> GetCurrentLoadOtherBranch(int employeeId)
        {
            var CurrentOtherBranchload = 0;
            var LoadOfUser = await GetLoadOfUser(employeeId);
            foreach (var Load in LoadOfUser)
            {
                if (Load.IsOwnBranchLoad.HasValue && Load.IsOwnBranchLoad.Value == true)
                {
                    continue;
                }
                CurrentOtherBranchload = CurrentOtherBranchload + 1;
            }
            return CurrentOtherBranchload;
        }
        /// <summary>
        /// The stored procedure's rows are materialised as COPSHeader entities. Callers read only
        /// IsOwnBranchLoad from them.
        /// </summary>
        private async Task<IList<COPSHeader>> GetLoadOfUser(int nextUserId)
        {
            return await _copsHeaderRepository.FromSqlAsync("Execute GetCOPSLoad {0}", nextUserId);
        }
        /// <summary>
        /// The result of GetById is dereferenced directly, so the employee row must exist.
        /// </summary>
        private bool CheckOutofOfficeUser(int empid)
        {
            return _employeeRepository.GetById(empid).IsCOPSOutOfOffice;
        }
        /// <summary>
        /// Builds a new COPSHeader from the edit VM and copies back the fields the edit must not
        /// change from the stored record. It reassigns the waiting employee, reconciles the order
        /// numbers, saves the header, and then updates the metadata of existing attachments one by
        /// one.
        /// </summary>
        public async Task<ViewCopsHeaderVM> Modify(EditCopsHeaderVM copsHeaderVM, List<COPSAttachmentVM> cOPSAttachmentVMs, int? userid, string UserName)
        {
            var CopsHeader = _mapper.Map<EditCopsHeaderVM, COPSHeader>(copsHeaderVM);
            CopsHeader.Attachments = _mapper.Map<List<COPSAttachmentVM>, List<COPSAttachment>>(cOPSAttachmentVMs);
            CopsHeader.ModifiedBy = userid;
            // One query result serves both the deletion filter and the lookup of rows to update
            // below.
            var AllOrderNumberList = _copsOrderNumberRepository.GetAll();
            // Deletion happens only when the incoming list is non-empty, so a null or empty list
            // removes nothing. Example: stored ids {4,5,6} with incoming ids {4,0} deletes 5 and
            // 6.
            if (copsHeaderVM.OrderNumberList != null && copsHeaderVM.OrderNumberList.Count > 0)
            {
                var OrderNumberListIds = copsHeaderVM.OrderNumberList.Select(x => x.Id).ToList();
                var OrderNumberListToDelete = AllOrderNumberList.Where(x => (x.COPSHeaderId == copsHeaderVM.Id) && !OrderNumberListIds.Contains(x.Id)).ToList();
                _copsOrderNumberRepository.DeleteRange(OrderNumberListToDelete);
            }

            // Reads the stored record through the projection so that the copied values below come
            // from the database rather than the client.
            var data = await GetDataById(copsHeaderVM.Id);
            if (data != null)
            {
                // Creator, document number, flow state, waiting user and email-origin fields
                // always keep their stored values.
                CopsHeader.CreatedBy = data.CreatedBy;
                CopsHeader.CreatedDate = data.CreatedDate;
                CopsHeader.DocumentNo = data.DocumentNo;
                CopsHeader.FlowCreatorId = data.FlowCreatorId;
                CopsHeader.IsFlowAssigned = data.IsFlowAssigned;
                CopsHeader.WaitingUserId = data.WaitingUserId;
                CopsHeader.MessageId = data.MessageId;
                CopsHeader.CreatedFromEmailService = data.CreatedFromEmailService;
                CopsHeader.EmailServiceSubject = data.EmailServiceSubject;
            }


            // With no userid, the record stays with its stored waiting employee. With one, it
            // moves to the editing user's employee record.
            var nextId = data.WaitingUserId;
            if (userid != null)
            {
                nextId = _employeeRepository.Query().Where(x => x.UserId == userid).FirstOrDefault().Id;
            }
            CopsHeader.WaitingUserId = nextId;
            CopsHeader.History = new List<COPSHistory>();
            // From and to are the same employee, which marks an edit rather than a handoff.
            COPSHistory history = new()
            {
                FromEmployeeId = nextId,
                ToEmployeeId = nextId,
                SeedingCopsStatusValue = CopsHeader.SeedingCopsStatusValue,
                CreatedBy = userid,
                CreatedDate = DateTime.Now,
                Remarks = CopsHeader.Remarks
            };
            CopsHeader.History.Add(history);
            CopsHeader.OrderNumberList = new List<COPSOrderNumber>();
            if (copsHeaderVM.OrderNumberList != null)
            {
                foreach (var item in copsHeaderVM.OrderNumberList)
                {
                    // Id 0 marks a new order number. A nonzero Id updates the stored row unless
                    // the incoming item is already flow assigned, in which case it is left
                    // untouched.
                    if (item.Id != 0)
                    {
                        if (!item.IsFlowAssigned.GetValueOrDefault())
                        {
                            // The row is matched on both header and Id, so an Id belonging to
                            // another header finds nothing.
                            var OrderNumberObj = AllOrderNumberList.Where(x => (x.COPSHeaderId == copsHeaderVM.Id) && x.Id == item.Id).FirstOrDefault();
                            OrderNumberObj.OrderNumber = item.OrderNumber.ToString();
                            OrderNumberObj.ModifiedBy = userid;
                            OrderNumberObj.ModifiedDate = DateTime.Now;
                            await _copsOrderNumberRepository.EditAsync(OrderNumberObj);
                            // Each updated order number is saved on its own, before the header is
                            // saved.
                            await _copsOrderNumberRepository.SaveAsync();
                        }

                    }
                    else
                    {
                        var OrderNumber = new COPSOrderNumber()
                        {
                            OrderNumber = item.OrderNumber.ToString(),
                            IsFlowAssigned = false,
                            CreatedBy = userid,
                            CreatedDate = DateTime.Now,
                        };
                        // New order numbers are added only through the header's collection,
                        // without setting COPSHeaderId directly.
                        CopsHeader.OrderNumberList.Add(OrderNumber);
                    }
                }
            }
            await _copsHeaderRepository.EditAsync(CopsHeader);
            await _copsHeaderRepository.SaveAsync();
            // Only entries with a nonzero Id are edited here. New attachments arrive through
            // cOPSAttachmentVMs, which were mapped onto the header above.
            if (copsHeaderVM.COPSAttachmentList != null)
            {
                foreach (var item in copsHeaderVM.COPSAttachmentList)
                {
                    if (item.Id != null && item.Id != 0)
                    {
                        var COPSAttachment = _copsAttachmnetRepository.GetById(item.Id.Value);
                        COPSAttachment.SeedingValidityTypeValue = item.SeedingValidityTypeValue;
                        COPSAttachment.SystemName = item.SystemName;
                        COPSAttachment.MasterSubAttachmentTypeId = item.MasterSubAttachmentTypeId;
                        COPSAttachment.ModifiedBy = userid;
                        COPSAttachment.ModifiedDate = DateTime.Now;
                        await _copsAttachmnetRepository.EditAsync(COPSAttachment);
                        await _copsAttachmnetRepository.SaveAsync();
                    }
                }
            }
            return _mapper.Map<COPSHeader, ViewCopsHeaderVM>(CopsHeader);
        }

        /// <summary>
        /// Returns false when no attachment has the id, and true after the row is deleted and
        /// saved.
        /// </summary>
        public async Task<bool> DeleteAttachmentById(int id)
        {

            var data = _copsAttachmnetRepository.GetById(id);
            if (data != null)
            {
                await _copsAttachmnetRepository.DeleteAsync(data);
                await _copsAttachmnetRepository.SaveAsync();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Ids with no header are skipped and left out of the result. The history's from-employee
        /// is the acting user's employee when userId is given, otherwise the previous waiting
        /// employee. A single SaveAsync at the end commits every edit in the batch.
        /// </summary>
        public async Task<List<ViewCopsHeaderVM>> TransferCops(TransferCopsVM transferCopsVM, int? userId)
        {
            List<ViewCopsHeaderVM> viewCopsHeaderVM = new();
            foreach (var item in transferCopsVM.copsHeaderIdVMs)
            {
                var data = _copsHeaderRepository.GetById(item.CopsHeaderId);
                if (data != null)
                {
                    var prevId = data.WaitingUserId;
                    if (userId != null)
                    {
                        prevId = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault().Id;
                    }
                    // TransferToUserId is stored as the waiting employee and as the history target
                    // without any load or out-of-office check.
                    data.WaitingUserId = transferCopsVM.TransferToUserId;
                    data.History = new List<COPSHistory>();
                    COPSHistory history = new()
                    {
                        FromEmployeeId = prevId,
                        ToEmployeeId = transferCopsVM.TransferToUserId,
                        SeedingCopsStatusValue = data.SeedingCopsStatusValue,
                        CreatedBy = userId,
                        CreatedDate = DateTime.Now,
                        Remarks = data.Remarks
                    };
                    data.History.Add(history);
                    await _copsHeaderRepository.EditAsync(data);
                    viewCopsHeaderVM.Add(_mapper.Map<COPSHeader, ViewCopsHeaderVM>(data));
                }
            }
            await _copsHeaderRepository.SaveAsync();
            return viewCopsHeaderVM;
        }

        /// <summary>
        /// Sets the status to Opened and leaves WaitingUserId as it was. The history entry names
        /// the accepting user's employee as both from and to.
        /// </summary>
        public async Task<ApprovalResponseVM> AcceptCops(AcceptrCopsVM acceptrCopsVM, int userId)
        {
            ApprovalResponseVM approvalResponseVM = new ApprovalResponseVM();
            var data = _copsHeaderRepository.GetById(acceptrCopsVM.CopsHeaderId);
            if (data != null)
            {
                data.SeedingCopsStatusValue = CopsStatus.Opened.ToString();
                var prevId = data.WaitingUserId;
                prevId = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault().Id;
                data.History = new List<COPSHistory>();
                COPSHistory history = new()
                {
                    FromEmployeeId = prevId,
                    ToEmployeeId = prevId,
                    SeedingCopsStatusValue = CopsStatus.Opened.ToString(),
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                    Remarks = data.Remarks
                };
                data.History.Add(history);
                // These two response fields are filled only when the header exists.
                approvalResponseVM.CopsStatus = data.SeedingCopsStatusValue;
                approvalResponseVM.CopsSubject = data.Subject;
            }
            await _copsHeaderRepository.EditAsync(data);

            await _copsHeaderRepository.SaveAsync();
            approvalResponseVM.IsEventCompleted = true;
            approvalResponseVM.DocumentNumber = data.DocumentNo;
            approvalResponseVM.DocumentCreatorId = data.FlowCreatorId;
            approvalResponseVM.WaitingEmployeeId = data.WaitingUserId;
            return approvalResponseVM;
        }

        /// <summary>
        /// Projects every header newest first, then sets the flags for userId, which is compared
        /// with the employee ids in the history. Without userId both flags stay null. IsInbox is
        /// true when the highest-Id history entry goes to userId. IsOutbox is true only when no
        /// entry is Pending, userId sent at least one entry, and the latest entry is not addressed
        /// to userId. Example: history [{Id 1, from 7, to 9}] gives user 7 outbox true and inbox
        /// false, and user 9 outbox false and inbox true.
        /// </summary>
        public async Task<List<ViewCopsHeaderVM>> GetAllData(int? userId)
        {
            // ModuleConversion is the module name on the highest-Id conversion row, or null when
            // that row has no module.
            List<ViewCopsHeaderVM> viewCopsHeaderVM = _copsHeaderRepository.GetAll().OrderByDescending(x => x.CreatedDate).Select(x => new ViewCopsHeaderVM()
            {
                DocumentNo = x.DocumentNo,
                Priority = x.Priority.Name,
                Configuration = x.Configuration,
                Subject = x.Subject,
                CreatedBy = x.CreatedBy,
                CreatedDate = x.CreatedDate,
                FlowCreatorId = x.FlowCreatorId,
                Id = x.Id,
                IsFlowAssigned = x.IsFlowAssigned,
                MasterAssetCategoryId = x.MasterAssetCategoryId,
                MasterAssetDetailId = x.MasterAssetDetailId,
                City = x.City != null ? x.City.Name : null,
                MasterMainCategoryId = x.MasterMainCategoryId,
                MasterSubCategoryId = x.MasterSubCategoryId,
                Remarks = x.Remarks,
                SeedingCopsStatusValue = x.SeedingCopsStatusValue,
                WaitingUserId = x.WaitingUserId,
                MasterModelVersionId = x.MasterModelVersionId,
                ModuleConversion = x.COPSConversionHistory.OrderBy(y => y.Id).LastOrDefault().Module != null ? x.COPSConversionHistory.OrderBy(y => y.Id).LastOrDefault().Module.Name : null,
                History = _mapper.Map<List<COPSHistory>, List<CopsHistoryVM>>(x.History.Where(y => y.IsActive && !y.IsDelete).ToList()),
                AssetCodeSerialNumber = x.AssetCodeSerialNumber,
                CreatedFromEmailService =  x.CreatedFromEmailService,
                EmailServiceSubject = x.EmailServiceSubject,

            }).ToList();
            foreach (var copsHeaderVM in viewCopsHeaderVM)
            {
                copsHeaderVM.IsInbox = null;
                copsHeaderVM.IsOutbox = null;
                if (!userId.HasValue)
                {
                    continue;
                }

                // updateMainFlowAssignFlage writes a Pending entry, so once a header is converted
                // to flow it never shows in an outbox.
                var foundWithEssentialCondition = copsHeaderVM.History.Any(w => w.SeedingCopsStatusValue == CopsStatus.Pending.ToString());
                if (foundWithEssentialCondition)
                {
                    copsHeaderVM.IsOutbox = false;
                }
                else
                {
                    //Find an Obx by condition
                    var isAnyWithOutbox = copsHeaderVM.History.Any(x => x.FromEmployeeId == userId);
                    if (isAnyWithOutbox)
                    {
                        //find a Inbox with condition
                        var isAnyWithInbox = GetInboxFlag(employeeId: userId, historyVMs: copsHeaderVM.History);
                        // GetInboxFlag never returns null, so this is the plain negation of the
                        // inbox result.
                        copsHeaderVM.IsOutbox = isAnyWithInbox.HasValue && isAnyWithInbox.Value ? false : true;
                    }
                    else
                    {
                        copsHeaderVM.IsOutbox = false;
                    }
                }

                copsHeaderVM.IsInbox = GetInboxFlag(employeeId: userId, historyVMs: copsHeaderVM.History);
            }

            // Re-applies the same CreatedDate order the projection already used.
            return viewCopsHeaderVM.OrderByDescending(x => x.CreatedDate).ToList();
        }

        /// <summary>
        /// It's a flag for OutBox feature
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="historyVMs"></param>
        /// <returns></returns>
        private static bool? GetOutboxFlag(int? employeeId, List<CopsHistoryVM> historyVMs)
        {
            // if any history that has eseeding status is pending then insert in outbox
            var foundWithEssentialCondition = historyVMs.Any(w => w.SeedingCopsStatusValue == CopsStatus.Pending.ToString());
            // Same decision as the inline blocks in GetAllData and GetByFilter: a Pending entry
            // anywhere rules the item out of the outbox.
            if (foundWithEssentialCondition)
            {
                return false;
            }
            else
            {
                //Find an obx by condition
                var foundWithConditionOfObx = historyVMs.Any(x => x.FromEmployeeId == employeeId);
                // The employee must appear as the sender of some entry before the latest-entry
                // check is made.
                if (foundWithConditionOfObx)
                {
                    //find a Inbox with condition
                    var isAnyWithInbox = GetInboxFlag(employeeId: employeeId, historyVMs: historyVMs);
                    // if last to match for out box condition then insert in outbox entry else inbox entry
                    if (!isAnyWithInbox.Value)
                    {
                        // Outbox only when the latest entry is not addressed back to this
                        // employee.
                        return true;
                    }

                }
            }

            return false;
        }
        /// <summary>
        /// It's a flag for Inbox Feature
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="historyVMs"></param>
        /// <returns></returns>
        private static bool? GetInboxFlag(int? employeeId, List<CopsHistoryVM> historyVMs)
        {
            //find a Inbox with condition
            var historyToMatch = historyVMs.OrderBy(x => x.Id).LastOrDefault();
            // Takes the entry with the highest Id, not the newest CreatedDate. An empty history
            // gives false.
            if (historyToMatch != null && historyToMatch.ToEmployeeId == employeeId)
            {
                return true;
            }
            return false;
        }

        public async Task<ViewCopsHeaderByIdVM> GetDataById(int id, int? userId = null)
        {
            // Attachments, history and order numbers are each limited to active, non-deleted rows.
            // IsClosedCops compares the status text with CopsStatus.Closed.
            ViewCopsHeaderByIdVM viewCopsHeaderVM = _copsHeaderRepository.GetAll().Where(x => x.Id == id).Select(x => new ViewCopsHeaderByIdVM()
            {
                DocumentNo = x.DocumentNo,
                Priority = x.Priority.Name,
                Configuration = x.Configuration,
                Subject = x.Subject,
                CreatedBy = x.CreatedBy,
                CreatedDate = x.CreatedDate,
                FlowCreatorId = x.FlowCreatorId,
                Id = x.Id,
                IsFlowAssigned = x.IsFlowAssigned,
                MasterAssetCategoryId = x.MasterAssetCategoryId,
                MasterAssetDetailId = x.MasterAssetDetailId,
                City = x.City != null ? x.City.Name : null,
                MasterMainCategoryId = x.MasterMainCategoryId,
                MasterSubCategoryId = x.MasterSubCategoryId,
                Remarks = x.Remarks,
                SeedingCopsStatusValue = x.SeedingCopsStatusValue,
                WaitingUserId = x.WaitingUserId,
                MasterModelVersionId = x.MasterModelVersionId,
                ModuleConversion = x.COPSConversionHistory.OrderBy(y => y.Id).LastOrDefault().Module != null ? x.COPSConversionHistory.OrderBy(y => y.Id).LastOrDefault().Module.Name : null,
                Attachments = _mapper.Map<List<COPSAttachment>, List<ViewAttachmentVM>>(x.Attachments.Where(y => y.IsActive && !y.IsDelete).ToList()),
                History = _mapper.Map<List<COPSHistory>, List<CopsHistoryVM>>(x.History.Where(y => y.IsActive && !y.IsDelete).ToList()),
                AssetCodeSerialNumber = x.AssetCodeSerialNumber,
                OrderNumberList = _mapper.Map<List<COPSOrderNumber>, List<COPSOrderNumberVM>>(x.OrderNumberList.Where(y => y.IsActive && !y.IsDelete).OrderBy(y => y.Id).ToList()),
                IsClosedCops = x.SeedingCopsStatusValue == CopsStatus.Closed.ToString(),
                WaitingEmployee = x.WaitingUser.ID.ToString() == x.WaitingUserId.ToString() ? null : x.WaitingUser.Employee.Name,
                CopsOrderNumbers = x.OrderNumberList.Where(y => y.IsActive && !y.IsDelete).OrderBy(y => y.Id).OrderBy(x => x.Id).Select(y => y.OrderNumber).ToList(),
                CreatedFromEmailService = x.CreatedFromEmailService,
                EmailServiceSubject = x.EmailServiceSubject,
                MessageId = x.MessageId,
            }).FirstOrDefault();

            if (viewCopsHeaderVM != null)
            {
                // Each order number is stamped with the reader's userId and a DateTime.Now taken
                // at read time, replacing the stored creation values.
                foreach (var orderNumber in viewCopsHeaderVM.OrderNumberList)
                {
                    var readerLog = ReaderLog(userId);
                    orderNumber.CreatedBy = readerLog.CreatedBy;
                    orderNumber.CopsCreatedDate = readerLog.CreatedDate;
                }
                // The sort uses those read-time stamps, so the resulting order comes from
                // timestamps taken one per item during the loop.
                viewCopsHeaderVM.OrderNumberList = viewCopsHeaderVM.OrderNumberList.OrderByDescending(x => x.CopsCreatedDate).ToList();
                // History is returned newest first by CreatedDate.
                viewCopsHeaderVM.History = viewCopsHeaderVM.History.OrderByDescending(x => x.CreatedDate).ToList();
            }
            return viewCopsHeaderVM;
        }

        /// <summary>
        /// The log of the reader: who reads the order numbers, and when
        /// </summary>
        private static LogUpdateVM ReaderLog(int? userId)
        {
            return new LogUpdateVM { CreatedBy = userId, CreatedDate = DateTime.Now };
        }

        /// <summary>
        /// Clears EditingBy only when the requester is the current editor. A missing record or
        /// another editor causes no change and no save.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {

            var data = _copsHeaderRepository.GetById(id);
            if (data?.EditingBy == userid)
            {
                data.EditingBy = null;
                await _copsHeaderRepository.EditAsync(data);
                await _copsHeaderRepository.SaveAsync();
            }
        }

        /// <summary>
        /// Marks each listed order number as flow assigned, and marks the header itself once all of
        /// its order numbers are. Example: with order numbers "A" and "B", calling with ["A"] marks
        /// A only (2 rows, 1 assigned). A later call with ["B"] reaches 2 of 2 and marks the
        /// header. A null or empty list marks the header straight away.
        /// </summary>
        public async Task ConvertToFlow(int id, List<string> orderNoList)
        {
            if (orderNoList != null && orderNoList.Count > 0)
            {
                var OrderNoList = _copsOrderNumberRepository.GetAll().Where(x => x.COPSHeaderId == id).ToList();
                foreach (var order in orderNoList)
                {
                    if (order != null)
                    {
                        // Matches the exact order-number text. With duplicate texts, only the
                        // first match is marked.
                        var OrderNoData = OrderNoList.Where(x => x.OrderNumber == order).FirstOrDefault();
                        if (OrderNoData != null)
                        {
                            OrderNoData.IsFlowAssigned = true;
                            await _copsOrderNumberRepository.EditAsync(OrderNoData);
                            await _copsOrderNumberRepository.SaveAsync();
                        }
                    }
                    else
                    {
                        // A null entry in the list also triggers the header update.
                        await updateMainFlowAssignFlage(id);
                    }
                }
                // Counts the same in-memory rows that were just marked, so this call's changes are
                // included. A header with no order-number rows gives 0 == 0.
                if (OrderNoList.Count() == OrderNoList.Where(x => x.IsFlowAssigned == true).Count())
                {
                    await updateMainFlowAssignFlage(id);
                }
            }
            else
            {
                await updateMainFlowAssignFlage(id);
            }
        }

        /// <summary>
        /// Sets the header to flow assigned and Pending, and adds a history entry from and to the
        /// creator. CreatedBy is the creator employee's UserId, not the caller's id.
        /// </summary>
        private async Task updateMainFlowAssignFlage(int id)
        {
            var result = _copsHeaderRepository.GetById(id);
            result.IsFlowAssigned = true;
            result.SeedingCopsStatusValue = CopsStatus.Pending.ToString();
            result.History = new List<COPSHistory>();
            COPSHistory history = new()
            {
                FromEmployeeId = result.FlowCreatorId,
                ToEmployeeId = result.FlowCreatorId,
                SeedingCopsStatusValue = CopsStatus.Pending.ToString(),
                CreatedBy = _employeeRepository.Find(x => x.Id == result.FlowCreatorId).UserId,
                CreatedDate = DateTime.Now,

            };
            result.History.Add(history);
            await _copsHeaderRepository.EditAsync(result);
            await _copsHeaderRepository.SaveAsync();
        }

        /// <summary>
        /// Filters on IsActive only. The type and sub-type names are null when the attachment has
        /// no MasterSubAttachmentTypeId.
        /// </summary>
        public async Task<List<ViewAttachmentVM>> GetAttachment(int headerId)
        {
            var dateFormatConverter = new DateFormatConverter();
            var COPSAttachmentListVM = _copsAttachmnetRepository.Query().Include(x => x.MasterSubAttachmentType)
                .Where(x => x.IsActive && x.COPSHeaderId == headerId).Select(x => new ViewAttachmentVM
                {
                    Date = x.Date != null ? dateFormatConverter.FormatDate(x.Date) : null,
                    FileName = x.FileName,
                    FilePath = x.FilePath,
                    SystemName = x.SystemName,
                    SeedingValidityTypeValue = x.SeedingValidityTypeValue,
                    MasterSubAttachmentTypeId = x.MasterSubAttachmentTypeId,
                    MasterAttachmentTypeId = x.MasterSubAttachmentTypeId != null
                        ? x.MasterSubAttachmentType.MasterAttachmentTypeId
                        : null,
                    AttachmentType = x.MasterSubAttachmentTypeId != null
                        ? x.MasterSubAttachmentType.MasterAttachmentType.Type
                        : null,
                    SubAttachmentType = x.MasterSubAttachmentTypeId != null
                        ? x.MasterSubAttachmentType.Type
                        : null,
                    Id = x.Id,

                }).ToList();

            return COPSAttachmentListVM;

        }
        /// <summary>
        /// The stored MessageId is upper-cased but the argument is not, so only an upper-case
        /// messageId can match.
        /// </summary>
        public async Task<bool> GetCopsHeaderByMessageId(string messageId)
        {
            return _copsHeaderRepository.Query().Any(x => x.MessageId.ToUpper() == messageId && !x.IsDelete);
        }
        public async Task<bool> GetCopsHeaderBySubject(string subject)
        {
            // True when the upper-cased Subject or EmailServiceSubject equals the argument as
            // passed, among non-deleted headers.
            return _copsHeaderRepository.Query().Any(x => (x.Subject.ToUpper() == subject || x.EmailServiceSubject.ToUpper() == subject) && !x.IsDelete);
        }
        public async Task<string> GetDocNoBySubjectAndMessageId(string subject, string messageId)
        {
            // Subject and message id must both match in upper case. When several headers match,
            // the one with the highest Id supplies the document number.
            return _copsHeaderRepository.Query().Where(x => x.Subject.ToUpper() == subject && x.MessageId.ToUpper() == messageId && !x.IsDelete).OrderBy(x => x.Id).Select(x => x.DocumentNo).LastOrDefault();
        }
        /// <summary>
        /// History is included and projected so that the same inbox and outbox rules as GetAllData
        /// can be applied after FiltersBy narrows the list.
        /// </summary>
        public async Task<List<ViewCopsHeaderVM>> GetByFilter(ViewCOPSByFilterVM cOPSByFilterVM, int? userId = null)
        {
            var viewCopsHeaderVM = await this._copsHeaderRepository.Query()
                .Include(x => x.History).ProjectTo<ViewCopsHeaderVM>(this._mapper.ConfigurationProvider)
                .FiltersBy(cOPSByFilterVM)
                .OrderByDescending(x => x.CreatedDate)
                .ToListAsync();
            foreach (var copsHeaderVM in viewCopsHeaderVM)
            {
                copsHeaderVM.IsInbox = null;
                copsHeaderVM.IsOutbox = null;
                if (!userId.HasValue)
                {
                    continue;
                }
                var foundWithEssentialCondition = copsHeaderVM.History.Any(w => w.SeedingCopsStatusValue == CopsStatus.Pending.ToString());
                if (foundWithEssentialCondition)
                {
                    copsHeaderVM.IsOutbox = false;
                }
                else
                {
                    //Find an Obx by condition
                    var isAnyWithOutbox = copsHeaderVM.History.Any(x => x.FromEmployeeId == userId);
                    if (isAnyWithOutbox)
                    {
                        //find a Inbox with condition
                        var isAnyWithInbox = GetInboxFlag(employeeId: userId, historyVMs: copsHeaderVM.History);
                        copsHeaderVM.IsOutbox = isAnyWithInbox.HasValue && isAnyWithInbox.Value ? false : true;
                    }
                    else
                    {
                        copsHeaderVM.IsOutbox = false;
                    }
                }
                copsHeaderVM.IsInbox = GetInboxFlag(employeeId: userId, historyVMs: copsHeaderVM.History);
            }
            return viewCopsHeaderVM;
        }

        /// <summary>
        /// The header and module ids fall back to 0 when no match is found. The module name is
        /// compared trimmed and case-insensitively. ConvertedId must have a value or .Value throws.
        /// </summary>
        public async Task ConvertToCopsHistory(string DocNo, string ModuleName, int? ConvertedId)
        {
            var CopsId = _copsHeaderRepository.Query().Where(x => x.DocumentNo == DocNo).Select(x => x.Id).FirstOrDefault();
            var ModuleId = _moduleRepository.GetAll().Where(x => x.Name.ToLower() == ModuleName.Trim().ToLower()).Select(x => x.Id).FirstOrDefault();
            var CopsConversionHistory = new COPSConversionHistory();
            CopsConversionHistory.ModuleId = ModuleId;
            CopsConversionHistory.COPSHeaderId = CopsId;
            CopsConversionHistory.FromConvertedId = ConvertedId.Value;
            await _copsConversionHistoryRepository.AddAsync(CopsConversionHistory);
            await _copsConversionHistoryRepository.SaveAsync();
        }
        /// <summary>
        /// Returns the Id of the first User with exactly this email, or 0 when there is none.
        /// </summary>
        public async Task<int> getEmpByEmail(string email)
        {
            var user = _userRepository.GetAll().Where(x => x.Email == email).FirstOrDefault();
            if (user != null)
            {
                return user.Id;
            }
            return 0;
        }
        /// <summary>
        /// Only ForceClosed is handled, matched trimmed and case-insensitively. Any other event, or
        /// a missing header, returns a response with nothing set. Force-closing sets Closed, stores
        /// the closing remark and hands the record back to the creator with a matching history
        /// entry.
        /// </summary>
        public async Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks)
        {
            ApprovalResponseVM approvalResponseVM = new ApprovalResponseVM();
            var data = _copsHeaderRepository.GetById(id);
            if (data != null)
            {
                var prevId = data.WaitingUserId;
                if (userId != null)
                {
                    prevId = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault().Id;
                }
                if (seedingApprovalEventValue.Trim().ToLower() == ApprovalEvent.ForceClosed.ToString().Trim().ToLower())
                {
                    approvalResponseVM.SeedingApprovalEventValue = ApprovalEvent.ForceClosed.ToString();
                    data.SeedingCopsStatusValue = CopsStatus.Closed.ToString();
                    data.ClosingRemark = remarks;
                    data.WaitingUserId = data.FlowCreatorId;
                    data.History = new List<COPSHistory>();
                    COPSHistory history = new()
                    {
                        FromEmployeeId = prevId,
                        ToEmployeeId = data.FlowCreatorId,
                        SeedingCopsStatusValue = CopsStatus.Closed.ToString(),
                        CreatedBy = userId,
                        CreatedDate = DateTime.Now,
                        Remarks = remarks
                    };
                    data.History.Add(history);
                    await _copsHeaderRepository.EditAsync(data);

                    await _copsHeaderRepository.SaveAsync();
                    approvalResponseVM.IsEventCompleted = true;
                    approvalResponseVM.DocumentNumber = data.DocumentNo;
                    // WaitingUserId now equals FlowCreatorId, so this is the creator's name.
                    approvalResponseVM.ToEmployee = _employeeRepository.GetById(data.WaitingUserId).Name;
                    approvalResponseVM.DocumentCreatorId = data.FlowCreatorId;
                    approvalResponseVM.WaitingEmployeeId = data.WaitingUserId;
                    approvalResponseVM.Message = data.DocumentNo + " is Closed ";
                }

            }
            return approvalResponseVM;
        }
        /// <summary>
        /// With a userId, every record is loaded through GetAllData, then filtered and paged in
        /// memory. IsInbox null keeps everything, true keeps inbox items and false keeps outbox
        /// items. Without a userId, paging runs inside the query and no flags are computed.
        /// </summary>
        public async Task<PaginationResult<ViewCopsHeaderVM>> GetAllDataByPagination(int pageNumber,
        int pageSize, int? userId, bool? IsInbox)
        {
            if (userId != null)
            {
                return (await GetAllData(userId)).Where(x => IsInbox == null || (IsInbox.Value ? x.IsInbox : x.IsOutbox) == true).ToPaginationResult(pageNumber, pageSize);
            }
            return await _copsHeaderRepository
                 .Query()
                 .Include(x => x.History)
                 .Include(x => x.WaitingUser)
                 .Include(x => x.WaitingUser.Employee)
                 .Include(x => x.OrderNumberList)
                 .Include(x => x.COPSConversionHistory)
                 .Include(x => x.City)
                 .Include(x => x.Priority)
                 .ProjectTo<ViewCopsHeaderVM>(this._mapper.ConfigurationProvider)
                 .OrderByDescending(x => x.CreatedDate).ApplyPagination(pageNumber, pageSize);
        }

        /// <summary>
        /// userId is not read, and IsInbox and IsOutbox keep whatever the projection gives them.
        /// Filtering, ordering and paging all run on the projected query.
        /// </summary>
        public async Task<PaginationResult<ViewCopsHeaderVM>> GetByFilterPagination(int pageNumber,
          int pageSize, ViewCOPSByFilterVM cOPSByFilterVM, int? userId)
        {
            var viewCopsHeaderVM = await this._copsHeaderRepository.Query()
                .ProjectTo<ViewCopsHeaderVM>(this._mapper.ConfigurationProvider)
                .FiltersBy(cOPSByFilterVM)
                .OrderByDescending(x => x.CreatedDate).ApplyPagination(pageNumber, pageSize);
            return viewCopsHeaderVM;
        }
        #endregion public methods
    }
}
