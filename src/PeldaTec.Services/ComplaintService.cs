/*
 * Runs a complaint workflow in which each create, edit or approval step sets the employee a
 * complaint is waiting on and adds a history row recording sender, receiver and status.
 * Administrators come from IMasterComplaintAdministratorService, matched by plant and complaint
 * type, and self-approved complaints are routed to them. The listing methods load every complaint
 * with its history, sort each into the calling user's inbox or outbox by reading that history, and
 * then filter and page in memory. Most methods first resolve the calling user to a MasterEmployee
 * by user id and use that record's Id from then on.
 */
using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.Services
{
    /// <summary>
    /// Inherits the generic base service for Complaint, which supplies the _mapper and the awaited
    /// GetById used by the methods below.
    /// </summary>
    public class ComplaintService : global::Services.Common.BaseService<Complaint>, IComplaintService
    {
        private readonly IRepository<Complaint> _complaintRepository;
        private readonly IRepository<ComplaintAttachment> _complaintAttachmentRepository;
        private readonly IRepository<ComplaintRemark> _complaintRemarkRepository;
        private readonly IRepository<global::Entities.Models.User> _userRepository;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IRepository<ComplaintHistory> _complaintHistory;
        /// <summary>
        /// Supplies administrator assignments, each tying an employee to a plant and complaint type
        /// with an active flag. Every lookup in this class fetches the full list, waits on it
        /// synchronously through Result, and filters it in memory.
        /// </summary>
        private IMasterComplaintAdministratorService _masterComplaintAdministratorService;
        private readonly IRepository<MasterComplaintType> _masterComplaintTypeRepository;
        private readonly ICommonService _commonService;

        /// <summary>
        /// All repositories are taken from the one unit of work passed in, so they work against the
        /// same store.
        /// </summary>
        public ComplaintService(IUnitOfWork unitOfWork, IMapper mapper, ICommonService commonService, IMasterComplaintAdministratorService masterComplaintAdministratorService) : base(unitOfWork, mapper)
        {
            _complaintRepository = unitOfWork.GetRepository<Complaint>();
            _complaintAttachmentRepository = unitOfWork.GetRepository<ComplaintAttachment>();
            _complaintRemarkRepository = unitOfWork.GetRepository<ComplaintRemark>();
            _userRepository = unitOfWork.GetRepository<global::Entities.Models.User>();
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _complaintHistory = unitOfWork.GetRepository<ComplaintHistory>();
            _masterComplaintAdministratorService = masterComplaintAdministratorService;
            _commonService = commonService;
            _masterComplaintTypeRepository = unitOfWork.GetRepository<MasterComplaintType>();
        }

        /// <summary>
        /// Creates a complaint that starts with the creator: it waits on the creator's own employee
        /// record, has no administrator, and gets one history row from and to that employee with
        /// status Created.
        /// </summary>
        public async Task<ComplaintVM> Create(CreateComplaintVM createComplaintVM, int? userId, List<ComplaintAttachmentVM> complaintAttachment)
        {
            var Complaint = _mapper.Map<CreateComplaintVM, Complaint>(createComplaintVM);

            // The user id is resolved to its employee record, and that record's Id fills the
            // sender and waiting fields below.
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            Complaint.Attachments = _mapper.Map<List<ComplaintAttachmentVM>, List<ComplaintAttachment>>(complaintAttachment);
            Complaint.CreatedDate = DateTime.Now;
            Complaint.CreatedBy = userId;
            Complaint.FromEmployeeId = employee.Id;
            Complaint.WaitingEmployeeId = employee.Id;
            Complaint.DocumentDate = DateTime.Now;
            // Set explicitly to null, so this path never assigns an administrator, whatever the
            // mapped view model carried.
            Complaint.MasterComplaintAdministratorId = null;
            Complaint.ComplaintStatusValue = ComplaintStatus.Created.ToString();
            Complaint.History = new List<ComplaintHistory>();
            ComplaintHistory history = new ComplaintHistory()
            {
                CreatedBy = userId,
                CreatedDate = DateTime.Now,
                FromEmployeeId = employee.Id,
                ToEmployeeId = Complaint.WaitingEmployeeId.Value,
                SeedingComplaintStatus = Complaint.ComplaintStatusValue
            };
            Complaint.History.Add(history);
            await _complaintRepository.AddAsync(Complaint);
            await _complaintRepository.SaveAsync();
            return _mapper.Map<Complaint, ComplaintVM>(Complaint);
        }

        /// <summary>
        /// Creates a complaint like Create but also picks an administrator and, for a self-approved
        /// complaint, routes it straight to that administrator.
        /// </summary>
        public async Task<ComplaintVM> Create_V1(CreateComplaintVM createComplaintVM, int? userId, List<ComplaintAttachmentVM> complaintAttachment)
        {
            var Complaint = _mapper.Map<CreateComplaintVM, Complaint>(createComplaintVM);
            int? administratorEmployeeId = null;


            // Fallback: the first active administrator in the list, whatever its plant or type. It
            // stays in use only when no active assignment matches the complaint's plant and type
            // below.
            administratorEmployeeId = _masterComplaintAdministratorService.GetAll().Result.Where(x => x.IsActive).FirstOrDefault()?.MasterEmployeeId;

            // A specific match overrides the fallback. For example, with plant 3 and type 7, an
            // active assignment for plant 3 and type 7 wins over the first active entry.
            var maComAdmin = _masterComplaintAdministratorService.GetAll().Result.Where(x => x.MasterPlantId == createComplaintVM.MasterPlantId && x.MasterComplaintTypeId == createComplaintVM.MasterComplaintTypeId && x.IsActive).FirstOrDefault();
            if (maComAdmin != null)
            {
                administratorEmployeeId = maComAdmin.MasterEmployeeId;

            }


            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            Complaint.Attachments = _mapper.Map<List<ComplaintAttachmentVM>, List<ComplaintAttachment>>(complaintAttachment);
            Complaint.CreatedDate = DateTime.Now;
            Complaint.CreatedBy = userId;
            Complaint.FromEmployeeId = employee.Id;
            Complaint.WaitingEmployeeId = employee.Id;
            Complaint.DocumentDate = DateTime.Now;
            Complaint.ComplaintStatusValue = ComplaintStatus.Created.ToString();
            Complaint.MasterComplaintAdministratorId = administratorEmployeeId;

            // Only a self-approved complaint is handed to the administrator and gets a history row
            // here. Otherwise it keeps waiting on the creator and no history row is added by this
            // method.
            if (createComplaintVM.IsSelfApproved)
            { 
                Complaint.WaitingEmployeeId = administratorEmployeeId;
            
                    Complaint . History = new List<ComplaintHistory>();
                ComplaintHistory history = new ComplaintHistory()
                {
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                    FromEmployeeId = employee.Id,
                    ToEmployeeId = Complaint.WaitingEmployeeId.Value,
                    SeedingComplaintStatus = Complaint.ComplaintStatusValue
                };
                Complaint.History.Add(history);
               
            }
            
            // Copied after the branch, so the stored flag always matches the request, whichever
            // branch ran.
            Complaint.IsSelfApproved = createComplaintVM.IsSelfApproved;
            await _complaintRepository.AddAsync(Complaint);
            await _complaintRepository.SaveAsync();
            return _mapper.Map<Complaint, ComplaintVM>(Complaint);
        }

        /// <summary>
        /// Saves an edited complaint and re-routes it: the waiting employee is decided from the
        /// requested recipient, the administrator and the new status, then one history row records
        /// the step and the listed existing attachments are updated.
        /// </summary>
        public async Task<ComplaintVM> Modify(EditComplaintVM editComplaintVM, int? userId, List<ComplaintAttachmentVM> complaintAttachment)
        {
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            // Every remark of this complaint is marked for deletion before the edit is saved.
            var complaintRemarkToRemove = _complaintRemarkRepository.FindAll(x => x.ComplaintId == editComplaintVM.Id).ToList();
            _complaintRemarkRepository.DeleteRange(complaintRemarkToRemove);
            Complaint data = _mapper.Map<EditComplaintVM, Complaint>(editComplaintVM);
            data.Attachments = _mapper.Map<List<ComplaintAttachmentVM>, List<ComplaintAttachment>>(complaintAttachment);
            data.ModifiedBy = userId;
            // ToUserId is used as an employee id as it stands. Without it the complaint waits on
            // the editor's own employee record.
            int? waitingEmployeeId = (editComplaintVM.ToUserId.HasValue ? editComplaintVM.ToUserId : employee.Id);

            var complaints = await GetById(editComplaintVM.Id);
            if (complaints != null)
            {
                int? ma_id = null;
                // The stored complaint decides self-approval here; the flag in the edit request is
                // not read.
                if (complaints.IsSelfApproved)
                {
                    ma_id = complaints.MasterComplaintAdministratorId;

                    // Reads as: no administrator yet, or (the type changed and the new status is
                    // Created). For example, a stored administrator with type 2 edited to type 5
                    // while still Created triggers a new lookup for the new plant and type, which
                    // may give null when nothing active matches.
                    if (ma_id == null || ma_id != null && complaints.MasterComplaintTypeId != editComplaintVM.MasterComplaintTypeId
                        && editComplaintVM.ComplaintStatusValue == ComplaintStatus.Created.ToString())
                    {

                        var maComAdmin = _masterComplaintAdministratorService.GetAll().Result.Where(x => x.MasterPlantId == editComplaintVM.MasterPlantId && x.MasterComplaintTypeId == editComplaintVM.MasterComplaintTypeId && x.IsActive).FirstOrDefault();
                        ma_id = maComAdmin?.MasterEmployeeId;

                    }

                }

                // Creation fields come from the stored record so the mapped edit does not
                // overwrite them.
                data.IsSelfApproved = complaints.IsSelfApproved;
                data.CreatedBy = complaints.CreatedBy;
                data.CreatedDate = complaints.CreatedDate;
                data.FromEmployeeId = employee.Id;
                // For a complaint that is not self-approved ma_id stays null, so the administrator
                // id is written as null.
                data.MasterComplaintAdministratorId = ma_id;

                // An edit by anyone other than the administrator sends the complaint to the
                // administrator, overriding ToUserId. An edit by the administrator keeps the
                // earlier choice.
                if (data.MasterComplaintAdministratorId != null && employee.Id != data.MasterComplaintAdministratorId)
                {
                    waitingEmployeeId = data.MasterComplaintAdministratorId;
                }



                // Approval sends the complaint back to the employee record of the user who created
                // it, taking priority over the routing above.
                if (editComplaintVM.ComplaintStatusValue == ComplaintStatus.Approved.ToString())
                {
                    waitingEmployeeId = _employeeRepository.Query().Where(x => x.UserId == complaints.CreatedBy).FirstOrDefault().Id;

                  // An existing closed date is kept; only a missing one is set to now.
                  data.ClosedDate =  data.ClosedDate  != null ?  data.ClosedDate  : DateTime.Now;

                }

            }
            
            // These run even when GetById found nothing; in that case waitingEmployeeId is still
            // ToUserId or the editor.
            data.FromEmployeeId = employee.Id;
            data.WaitingEmployeeId = waitingEmployeeId;
            // History is replaced by a list holding only this step's row, from the editor to the
            // chosen waiting employee with the edited status.
            data.History = new List<ComplaintHistory>();
            ComplaintHistory history = new ComplaintHistory()
            {
                CreatedBy = userId,
                CreatedDate = DateTime.Now,
                FromEmployeeId = employee.Id,
                ToEmployeeId = waitingEmployeeId.Value,
                SeedingComplaintStatus = data.ComplaintStatusValue
            };
            data.History.Add(history);

            await _complaintRepository.EditAsync(data);
            await _complaintRepository.SaveAsync();

            // Existing attachments, those with a non-zero Id, get their validity type, system name
            // and sub-type updated, each saved on its own. Entries without an Id are not handled
            // by this loop.
            if (editComplaintVM.ComplaintAttachmentList != null)
            {
            foreach (var item in editComplaintVM.ComplaintAttachmentList)
            {
                if (item.Id != null && item.Id != 0) {

                    var complaintAttachment1 = _complaintAttachmentRepository.GetById(item.Id.Value);
                    complaintAttachment1.SeedingValidityTypeValue = item.SeedingValidityTypeValue;
                    complaintAttachment1.SystemName = item.SystemName;
                    complaintAttachment1.MasterSubAttachmentTypeId = item.MasterSubAttachmentTypeId;
                    complaintAttachment1.ModifiedBy = userId;
                    complaintAttachment1.ModifiedDate = DateTime.Now;

                    await _complaintAttachmentRepository.EditAsync(complaintAttachment1);
                    await _complaintAttachmentRepository.SaveAsync();


                }

            }
            }


            return _mapper.Map<Complaint, ComplaintVM>(data);

        }

        /// <summary>
        /// A variant of Modify in which the edit request, not the stored record, decides
        /// self-approval, and routing and history happen only when the request is self-approved.
        /// </summary>
        public async Task<ComplaintVM> Modify_V1(EditComplaintVM editComplaintVM, int? userId, List<ComplaintAttachmentVM> complaintAttachment)
        {
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            var complaintRemarkToRemove = _complaintRemarkRepository.FindAll(x => x.ComplaintId == editComplaintVM.Id).ToList();
            _complaintRemarkRepository.DeleteRange(complaintRemarkToRemove);
            Complaint data = _mapper.Map<EditComplaintVM, Complaint>(editComplaintVM);
            data.Attachments = _mapper.Map<List<ComplaintAttachmentVM>, List<ComplaintAttachment>>(complaintAttachment);
            data.ModifiedBy = userId;
            // The default holds for an edit that is not self-approved: the complaint waits on the
            // editor and no history row is added.
            int? waitingEmployeeId = employee.Id;


            var complaints = await GetById(editComplaintVM.Id);
            if (complaints != null)
            {
                int? ma_id = null;
                ma_id = complaints.MasterComplaintAdministratorId;

                // Same lookup rule as Modify, but applied whether or not the complaint is
                // self-approved, so the administrator can be filled in or changed on any edit.
                if (ma_id == null || ma_id != null && complaints.MasterComplaintTypeId != editComplaintVM.MasterComplaintTypeId
                    && editComplaintVM.ComplaintStatusValue == ComplaintStatus.Created.ToString())
                {

                    var maComAdmin = _masterComplaintAdministratorService.GetAll().Result.Where(x => x.MasterPlantId == editComplaintVM.MasterPlantId && x.MasterComplaintTypeId == editComplaintVM.MasterComplaintTypeId && x.IsActive).FirstOrDefault();
                    ma_id = maComAdmin?.MasterEmployeeId;

                }

                data.MasterComplaintAdministratorId = ma_id;


                // Within this branch the order is: requested recipient or editor, then the
                // administrator when the editor isn't the administrator, then the creator for
                // Approved or Closed. The last applicable step wins.
                if (editComplaintVM.IsSelfApproved)
                { 
                
                    waitingEmployeeId = (editComplaintVM.ToUserId.HasValue ? editComplaintVM.ToUserId : employee.Id);

                     if (data.MasterComplaintAdministratorId != null && employee.Id != data.MasterComplaintAdministratorId)
                    {
                        waitingEmployeeId = data.MasterComplaintAdministratorId;
                    }


                    if (editComplaintVM.ComplaintStatusValue == ComplaintStatus.Approved.ToString())
                    {
                        waitingEmployeeId = _employeeRepository.Query().Where(x => x.UserId == complaints.CreatedBy).FirstOrDefault().Id;
                        data.ClosedDate = data.ClosedDate != null ? data.ClosedDate : DateTime.Now;

                    }


                    // Closed also routes back to the creator, but unlike Approved it does not
                    // touch ClosedDate.
                    if (editComplaintVM.ComplaintStatusValue == ComplaintStatus.Closed.ToString())
                    {
                        waitingEmployeeId = _employeeRepository.Query().Where(x => x.UserId == complaints.CreatedBy).FirstOrDefault().Id;

                    }
                    data.History = new List<ComplaintHistory>();
                    ComplaintHistory history = new ComplaintHistory()
                    {
                        CreatedBy = userId,
                        CreatedDate = DateTime.Now,
                        FromEmployeeId = employee.Id,
                        ToEmployeeId = waitingEmployeeId.Value,
                        SeedingComplaintStatus = data.ComplaintStatusValue
                    };
                    data.History.Add(history);
                }

                // The request's flag is stored, so an edit can switch self-approval on or off.
                data.IsSelfApproved = editComplaintVM.IsSelfApproved;
                data.CreatedBy = complaints.CreatedBy;
                data.CreatedDate = complaints.CreatedDate;
                data.FromEmployeeId = employee.Id;

            }

            data.FromEmployeeId = employee.Id;
            // Written even when no stored complaint was found, in which case it is the editor's
            // own employee id.
            data.WaitingEmployeeId = waitingEmployeeId;

            

            await _complaintRepository.EditAsync(data);
            await _complaintRepository.SaveAsync();

            if (editComplaintVM.ComplaintAttachmentList != null)
            {
                foreach (var item in editComplaintVM.ComplaintAttachmentList)
                {
                    if (item.Id != null && item.Id != 0)
                    {

                        var complaintAttachment1 = _complaintAttachmentRepository.GetById(item.Id.Value);
                        complaintAttachment1.SeedingValidityTypeValue = item.SeedingValidityTypeValue;
                        complaintAttachment1.SystemName = item.SystemName;
                        complaintAttachment1.MasterSubAttachmentTypeId = item.MasterSubAttachmentTypeId;
                        complaintAttachment1.ModifiedBy = userId;
                        complaintAttachment1.ModifiedDate = DateTime.Now;

                        await _complaintAttachmentRepository.EditAsync(complaintAttachment1);
                        await _complaintAttachmentRepository.SaveAsync();


                    }

                }
            }


            return _mapper.Map<Complaint, ComplaintVM>(data);

        }

        /// <summary>
        /// Returns the calling user's inbox entries followed by outbox entries, classified from
        /// each complaint's history. Every complaint is loaded and filtered in memory.
        /// </summary>
        public async Task<List<ComplaintVM>> GetAllData(int? userId)
        {
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            var data = _mapper.Map<IEnumerable<ComplaintVM>>(await _complaintRepository.Query().Include(x => x.History).ToListAsync());
            // Assignments where this employee is an active administrator; complaints under those
            // plant and type pairs are left out of both lists below.
            var employeeIsAdminList = _masterComplaintAdministratorService.GetAll().Result.Where(x => x.MasterEmployeeId == employee.Id && x.IsActive).ToList();
            var complaintList = data.ToList();
            var inBoxResults = new List<ComplaintVM>();
            var outBoxResults = new List<ComplaintVM>();
            foreach (var item in complaintList)
            {

                // Inbox means some history row has a status other than Created and some row, not
                // necessarily the same one, is addressed to this employee.
                bool IsInbox = item.History.Any(w => w.SeedingComplaintStatus != ComplaintStatus.Created.ToString()) &&
                    item.History.Any(x => x.ToEmployeeId == employee.Id);
                // Computed for the item flags only; outbox membership below depends on
                // FromEmployeeId, not on this value.
                bool IsOutbox = GetOutboxFlag(employee.Id, item.History).GetValueOrDefault();
                // A closed complaint never counts as inbox, so it can reach the result only
                // through the outbox list.
                if (item.ComplaintStatusValue == ComplaintStatus.Closed.ToString())
                {
                    IsInbox = false;
                    IsOutbox = true;
                }

                if (employeeIsAdminList.Where(x => x.MasterPlantId == item.MasterPlantId && x.MasterComplaintTypeId == item.MasterComplaintTypeId).Any() == false)
                {
                    item.IsInbox = IsInbox;
                    item.IsOutbox = IsOutbox;
                    if (IsInbox)
                    {
                        inBoxResults.Add(item);
                    }
                  

                    // Outbox holds the complaints this employee last sent, so one complaint can
                    // appear in both lists.
                    if (item.FromEmployeeId == employee.Id)
                    { 
                    // The outbox entry goes through the mapper, while the inbox list adds the item
                    // as it stands.
                    outBoxResults.Add(_mapper.Map<ComplaintVM, ComplaintVM>(item));
                    }
                }

            }

            var descenedInbox = inBoxResults.OrderByDescending(x => x.Id).ToList();
            var descenedOutbox = outBoxResults.OrderByDescending(x => x.Id).ToList();

            // Final flags come from the list an entry belongs to, not from the values computed in
            // the loop.
            var result = descenedInbox.Select(x => { x.IsInbox = true; x.IsOutbox = false; return x; }).ToList();
            result.AddRange(descenedOutbox.Select(x => { x.IsOutbox = true; x.IsInbox = false; return x; }).ToList());

            // Sorted again by Id descending across both lists, so inbox and outbox entries of
            // different complaints interleave.
            return result.OrderByDescending(x => x.Id).ToList();

        }

        /// <summary>
        /// True when some history row has a status other than Approved, some row was sent by this
        /// employee, and the latest row is not addressed to them. For example, rows 1 (5 to 5,
        /// Created) and 2 (5 to 9, Created) give true for employee 5 and false for employee 9. An
        /// empty history returns false before GetInboxFlag is reached.
        /// </summary>
        private static bool? GetOutboxFlag(int? employeeId, List<HistoryVM> historyVMs)
        {
            if (historyVMs.Any(w => w.SeedingComplaintStatus != ComplaintStatus.Approved.ToString()) &&
                       historyVMs.Any(x => x.FromEmployeeId == employeeId))
            {

                if (GetInboxFlag(employeeId, historyVMs).Value == false)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Looks only at the history row with the highest Id: true when it is addressed to this
        /// employee, and also true when there is no history at all.
        /// </summary>
        private static bool? GetInboxFlag(int? employeeId, List<HistoryVM> historyVMs)
        {
            
            var lastResult = historyVMs.OrderBy(x => x.Id).LastOrDefault();
            if (lastResult == null)
            {
                return true;
            }

            if (lastResult != null && lastResult.ToEmployeeId == employeeId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the complaint together with its type name. When no complaint is found, the
        /// result holds a null Complaint and no type, because a null id fails the greater-than-zero
        /// test.
        /// </summary>
        public async Task<ComplaintByIdVM> GetDataById(int id, int? userId)
        {
            var data = await GetById(id);

            var results = new ComplaintByIdVM();
            results.Complaint = data;

            if (results.Complaint?.MasterComplaintTypeId > 0) { 
                results.ComplaintType = _masterComplaintTypeRepository.Query().Where(x => x.Id == results.Complaint.MasterComplaintTypeId).FirstOrDefault().Type;            
            }

            return results;
        }
        /// <summary>
        /// Clears the editing marker only when this same user holds it. A missing complaint or
        /// another user's marker leaves everything unchanged.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var data = _complaintRepository.GetById(id);
            if (data?.EditingBy == userid)
            {
                data.EditingBy = null;
                await _complaintRepository.EditAsync(data);
                await _complaintRepository.SaveAsync();
            }
        }
        /// <summary>
        /// Returns true after removing the attachment, or false when no attachment has that id.
        /// </summary>
        public async Task<bool> DeleteAttachmentById(int id)
        {
            var attachment = _complaintAttachmentRepository.GetById(id);
            if (attachment != null)
            {
                await _complaintAttachmentRepository.DeleteAsync(attachment);
                await _complaintAttachmentRepository.SaveAsync();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lists the active attachments of one complaint with their formatted dates and type names,
        /// shaped in a single query projection.
        /// </summary>
        public async Task<List<ViewAttachmentVM>> GetAttachment(int headerId)
        {
            var dateFormatConverter = new DateFormatConverter();
            // When no sub-type is set, the attachment type id and both type names are null instead
            // of being read through the navigation properties.
            return _complaintAttachmentRepository.Query().Include(x => x.MasterSubAttachmentType).
                Where(x => x.IsActive && x.ComplaintId == headerId).Select(y => new ViewAttachmentVM()
                {
                    Date = y.Date == null ? null : dateFormatConverter.FormatDate(y.Date),
                    FileName = y.FileName,
                    FilePath = y.FilePath,
                    SystemName = y.SystemName,
                    SeedingValidityTypeValue = y.SeedingValidityTypeValue,
                    MasterSubAttachmentTypeId = y.MasterSubAttachmentTypeId,
                    MasterAttachmentTypeId = y.MasterSubAttachmentTypeId == null ? null : y.MasterSubAttachmentType.MasterAttachmentTypeId,
                    AttachmentType = y.MasterSubAttachmentTypeId == null ? null : y.MasterSubAttachmentType.MasterAttachmentType.Type,
                    SubAttachmentType = y.MasterSubAttachmentTypeId == null ? null : y.MasterSubAttachmentType.Type,
                    Id = y.Id
                }).ToList();
        }

        /// <summary>
        /// Filters all complaints by status and search text, then, when the inbox or outbox is
        /// requested, applies the same per-user classification as GetAllData.
        /// </summary>
        public async Task<List<ComplaintVM>> GetByFilter(ViewComplaintByFilterVM complaintVM, int? userId)
        {
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            var data = _mapper.Map<IEnumerable<ComplaintVM>>(await _complaintRepository.Query().Include(x => x.History).ToListAsync());


            // Empty, null or "all" in any casing skips the filter. Other values match by
            // case-insensitive substring, so "clos" matches "Closed".
            if (!string.IsNullOrEmpty(complaintVM.SeedingComplaintStatusValue) &&
               complaintVM.SeedingComplaintStatusValue.Trim().ToLower() != "all")
            {
                data = data.Where(x => x.ComplaintStatusValue.ToLower().Contains(complaintVM.SeedingComplaintStatusValue.ToLower().Trim()));

            }

            // The search text matches if it occurs, ignoring case, in the status, document number,
            // creator, error cause or occurrence value.
            if (!string.IsNullOrEmpty(complaintVM.SearchString) &&
              complaintVM.SearchString.Trim().ToLower() != "all")
            {
                data = data.Where(x => x.ComplaintStatusValue.ToLower().Contains(complaintVM.SearchString.ToLower().Trim()) ||
                x.DocumentNo.ToLower().Contains(complaintVM.SearchString.ToLower().Trim())
                || x.Creator.ToLower().Contains(complaintVM.SearchString.ToLower().Trim())
                || x.ErrorCausedBy.ToLower().Contains(complaintVM.SearchString.ToLower().Trim())
                || x.ComplaintStatusValue.ToLower().Contains(complaintVM.SearchString.ToLower().Trim())
                || x.SeedingOccuranceValue.ToLower().Contains(complaintVM.SearchString.ToLower().Trim())
                );

            }

            List<ComplaintVM> results = new List<ComplaintVM>();
            var outBoxResults = new List<ComplaintVM>();
            var inBoxResults = new List<ComplaintVM>();
            // With neither flag set, the user is not consulted and every complaint that passed the
            // filters is returned.
            if (complaintVM.IsInbox || complaintVM.IsOutbox)
            {


                var employeeIsAdminList = _masterComplaintAdministratorService.GetAll().Result.Where(x => x.MasterEmployeeId == employee.Id && x.IsActive).ToList();


                foreach (var item in data)
                {
                    bool IsInbox = item.History.Any(w => w.SeedingComplaintStatus != ComplaintStatus.Created.ToString()) &&
                        item.History.Any(x => x.ToEmployeeId == employee.Id);
                    bool IsOutbox = GetOutboxFlag(employee.Id, item.History).GetValueOrDefault();
                    if (item.ComplaintStatusValue == ComplaintStatus.Closed.ToString())
                    {
                        IsInbox = false;
                        IsOutbox = true;
                    }

                    if (employeeIsAdminList.Where(x => x.MasterPlantId == item.MasterPlantId && x.MasterComplaintTypeId == item.MasterComplaintTypeId).Any() == false)
                    {
                        item.IsInbox = IsInbox;
                        item.IsOutbox = IsOutbox;

                        if (IsInbox)
                        {
                            inBoxResults.Add(item);
                        }


                        // Here the same instance goes into the outbox list, so its flags keep the
                        // values computed in this loop.
                        if (item.FromEmployeeId == employee.Id)
                        {
                            outBoxResults.Add(item);
                        }
                    }

                }

                var descenedInbox = inBoxResults.OrderByDescending(x => x.Id).ToList();
                var descenedOutbox = outBoxResults.OrderByDescending(x => x.Id).ToList();

                if (complaintVM.IsInbox == true)
                {
                    results = descenedInbox.ToList();
                }
                // Checked after the inbox, so when both flags are set the outbox list is returned.
                if (complaintVM.IsOutbox == true)
                {
                    results = descenedOutbox.ToList();


                }
                return results.OrderByDescending(x => x.Id).ToList();

            }

            

            return data.OrderByDescending(x => x.Id).ToList();
        }

        /// <summary>
        /// Applies an approval event to a complaint. A reject closes it and returns it to the
        /// creator; any other event marks it self-approved and routes it to the administrator.
        /// Either way a history row is written, and the response describes the outcome.
        /// </summary>
        public async Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string SeedingApprovalEventValue, string? remarks)
        {
            var dataComplaint = await GetById(id);
            var results = new ApprovalResponseVM();
            if (dataComplaint != null)
            {
                if (dataComplaint.MasterComplaintTypeId > 0)
                {
                    results.ComplaintType = _masterComplaintTypeRepository.Query().Where(x => x.Id == dataComplaint.MasterComplaintTypeId).FirstOrDefault()?.Type;
                }
                int? ma_id = dataComplaint.MasterComplaintAdministratorId;

                // Compared after trimming and lowercasing both sides, so " REJECT " counts as a
                // reject.
                if (SeedingApprovalEventValue.Trim().ToLower() == ApprovalEvent.Reject.ToString().Trim().ToLower())
                {
                    dataComplaint.ComplaintStatusValue = ComplaintStatus.Closed.ToString();
                    dataComplaint.ClosingRemark = remarks;
                    dataComplaint.ClosedDate = DateTime.Now;
                    dataComplaint.WaitingEmployeeId = _employeeRepository.Find(x => x.UserId == dataComplaint.CreatedBy).Id;
                }
                else
                {
                    // The complaint status is not changed in this branch; only the self-approval
                    // flag, administrator and waiting employee are.
                    dataComplaint.IsSelfApproved = true;
                    ma_id = dataComplaint.MasterComplaintAdministratorId;
                    // This lookup matches plant and type only, without the active check used
                    // elsewhere, and falls back to the stored administrator when nothing matches.
                    var maComAdmin = _masterComplaintAdministratorService.GetAll().Result.Where(x => x.MasterPlantId == dataComplaint.MasterPlantId && x.MasterComplaintTypeId == dataComplaint.MasterComplaintTypeId).FirstOrDefault();
                    ma_id = maComAdmin?.MasterEmployeeId ?? ma_id;
                    // With no administrator found or stored, the complaint keeps waiting on its
                    // current employee.
                    dataComplaint.WaitingEmployeeId = ma_id ?? dataComplaint.WaitingEmployeeId;
                    dataComplaint.MasterComplaintAdministratorId = ma_id;
                    
                    results.SeedingApprovalEventValue = SeedingApprovalEventValue.Trim().ToLower();
                }

                // The history row records the acting user's employee as sender, the resulting
                // waiting employee as receiver, and the remarks.
                dataComplaint.History = new List<ComplaintHistory>();
                ComplaintHistory history = new ComplaintHistory()
                {
                    CreatedBy = userId,
                    CreatedDate = DateTime.Now,
                    FromEmployeeId = _employeeRepository.Find(x => x.UserId == userId).Id,
                    ToEmployeeId = dataComplaint.WaitingEmployeeId.Value,
                    Remarks = remarks,
                    SeedingComplaintStatus = dataComplaint.ComplaintStatusValue
                };
                dataComplaint.History.Add(history);
                await _complaintRepository.EditAsync(dataComplaint);
                await _complaintRepository.SaveAsync();

            }
            // When the complaint isn't found, the response is returned with IsEventCompleted left
            // at its default.
            if (dataComplaint == null)
                return results;
            results.IsEventCompleted = true;
            results.IsEmail = dataComplaint.IsEmail;
            results.DocumentNumber = dataComplaint.DocumentNo;
            results.ToEmployee = _employeeRepository.GetById(dataComplaint.WaitingEmployeeId.Value).Name;
            // Despite the name, this holds the acting user's employee id, not the creator's.
            results.DocumentCreatorId = _employeeRepository.Find(x => x.UserId == userId).Id;
            results.WaitingEmployeeId = dataComplaint.WaitingEmployeeId;
            results.ComplaintStatus = dataComplaint.ComplaintStatusValue;
            return results;
        }

        /// <summary>
        /// Pages GetAllData's combined list. True keeps inbox entries, false keeps the rest (the
        /// outbox entries), and null returns every entry without paging.
        /// </summary>
        public async  Task<PaginationResult<ComplaintVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId, bool? IsInbox)
        {

            PaginationResult<ComplaintVM> results = new PaginationResult<ComplaintVM>();

            results.Items = await GetAllData(userId);

            if (IsInbox == true)
            {
                results = results.Items.Where(x => x.IsInbox == true).ToList().GetPagination(pageNumber, pageSize);
            }

            if (IsInbox == false)
            {
                results = results.Items.Where(x => x.IsInbox == false).ToList().GetPagination(pageNumber, pageSize);

            }



            return results;
        }

        /// <summary>
        /// Pages the list returned by GetByFilter, after its filters and inbox or outbox selection
        /// have been applied.
        /// </summary>
        public async Task<PaginationResult<ComplaintVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewComplaintByFilterVM complaintVM, int? userId = null)
        {
            PaginationResult<ComplaintVM> results = new PaginationResult<ComplaintVM>();

            results.Items = await GetByFilter(complaintVM, userId);
            results = results.Items.GetPagination(pageNumber, pageSize);

            return results;
        }
    }
}
