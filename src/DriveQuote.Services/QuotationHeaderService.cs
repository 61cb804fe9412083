/*
 * Manages quotation headers: creating and editing them with their attachments, detail lines and
 * technical data, and listing, filtering and paging them. On save it seeds PP and SD approval
 * statuses and events, writes an approved-discount snapshot when the statuses allow, and passes
 * the approval event to the final-approval service inside a unit-of-work transaction. Listing
 * works out one overall status per quotation from its two stream statuses and closed flag. An edit
 * lock is taken in GetDataById and released in CancelEditingById. It also serves attachments,
 * customer contacts and spare-part lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DriveQuote.Contracts;
using Contract.Common;
using AutoMapper;
using System.Linq.Expressions;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using ServiceStack;
using ServiceStack.Text;
using Services.Common;
using System.Linq.Dynamic.Core;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using MimeKit;
using MailKit.Security;
using MailKit.Net.Smtp;
using Entities.Models;
using Entities.ViewModel;

namespace DriveQuote.Services
{
    public partial class QuotationHeaderService : BaseService<QuotationHeader>, IQuotationHeaderService
    {
        /// <summary>
        /// Every repository below is obtained from this one unit of work, which is also the object
        /// that saves, begins, commits and rolls back.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;
        private readonly IRepository<QuotationHeader> _quotationHeaderRepository;
        private readonly IRepository<QuotationDetail> _quotationDetailRepository;
        private readonly IRepository<QuotationAttachment> _quotationAttachmentRepository;
        private readonly IRepository<QuotationSpare> _quotationSpareRepository;
        private readonly IRepository<User> _userRepository;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IRepository<MasterCustomerContactInformation> _customerContactInfoRepository;
        private readonly IRepository<QuotationApprovedDiscountLog> _quotationApprovedDiscountLogRepository;
        private readonly IRepository<QuotationApprovedDiscountLogDetails> _quotationApprovedDiscountLogDetailsRepository;
        private readonly IRepository<QuotationApprovalHistory> _quotationHistoryRepository;
        /// <summary>
        /// Requested for the same entity type as _customerContactInfoRepository.
        /// </summary>
        private readonly IRepository<MasterCustomerContactInformation> _masterCustomerContactInformationRepository;
        private readonly IConfigureFinalApprovalService _configureFinalApprovalService;
        private readonly IRepository<Modules> _moduleRepository;
        private readonly ICommonService _commonService;
        private readonly IRepository<MasterSparePartList> _masterSparePartRepository;
        private readonly IRepository<QuotationXMLTechData> _quotationXMLTechDataRepository;

        private readonly IRepository<MasterDistrict> _masterDistrictRepository;
        private readonly IRepository<MasterCity> _masterCityRepository;
        private readonly IRepository<MasterMaterialGroup> _masterMaterialGroupRepository;
        private readonly IRepository<MappingEmployeeBranch> _employeebranchRepository;
        private readonly IRepository<MasterCustomer> _customerRepository;

        /// <summary>
        /// Set once by the constructor.
        /// </summary>
        public IMasterApplicationService _applicationService { get; set; }

        /// <summary>
        /// The mapper goes to the base class and is used here as _mapper.
        /// </summary>
        public QuotationHeaderService(IUnitOfWork unitOfWork, IMapper mapper, IMasterApplicationService applicationService , IConfigureFinalApprovalService configureFinalApprovalService, ICommonService commonService) : base(unitOfWork, mapper)
        {
            this._unitOfWork = unitOfWork;
            this._quotationHeaderRepository = unitOfWork.GetRepository<QuotationHeader>();
            this._quotationDetailRepository = unitOfWork.GetRepository<QuotationDetail>();
            this._quotationAttachmentRepository = unitOfWork.GetRepository<QuotationAttachment>();
            this._quotationSpareRepository = unitOfWork.GetRepository<QuotationSpare>();
            this._userRepository = unitOfWork.GetRepository<User>();
            this._employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            this._quotationHistoryRepository = unitOfWork.GetRepository<QuotationApprovalHistory>();
            this._quotationApprovedDiscountLogRepository = unitOfWork.GetRepository<QuotationApprovedDiscountLog>();
            this._quotationApprovedDiscountLogDetailsRepository = unitOfWork.GetRepository<QuotationApprovedDiscountLogDetails>();
            this._customerContactInfoRepository = unitOfWork.GetRepository<MasterCustomerContactInformation>();
            this._applicationService = applicationService;
            this._configureFinalApprovalService = configureFinalApprovalService;
            this._moduleRepository = unitOfWork.GetRepository<Modules>();
            this._masterCustomerContactInformationRepository = unitOfWork.GetRepository<MasterCustomerContactInformation>();
            this._commonService = commonService;
            this._masterSparePartRepository = unitOfWork.GetRepository<MasterSparePartList>();
            this._quotationXMLTechDataRepository = unitOfWork.GetRepository<QuotationXMLTechData>();
            this. _masterDistrictRepository = unitOfWork.GetRepository<MasterDistrict>();
            this._masterCityRepository = unitOfWork.GetRepository<MasterCity>();
            this._masterMaterialGroupRepository = unitOfWork.GetRepository<MasterMaterialGroup>();
            this._employeebranchRepository = unitOfWork.GetRepository<MappingEmployeeBranch>();
            this._customerRepository = unitOfWork.GetRepository<MasterCustomer>();

        }

        /// <summary>
        /// Create quote
        /// </summary>
        /// <param name="createQuotationHeaderVM"></param>
        /// <param name="quotationAttachmentVM"></param>
        /// <param name="QuotationDetailVMList"></param>
        /// <param name="QuoteNumber"></param>
        /// <param name="userId"></param>
        /// <returns>ViewQuotationHeaderByIdVM</returns>
        public async Task<ViewQuotationHeaderByIdVM> Create(CreateQuotationHeaderVM createQuotationHeaderVM, List<QuotationAttachmentVM> quotationAttachmentVM, List<QuotationDetailVM> QuotationDetailVMList,string QuoteNumber, int? userId = null)
        {
            // map quotationHeaderVM to quotationHeader
            var quotationHeader = _mapper.Map<CreateQuotationHeaderVM, QuotationHeader>(createQuotationHeaderVM);

            //add details
            quotationHeader.CreatedDate = DateTime.Now;
            // At creation the PP stream always gets a status and event.
            quotationHeader.CreatedBy = userId;

            // Self-approved quotes start Approved; all others start Pending with a PendingApproval
            // event.
            quotationHeader.SeedingApprovalStatusPP = quotationHeader.IsSelfApproved? ApprovalStatus.Approved.ToString() : ApprovalStatus.Pending.ToString();
            quotationHeader.SeedingApprovalEventValuePP = quotationHeader.IsSelfApproved ? ApprovalEvent.Approved.ToString() : ApprovalEvent.PendingApproval.ToString();

            // The SD stream is seeded only for STD quotations; other types keep whatever SD values
            // the mapper set.
            if (quotationHeader.SeedingQuotationTypeValue == QuotationType.STD.ToString())
            {
                quotationHeader.SeedingApprovalStatusSD = quotationHeader.IsSelfApproved ? ApprovalStatus.Approved.ToString() : ApprovalStatus.Pending.ToString();
                quotationHeader.SeedingApprovalEventValueSD = quotationHeader.IsSelfApproved ? ApprovalEvent.Approved.ToString() : ApprovalEvent.PendingApproval.ToString();
            }

            quotationHeader.QuoteNumber = QuoteNumber;

            // Attachments, detail lines and technical data ride on the header's navigation
            // collections and are inserted with it by the add below.
            quotationHeader.QuotationAttachments = _mapper.Map<List<QuotationAttachment>>(quotationAttachmentVM);
            quotationHeader.QuotationDetails = _mapper.Map<List<QuotationDetail>>(QuotationDetailVMList);
            quotationHeader.QuotationDetails.ToList().ForEach(c => {
                // The header is not yet saved, so its Id is whatever the mapper put there. The
                // link that EF Core writes on save comes from the QuotationDetails collection.
                c.QuotationHeaderId = quotationHeader.Id;
                c.CreatedDate = System.DateTime.Now;
                c.CreatedBy = userId;
            });

            // Technical data is mapped from the header view model itself, not from the detail list
            // argument.
            var xmltechdataList = _mapper.Map<List<QuotationXMLTechDataVM>, List<QuotationXMLTechData>>(createQuotationHeaderVM.QuotationXMLTechDataVMs);
            xmltechdataList.ForEach(e => {
                e.CreatedDate = System.DateTime.Now;
                e.CreatedBy = userId;
            });

            //if the quotaion order type is STD
            if (quotationHeader.SeedingQuotationTypeValue == QuotationType.STD.ToString())
            {
                //proto order
                quotationHeader.QuotationDetails.ToList()
                    .Where(x => x.SeedingOrderTypeValue == QuotationType.STD.ToString()).ToList()
                    .ForEach(c => c.IsProto = createQuotationHeaderVM.IsProto);
            }

            // Attached after the proto flag is set, so the STD-only step above touches detail
            // lines only.
            quotationHeader.QuotationXMLTechDatas = xmltechdataList;


            // The header graph is saved before the transaction starts. ChangeApprovalStatus
            // reloads the header by Id, so the row must exist first. This save is not undone by
            // the rollback below.
            await _quotationHeaderRepository.AddAsync(quotationHeader);

            _unitOfWork.Save();
            _unitOfWork.BeginTransaction();
            try
            {
                // The PP event value is used as the event for the whole approval transaction.
                var data = await ChangeApprovalStatus(quotationHeader.Id, userId, quotationHeader.SeedingApprovalEventValuePP, quotationHeader.Remarks);
                // A missing response, or one with Id 0, leaves ApprovalTemplateId null.
                // ChangeApprovalStatus replaces a null response with a new TransactionResponseVM,
                // so the Id-0 check covers that case too.
                quotationHeader.ApprovalTemplateId = (data == null || data.approvalResponseVM == null || data.approvalResponseVM.Id == 0) ? null : data.approvalResponseVM.Id;
            }
            catch (Exception ex)
            {
                // The transaction is rolled back and ended before the exception is rethrown
                // unchanged.
                _unitOfWork.Rollback();
                _unitOfWork.EndTransaction();
                throw;
            }
            // Persists ApprovalTemplateId inside the transaction before it is committed.
            _unitOfWork.Save();
            _unitOfWork.Commit();
            _unitOfWork.EndTransaction();

            return _mapper.Map<ViewQuotationHeaderByIdVM>(quotationHeader);
        }
        /// <summary>
        /// Edit quote
        /// </summary>
        /// <param name="quotationHeaderVM"></param>
        /// <param name="quotationattachmentVM"></param>
        /// <param name="QuotationDetailVMList"></param>
        /// <param name="userId"></param>
        /// <returns>ViewQuotationHeaderByIdVM</returns>
        public async Task<ViewQuotationHeaderByIdVM> Modify(EditQuotationHeaderVM quotationHeaderVM, List<QuotationAttachmentVM> quotationattachmentVM, List<QuotationDetailVM> QuotationDetailVMList, int? userId = null)
        {

            // map quotationHeaderVM to quotationHeader
            var quotationHeader = _mapper.Map<EditQuotationHeaderVM, QuotationHeader>(quotationHeaderVM);

            //add details
            quotationHeader.ModifiedDate = DateTime.Now;
            // The status flags below are read from the incoming view model, then written onto the
            // mapped entity.
            quotationHeader.ModifiedBy = userId;

          
            // nameof yields the same text as the enum's ToString, so these compare equal to stored
            // status strings.
            const string approved = nameof(ApprovalStatus.Approved);
            const string pending = nameof(ApprovalStatus.Pending);

            var isPPApproved = quotationHeaderVM.SeedingApprovalStatusPP == approved;
            var isSDApproved = quotationHeaderVM.SeedingApprovalStatusSD == approved;

            var isPPPending = quotationHeaderVM.SeedingApprovalStatusPP == pending;
            var isSDPending = quotationHeaderVM.SeedingApprovalStatusSD == pending;

            if (isPPApproved && isSDPending) quotationHeader.SeedingApprovalStatusSD = pending;

            if (isPPPending && isSDApproved) quotationHeader.SeedingApprovalStatusPP = pending;
            // When both streams are pending the quote can no longer count as self-approved.
            if (isPPPending && isSDPending)
            {
                quotationHeader.SeedingApprovalStatusPP = pending;
                 quotationHeader.IsSelfApproved = false;
                quotationHeader.SeedingApprovalStatusSD=pending;
            }
            

            // For any non-STD quotation the SD stream is blanked to an empty string, not null, and
            // self-approval is cleared.
            if (quotationHeaderVM.SeedingQuotationTypeValue != QuotationType.STD.ToString())
            {
                quotationHeader.IsSelfApproved = false;
                quotationHeader.SeedingApprovalStatusSD = string.Empty;
            }


            // Both events start from IsSelfApproved and are raised to Approved below only when
            // both statuses are Approved.
            quotationHeader.SeedingApprovalEventValuePP = quotationHeader.IsSelfApproved ? ApprovalEvent.Approved.ToString() : ApprovalEvent.PendingApproval.ToString();
            quotationHeader.SeedingApprovalEventValueSD = quotationHeader.IsSelfApproved ? ApprovalEvent.Approved.ToString() : ApprovalEvent.PendingApproval.ToString();

            // For a non-STD quote SD is now an empty string, so the inner test never holds and its
            // events stay PendingApproval. Example: an STD quote with both statuses Approved and
            // IsSelfApproved false ends with both events Approved.
            if ((quotationHeader.SeedingApprovalStatusPP != null && quotationHeader.SeedingApprovalStatusSD != null)
            || (quotationHeader.SeedingQuotationTypeValue == QuotationType.STD.ToString()))
            {

                if (quotationHeader.SeedingApprovalStatusPP == nameof(ApprovalStatus.Approved) && quotationHeader.SeedingApprovalStatusSD == nameof(ApprovalStatus.Approved))
                {
                    quotationHeader.SeedingApprovalEventValuePP = nameof(ApprovalEvent.Approved);
                    quotationHeader.SeedingApprovalEventValueSD = nameof(ApprovalEvent.Approved);
                }

            }

            // STD quotes always get a discount snapshot. Other types get one only when neither
            // status is Pending. Example: non-STD with PP Approved and SD empty gets one; PP
            // Pending does not.
            if (quotationHeader.SeedingQuotationTypeValue == QuotationType.STD.ToString() ||
                ( quotationHeader.SeedingApprovalStatusPP != nameof(ApprovalStatus.Pending) &&
                    quotationHeader.SeedingApprovalStatusSD != nameof(ApprovalStatus.Pending)
                    ))
             {
                // The snapshot is built from the detail lines the mapper put on the header, before
                // they are replaced from QuotationDetailVMList below.
                var discountLog = await this.approvedDiscountLog(quotationHeader, userId);
                discountLog.QuotationHeaderId = quotationHeader.Id;
                await _quotationApprovedDiscountLogRepository.AddAsync(discountLog);

                // approvedDiscountLog always sets ApprovedDiscountLog and its details list, so
                // neither is null here.
                foreach (var i in quotationHeader!.ApprovedDiscountLog!.ApprovedDiscountLogDetails!)
                {
                    i.QuotationApprovedDiscountLogId = discountLog.Id;
                    await _quotationApprovedDiscountLogDetailsRepository.AddAsync(i);
                }
                 // The discount log and its details are saved outside the transaction opened
                 // later.
                 _unitOfWork.Save();
             }

            
            // Attachments and detail lines are replaced wholesale from the arguments. Each detail
            // line gets a fresh CreatedDate and CreatedBy.
            quotationHeader.QuotationAttachments = _mapper.Map<List<QuotationAttachment>>(quotationattachmentVM);
            quotationHeader.QuotationDetails = _mapper.Map<List<QuotationDetail>>(QuotationDetailVMList);
            quotationHeader.QuotationDetails.ToList().ForEach(c => { 
                c.QuotationHeaderId = quotationHeader.Id;
                c.CreatedDate = System.DateTime.Now;
                c.CreatedBy = userId;
            });
            IEnumerable<QuotationSpare> spares;
            await _quotationHeaderRepository.EditAsync(quotationHeader);
            // Every existing spare row for this header is bulk-deleted; this method adds none
            // back.
            spares = _quotationSpareRepository.GetByMappedProperty(nameof(QuotationSpare.QuotationHeaderId), quotationHeader.Id);
            if (spares.Any())
                await _quotationSpareRepository.BulkDelete(spares, userId);
            
            // The commit pattern matches Create, but the approval result is not used to set
            // ApprovalTemplateId here.
            _unitOfWork.Save();
            _unitOfWork.BeginTransaction();
            try
            {
                    await ChangeApprovalStatus(quotationHeader.Id, userId, quotationHeader.SeedingApprovalEventValuePP, quotationHeader.Remarks);
            }
            catch (Exception ex)
            {
                _unitOfWork.Rollback();
                _unitOfWork.EndTransaction();
                throw;
            }
            _unitOfWork.Save();
            _unitOfWork.Commit();
            _unitOfWork.EndTransaction();
           
            return _mapper.Map<ViewQuotationHeaderByIdVM>(quotationHeader);
        }

        /// <summary>
        /// Combines the closed flag, the two stream statuses and self-approval into one overall
        /// status. It only ever returns Closed, Pending, Rejected or Approved. Pending outranks
        /// Rejected, and any other non-empty value counts as Approved. Examples: PP Approved and SD
        /// Rejected gives Rejected; PP Pending and SD Rejected with self-approval gives Approved.
        /// </summary>
        static string getApprovalStatus(QuotationHeader x)
        {
            // Closed wins over every stream status.
            if (x.IsClosed) return ApprovalStatus.Closed.ToString();
            if (!x.SeedingApprovalStatusPP.IsNullOrEmpty() && !x.SeedingApprovalStatusSD.IsNullOrEmpty())
            {
                if (x.SeedingApprovalStatusPP == ApprovalStatus.Pending.ToString() || x.SeedingApprovalStatusSD == ApprovalStatus.Pending.ToString())
                {
                    if (x.IsSelfApproved)
                        return ApprovalStatus.Approved.ToString();
                }
                if (x.SeedingApprovalStatusPP == ApprovalStatus.Pending.ToString() || x.SeedingApprovalStatusSD == ApprovalStatus.Pending.ToString())
                    return ApprovalStatus.Pending.ToString();
                else if (x.SeedingApprovalStatusPP == ApprovalStatus.Rejected.ToString() || x.SeedingApprovalStatusSD == ApprovalStatus.Rejected.ToString())
                {
                    if (x.SeedingApprovalStatusPP == ApprovalStatus.Rejected.ToString() || x.SeedingApprovalStatusSD == ApprovalStatus.Rejected.ToString())
                        return ApprovalStatus.Rejected.ToString();
                }
                return ApprovalStatus.Approved.ToString();
            }
            if (!x.SeedingApprovalStatusPP.IsNullOrEmpty() && x.SeedingApprovalStatusSD.IsNullOrEmpty())
            {
                if (x.SeedingApprovalStatusPP == ApprovalStatus.Pending.ToString() && x.IsSelfApproved)
                {
                    return ApprovalStatus.Approved.ToString();
                }
                if (x.SeedingApprovalStatusPP == ApprovalStatus.Pending.ToString())
                    return ApprovalStatus.Pending.ToString();
                if (x.SeedingApprovalStatusPP == ApprovalStatus.Rejected.ToString())
                    return ApprovalStatus.Rejected.ToString();
                return ApprovalStatus.Approved.ToString();
            }
            if (!x.SeedingApprovalStatusSD.IsNullOrEmpty() && x.SeedingApprovalStatusPP.IsNullOrEmpty())
            {
                if (x.SeedingApprovalStatusSD == ApprovalStatus.Pending.ToString() && x.IsSelfApproved)
                {
                    return ApprovalStatus.Approved.ToString();
                }
                if (x.SeedingApprovalStatusSD == ApprovalStatus.Pending.ToString())
                    return ApprovalStatus.Pending.ToString();
                if (x.SeedingApprovalStatusSD == ApprovalStatus.Rejected.ToString())
                    return ApprovalStatus.Rejected.ToString();
                return ApprovalStatus.Approved.ToString();
            }
            // With both streams empty, a self-approved quote is reported as Rejected and any other
            // as Pending.
            if (x.SeedingApprovalStatusPP.IsNullOrEmpty() && x.SeedingApprovalStatusSD.IsNullOrEmpty())
            {
                if (x.IsSelfApproved == false)
                    return ApprovalStatus.Pending.ToString();
                else
                    return ApprovalStatus.Rejected.ToString();
            }
            return ApprovalStatus.Pending.ToString();
        }

        /// <summary>
        /// Answers whether the derived status equals the requested value, building a throwaway
        /// header from the passed fields. Example: not closed, PP Pending, SD empty, self-approved,
        /// asked about Approved, gives true.
        /// </summary>
        static bool getApprovalStatusValue(string SeedingAprovalStatusPP, string SeedingAprovalStatusSD, bool IsClosed,bool isselfApproved, string SeedingApprovalStatusValue)
        {
            // A closed quote already derives to Closed, so this shortcut gives the same answer as
            // the general path.
            if (IsClosed)
            {
                if (ApprovalStatus.Closed.ToString() == SeedingApprovalStatusValue)
                    return true;
            }
            return getApprovalStatus(new QuotationHeader { SeedingApprovalStatusPP = SeedingAprovalStatusPP, SeedingApprovalStatusSD = SeedingAprovalStatusSD, IsClosed = IsClosed, IsSelfApproved = isselfApproved }) == SeedingApprovalStatusValue;
        }
        /// <summary>
        /// Returns the technical-data rows that belong to one detail line; no match gives an empty
        /// list.
        /// </summary>
        public static List<QuotationXMLTechDataVM> getQuotationTechData(List<QuotationXMLTechDataVM> data, int id)
        {
            return data.Where(w => w.QuotationDetailId == id).ToList();
        }

        public async Task<List<QuotationApprovedDiscountLogDetailsVM>> GetDisCountLogDetails(int AprovedLogId)
        {
            var discountLog = _quotationApprovedDiscountLogDetailsRepository.GetAll().Where(e => e.QuotationApprovedDiscountLogId == AprovedLogId);
            return _mapper.Map<List<QuotationApprovedDiscountLogDetails>, List<QuotationApprovedDiscountLogDetailsVM>>(discountLog.ToList());
        }

        /// <summary>
        /// Releases the edit lock only when the caller is the one holding it; otherwise nothing is
        /// saved.
        /// </summary>
        public async Task CancelEditingById(int id, int userid)
        {
            var quotationHeader = _quotationHeaderRepository.GetById(id);
            if (quotationHeader.EditingBy == userid)
            {
                quotationHeader.EditingBy = null;
                await _quotationHeaderRepository.EditAsync(quotationHeader);
                await _quotationHeaderRepository.SaveAsync();
            }
        }

        public async Task<ApprovalResponseVM> UpdateApprovalStatus(QuotationApprovalHistoryVM approvalHistory, int? userid)
        {
            // The history record's PP event value drives the transition.
            return await this.ChangeApprovalStatus(approvalHistory.QuotationHeader.Id, userid, approvalHistory.SeedingApprovalEventValuePP, approvalHistory.Remarks);
        }

        /// <summary>
        /// Runs one approval transition through the final-approval service and returns its result,
        /// never with a null approvalResponseVM.
        /// </summary>
        public async Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks)
        {
            QuotationHeader headerInfo =  this._quotationHeaderRepository.GetAll()
                .Where(e => e.Id == id)
                
                .AsQueryable()
                .FirstOrDefault();


            // Once both streams are Approved, the requested event is replaced for every user Id
            // except 11: STD quotes send Approved and all other types send SaveAsDraft.
            if (headerInfo.SeedingApprovalStatusSD == nameof(ApprovalStatus.Approved) && headerInfo.SeedingApprovalStatusPP == nameof(ApprovalStatus.Approved))
            {
                if (userId != 11)
                {
                    seedingApprovalEventValue = headerInfo.SeedingQuotationTypeValue == QuotationType.STD.ToString() ? ApprovalEvent.Approved.ToString() : ApprovalEvent.SaveAsDraft.ToString();
                }
            }

            // The quotation Id is the transaction key, and the mode is always
            // ApprovalConfiguration.
            var execRes = await this._configureFinalApprovalService.ExecuteTransaction(id, userId, TransactionModes.ApprovalConfiguration, seedingApprovalEventValue, remarks);
            await _quotationHeaderRepository.SaveAsync();

            // Callers read approvalResponseVM.Id, so an empty response object stands in for null.
            if (execRes.approvalResponseVM == null)
                execRes.approvalResponseVM = new TransactionResponseVM();
            return execRes;
        }

        public async Task<bool> DeleteAttachmentById(int id)
        {

            // Returns false when no attachment has this Id, true after deleting and saving.
            var attachment = _quotationAttachmentRepository.GetById(id);
            if (attachment != null)
            {
                await _quotationAttachmentRepository.DeleteAsync(attachment);
                await _quotationAttachmentRepository.SaveAsync();
                return true;
            }
            return false;

        }

        public async Task<List<ViewAttachmentVM>> GetAttachment(int headerId)
        {
            // Matches through the attachment's QuotationHeader navigation, not a foreign-key
            // field.
            var attachment = _quotationAttachmentRepository.GetAll().Where(x => x.QuotationHeader.Id == headerId).ToList();
            return _mapper.Map<List<QuotationAttachment>, List<ViewAttachmentVM>>(attachment);
        }

        public async Task<byte[]> GetFileByPath(string FilePath)
        {
            // Delegates to getFileByPath and returns its bytes.
            return await getFileByPath(FilePath);

        }

        /// <summary>
        /// Builds a discount snapshot and also attaches it to Quotation.ApprovedDiscountLog,
        /// returning that same instance. Each detail line becomes one log detail copying its item,
        /// pricing, quantity, discount and tax fields. A null QuotationDetails gives an empty
        /// details list.
        /// </summary>
        private async Task<QuotationApprovedDiscountLog> approvedDiscountLog(QuotationHeader Quotation,int? userId)
        {


            var log = new QuotationApprovedDiscountLog
            {
                SeedingQuotationTypeValue = Quotation.SeedingQuotationTypeValue,
                SeedingPaymentTermTypeValue = Quotation.SeedingPaymentTermTypeValue,
                CreatedBy = userId,
                CreatedDate = System.DateTime.Now,
            };
            Quotation.ApprovedDiscountLog = log;
            Quotation.ApprovedDiscountLog.ApprovedDiscountLogDetails = new List<QuotationApprovedDiscountLogDetails>();
            if (Quotation.QuotationDetails != null)
            {
                foreach (var e in Quotation.QuotationDetails)
                {
                    var discountLogDetails = new QuotationApprovedDiscountLogDetails
                    {
                        ItemId = e.ItemId,
                        ItemDescription = e.ItemDescription,
                        ProductType = e.ProductType,
                        Price = e.Price,
                        Quantity = e.Quantity,
                        DiscountPercentage = e.DiscountPercentage,
                        CustMaterialReference = e.CustMaterialReference,
                        SeedingOrderTypeValue = e.SeedingOrderTypeValue,
                        LPEuro = e.LPEuro,
                        TotalLineAmount = e.TotalLineAmount,
                        HSNCode = e.HSNCode,
                        UOM = e.UOM,
                        GST = e.GST,
                        CreatedBy = userId,
                        CreatedDate = System.DateTime.Now,
                    };

                    Quotation.ApprovedDiscountLog.ApprovedDiscountLogDetails.Add(discountLogDetails);
                }
               
            }
            return log;
        }

        public async Task<ViewCustomerContactInformation> CreateCustomerContact(CreateCustomerContactInformation createCustomerContact, int? userid)
        {

            // The contact is saved immediately rather than through the unit-of-work transaction.
            var customerContact = _mapper.Map<CreateCustomerContactInformation, MasterCustomerContactInformation>(createCustomerContact);
            customerContact.CreatedBy = userid;
            customerContact.CreatedDate = DateTime.Now;
            await _customerContactInfoRepository.AddAsync(customerContact);
            await _customerContactInfoRepository.SaveAsync();
            return _mapper.Map<MasterCustomerContactInformation, ViewCustomerContactInformation>(customerContact);

        }

        public async Task ConvertToCops(int id)
        {
        }

        /// <summary>
        /// Looks up master spare parts for the requested part numbers and attaches, per part, the
        /// group Ids and quantities from every request entry with that part number.
        /// </summary>
        public async Task<List<MasterSparePartVM>> GetSparePartData(List<QuotationSparePartRequestVM> partNumberList)
        {
            var PartlistNumbers = partNumberList.Select(v => v.PartNumber).ToList();

            List<MasterSparePartVM> sparePartList = new List<MasterSparePartVM>();

            // An empty request skips the query and returns an empty list.
            if (PartlistNumbers != null && PartlistNumbers.Count > 0)
            {
                // Each part number is wrapped in single quotes with embedded quotes doubled, so
                // AB'C becomes 'AB''C'. A null part number becomes an empty string. Rows sort by
                // characters 5 to 7 of the part number, then by Id.
                var result = await _masterSparePartRepository.GetByRawAsync(@$"SELECT 
                                    sp.*
                                    FROM ""MasterSparePartList"" sp
                                    Where 
                                    sp.""IsDelete"" = false 
                                    AND
                                    sp.""PartNumber"" in ({string.Join(",", PartlistNumbers.Select(s => $"'{(s ?? string.Empty).Replace("'", "''")}'").ToArray())})
                                    ORDER BY SUBSTRING(sp.""PartNumber"",5,3), sp.""Id"" ASC");

                sparePartList = _mapper.Map<List<MasterSparePartList>, List<MasterSparePartVM>>(result);

                foreach (var itm in sparePartList)
                {
                    // Duplicate request entries keep one value each, with null turned into 0.
                    // Example: (P1, group 2, qty 5) and (P1, no group, qty 3) give SpareGroupsIDs
                    // [2, 0] and QuantityForPartItems [5, 3].
                    itm.SpareGroupsIDs = partNumberList.Where(v => v.PartNumber == itm.PartNumber).Select(v => new { grpId = v.groupID == null ? 0 : v.groupID }).Select(s => s.grpId.GetValueOrDefault()).ToList();
                    itm.QuantityForPartItems = partNumberList.Where(v => v.PartNumber == itm.PartNumber).Select(v => new { Qty = v.quantity == null ? 0 : v.quantity }).Select(s => s.Qty.GetValueOrDefault()).ToList();
                }

            }


            return sparePartList;
        }

        public async Task<List<CustomerContactInformationVM>> GetContactPerson(int masterCustomerId)
        {
            // Descending on the boolean puts primary contacts first.
            var items = this._customerContactInfoRepository.GetAll()
                 .Where(s => s.MasterCustomerId == masterCustomerId).OrderByDescending(s => s.IsPrimaryContact).ToList();
            return _mapper.Map<List<MasterCustomerContactInformation>, List<CustomerContactInformationVM>>(items);

        }

        public async Task<List<PendingApprovalNotificationVM>> GetPendingApprovalForNotification(int? employeeId)
        {
            // Selects quotations whose creating user has the given employee Id, newest quote date
            // first. A null employeeId is passed into the comparison as is.
            var quotations =  this._quotationHeaderRepository.GetAll()
                .Where(e => e.CreatedByNavigation.EmployeeId == employeeId)
                
                .OrderByDescending(e=> e.QuoteDate)
                .ToList();

            List<ViewQuotationHeaderVM> viewQuotations = _mapper.Map<List<QuotationHeader>, List<ViewQuotationHeaderVM>>(quotations);
            
            // Only the first page of 100 is returned.
            var dataList = viewQuotations.Select((e) =>
            {
                // The overall status is worked out from a fresh load of each header; the flags
                // come from the mapped view-model fields.
                e.ApprovalStatus = getApprovalStatus(getQuotation(e.Id));
                e.IsDelivered = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved,ApprovalStatus.Closed.ToString());
                e.IsApproved = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved,ApprovalStatus.Approved.ToString());
                e.IsRejected = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved, ApprovalStatus.Rejected.ToString());
                e.IsCancelled = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved, ApprovalStatus.Cancelled.ToString());
                e.IsPending = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved, ApprovalStatus.Pending.ToString());

                PendingApprovalNotificationVM note = new PendingApprovalNotificationVM();
               


                return note;

            }).ToPaginationResult(1, 100);


            return dataList.Items.ToList();
        }

        public async Task<PaginationResult<ViewQuotationHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            // The common service narrows all headers to the ones this user may see by their
            // CreatedBy; the whole visible set is then loaded and sorted in memory.
            var accessibleVm = await _commonService.AccessibleData(_quotationHeaderRepository.GetAll(), userId, AccessibleUser.CreatedBy);

            var quotations = accessibleVm.Accessible
                .OrderByDescending(e=> e.QuoteDate)
                .ToList();

            List<ViewQuotationHeaderVM> viewQuotations = _mapper.Map<List<QuotationHeader>, List<ViewQuotationHeaderVM>>(quotations);
            
            var dataList = viewQuotations.Select((e) =>
            {
                // Each row triggers a separate lookup of its header by Id to derive the overall
                // status.
                e.ApprovalStatus = getApprovalStatus(getQuotation(e.Id));
                e.IsDelivered = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved,ApprovalStatus.Closed.ToString());
                e.IsApproved = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved,ApprovalStatus.Approved.ToString());
                e.IsRejected = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved, ApprovalStatus.Rejected.ToString());
                e.IsCancelled = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved, ApprovalStatus.Cancelled.ToString());
                e.IsPending = getApprovalStatusValue(e.SeedingApprovalStatusPP, e.SeedingApprovalStatusSD, e.IsClosed, e.IsSelfApproved, ApprovalStatus.Pending.ToString());

                return e;

            }).ToPaginationResult(pageNumber,pageSize);


            return dataList;
        }

        public async Task<PaginationResult<ViewQuotationHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewQuotationByFilterVM quotationByFilterVM, int? userId = null)
        {
            // Unlike GetByFilter, this pages in the database query.
            return await Paginate(pageNumber, pageSize, this.filterQuotationData(quotationByFilterVM));
        }

        public async Task<List<ViewQuotationHeaderVM>> GetByFilter(ViewQuotationByFilterVM quotationByFilterVM, int? userId = null)
        {
            return await getByFilter(quotationByFilterVM);
        }

        public ViewQuotationHeaderByIdVM GetDataById(int id, int? userId = null)
        {
            var quotationHeader = _quotationHeaderRepository.GetById(id);
            // Takes the edit lock only when a user is given and nobody holds it. A lock held by
            // another user is left as is, and the quote is still returned. CancelEditingById
            // releases it.
            if (userId != null && quotationHeader != null && quotationHeader.EditingBy == null)
            {
                quotationHeader.EditingBy = userId;
                _quotationHeaderRepository.Edit(quotationHeader);
                _quotationHeaderRepository.Save();
            }
            return _mapper.Map<ViewQuotationHeaderByIdVM>(quotationHeader);
        }

        private QuotationHeader getQuotation(int id)
        {
            return _quotationHeaderRepository.GetById(id);
        }

        private IQueryable<QuotationHeader> filterQuotationData(ViewQuotationByFilterVM quotationByFilterVM)
        {
            // Deleted quotes are always excluded. Each optional filter is keyed on whether its
            // field is filled: quote number is a substring match, customer and type are exact.
            // Results are newest quote date first.
            return _quotationHeaderRepository.Query().Where(x => !x.IsDelete)
                .WhereIf(!string.IsNullOrEmpty(quotationByFilterVM.QuoteNumber), x => x.QuoteNumber.Contains(quotationByFilterVM.QuoteNumber))
                .WhereIf(quotationByFilterVM.MasterCustomerId != null, x => x.MasterCustomerId == quotationByFilterVM.MasterCustomerId)
                .WhereIf(!string.IsNullOrEmpty(quotationByFilterVM.SeedingQuotationTypeValue), x => x.SeedingQuotationTypeValue == quotationByFilterVM.SeedingQuotationTypeValue)
                .OrderByDescending(x => x.QuoteDate);
        }

        private async Task<List<ViewQuotationHeaderVM>> getByFilter(ViewQuotationByFilterVM quotationByFilterVM)
        {
            return _mapper.Map<List<QuotationHeader>, List<ViewQuotationHeaderVM>>(filterQuotationData(quotationByFilterVM).ToList());
        }

        private async Task<PaginationResult<ViewQuotationHeaderVM>> Paginate(int pageNumber, int pageSize, IQueryable<QuotationHeader> quotations)
        {
            // Example: page 3 with size 10 skips 20 rows and returns rows 21 to 30. TotalItems
            // comes from a separate count over the unpaged query.
            var page = quotations.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new PaginationResult<ViewQuotationHeaderVM> { Items = _mapper.Map<List<QuotationHeader>, List<ViewQuotationHeaderVM>>(page), PageNumber = pageNumber, PageSize = pageSize, TotalItems = quotations.Count() };
        }
    }
}
