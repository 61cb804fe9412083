/*
 * Builds approval views of quotation headers for one quotation type. The pending list first reads
 * the caller's sales role from their employee record and filters headers by the approval status
 * fields that role acts on. Each header is joined to its creator employee and its customer, and
 * the rows are returned highest Id first. The by-Id view joins the same tables plus the customer's
 * category, and adds the header's detail line totals. Both queries are composed lazily and run
 * only at their final async list or first-row call.
 */
using AutoMapper;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Contract.Common;
using Microsoft.EntityFrameworkCore;

using static DriveQuote.Entities.Common.Common;
using Entities.Models;

namespace DriveQuote.Services
{
    /// <summary>Perform operations related to QuotationApproval</summary>
    public class QuotationApprovalService : BaseService<QuotationHeader>, IQuotationApprovalService
    {
        private readonly IRepository<QuotationHeader> _quotationHeaderRepository;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IRepository<MasterCustomer> _customerRepository;
        private readonly IRepository<SeedingCustomerCategory> _seedingCustomerCategoryRepository;
        private readonly IRepository<User> _userRepository;


        /// <summary>Initializes a new instance of the <see cref="QuotationApprovalService"/> class</summary>
        /// <param name="unitOfWork">The unit of work.</param>
        /// <param name="mapper">The mapper.</param>
        public QuotationApprovalService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _quotationHeaderRepository = unitOfWork.GetRepository<QuotationHeader>();
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _customerRepository = unitOfWork.GetRepository<MasterCustomer>();
            _seedingCustomerCategoryRepository = unitOfWork.GetRepository<SeedingCustomerCategory>();
            _userRepository = unitOfWork.GetRepository<User>();
        }

        public async Task<List<QuotationApprovalVM>> GetPendingApprovalByQuotationTypeData(string QuotationTypeValue, int? userId = null)
        {
            var data = new List<QuotationApprovalVM>();
            // userId must be non-null here, because userId.Value throws InvalidOperationException
            // otherwise. If no employee row has this UserId, roleName is null and the filter below
            // takes its final branch.
            var roleName = await _employeeRepository.FindOne(x => x.UserId == userId.Value).Select(x => x.SalesRoleType).FirstOrDefaultAsync();
            // The role picks the filter. Sales sees only quotations it created where both the PP
            // and SD statuses are Requested or Approved. AreaSalesManager sees headers with PP
            // Requested, and TerritorySalesManager sees SD Requested. Any other or missing role
            // sees every undeleted header. Every branch is also limited to the given quotation
            // type and to undeleted rows.
            var quotationHeaders = _quotationHeaderRepository.FindAll(x => 

            (roleName == SalesRoleType.Sales.ToString() ?
            ( x.SeedingApprovalStatusPP != ApprovalStatus.Pending.ToString() && x.CreatedBy == userId && (x.SeedingApprovalStatusPP == ApprovalStatus.Requested.ToString() || x.SeedingApprovalStatusPP == ApprovalStatus.Approved.ToString()) && (x.SeedingApprovalStatusSD == ApprovalStatus.Requested.ToString() || x.SeedingApprovalStatusSD == ApprovalStatus.Approved.ToString()))
            : roleName == SalesRoleType.AreaSalesManager.ToString() ?
            ( x.SeedingApprovalStatusPP == ApprovalStatus.Requested.ToString() )
            : roleName == SalesRoleType.TerritorySalesManager.ToString() ?
            ( x.SeedingApprovalStatusSD == ApprovalStatus.Requested.ToString() )
            : !x.IsDelete)

            && x.SeedingQuotationTypeValue == QuotationTypeValue && !x.IsDelete);




            // These are inner joins, so a header is dropped when its CreatedBy matches no employee
            // UserId or its MasterCustomerId matches no customer. A header is repeated once per
            // employee row sharing that UserId.
            var approvals = await (from tblh in quotationHeaders
                               join cre in _employeeRepository.FindAll() on tblh.CreatedBy equals cre.UserId
                               join Cust in _customerRepository.FindAll() on tblh.MasterCustomerId equals Cust.Id

                               select new QuotationApprovalVM()
                               {
                                   // In each row, ProposedRatesApproved is false only when the
                                   // creator employee's SalesRoleType equals Sales, and true
                                   // otherwise.
                                   Id = tblh.Id,
                                   QuotationTypeValue = tblh.SeedingQuotationTypeValue,
                                   QuoteDate = tblh.QuoteDate,
                                   CreatedBy = cre.Name,
                                   QuoteExpiryDate = tblh.ExpiryDate,
                                   NatureOfProjectValue = tblh.NatureOfProjectValue,
                                   ProposedRatesApproved = cre.SalesRoleType == SalesRoleType.Sales.ToString() ? false : true,
                                   CustomerName = Cust.Name,
                                   SeedingApprovalStatusPP = tblh.SeedingApprovalStatusPP,
                                   SeedingApprovalStatusSD = tblh.SeedingApprovalStatusSD,

                               }).ToListAsync();

            // Ordering happens in memory after ToListAsync, so Ids 4, 9, 6 come back as 9, 6, 4.
            data = approvals.OrderByDescending(x => x.Id).ToList();

            return data;
        }

        
        public async Task<QuotationApprovalByIdVM> GetByIdByQuotationTypeData(int Id, string QuotationTypeValue)
        {
            var data = new QuotationApprovalByIdVM();
            // This query applies no IsDelete or role condition. Any header with the matching Id
            // and quotation type can be returned, whatever its status.
            var QuotationHeaderList = _quotationHeaderRepository.FindAll().Where(x => x.Id == Id && x.SeedingQuotationTypeValue == QuotationTypeValue);


            // The extra inner join on SeedingCustomerCategory means a customer with no matching
            // category yields no row. FirstOrDefaultAsync then returns null, just as it does when
            // the Id or type does not match.
            data = await (from tblh in QuotationHeaderList
                          join cre in _employeeRepository.FindAll() on tblh.CreatedBy equals cre.UserId
                          join Cust in _customerRepository.FindAll() on tblh.MasterCustomerId equals Cust.Id
                          join SCC in _seedingCustomerCategoryRepository.FindAll() on Cust.SeedingCustomerCategoryId equals SCC.Id

                          select new QuotationApprovalByIdVM()
                          {
                              Id = tblh.Id,
                              QuotationTypeValue = tblh.SeedingQuotationTypeValue,
                              QuoteDate = tblh.QuoteDate,
                              CreatedBy = cre.Name,
                              QuoteExpiryDate = tblh.ExpiryDate,
                              NatureOfProjectValue = tblh.NatureOfProjectValue,
                              ProposedRatesApproved = cre.SalesRoleType == SalesRoleType.Sales.ToString() ? false : true,
                              CustomerName = Cust.Name,
                              SeedingCustomerCategoryCode = SCC.Code,
                              Remarks = tblh.Remarks,
                              RejectionRemarks = tblh.RejectionRemarks,
                              SeedingApprovalStatusPP = tblh.SeedingApprovalStatusPP,
                              SeedingApprovalStatusSD = tblh.SeedingApprovalStatusSD,
                              GrandTotalList = (from detail in tblh.QuotationDetails.Where(x => x.QuotationHeaderId == tblh.Id)
                                                select new ApprovalQuotationDetailVM()
                                                {
                                                    // Each detail line of the header becomes one entry
                                                    // carrying only its TotalLineAmount, so
                                                    // GrandTotalList is empty for a header with no
                                                    // details.
                                                    TotalLineAmount = detail.TotalLineAmount,
                                                }).ToList()
                          }).FirstOrDefaultAsync();

            return data;
        }
    }
}
