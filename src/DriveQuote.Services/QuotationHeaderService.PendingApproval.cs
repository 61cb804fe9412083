/*
 * Lists active, open, self-approved quotations that still have an unapproved PP or SD stream,
 * optionally narrowed to those waiting on one employee. A quotation counts for a stream only if it
 * has a detail line of that order type and that stream's status is not Approved. Each match is
 * projected into a notification view model with its waiting time and formatted dates, highest Id
 * first.
 */
#region DriveQuote's Namespaces
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services.Common;
#endregion
#region .NET's Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Dynamic;
using Services.Common;
using System.Data;
#endregion

namespace DriveQuote.Services
{
    public partial class QuotationHeaderService : BaseService<QuotationHeader>, IQuotationHeaderService
    {
        public async Task<List<PendingApprovalNotificationVM>> GetPendingApprovalQuotationDetail(int? employeeId)
        {
            // One converter serves the whole projection; it formats CreatedDate and ModifiedDate
            // and leaves null dates null.
            var dateFormatConverter = new DateFormatConverter();
            var query = _quotationHeaderRepository.Query().Where(w => w.IsDelete == false && w.IsActive == true && w.IsSelfApproved == true && w.IsClosed != true &&
            (w.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.PP.ToString()) && w.SeedingApprovalStatusPP != ApprovalStatus.Approved.ToString() ||
            w.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.SD.ToString()) && w.SeedingApprovalStatusSD != ApprovalStatus.Approved.ToString()
            ));
            // The employee test and the unapproved-status test above are checked separately. A
            // quotation whose PP stream waits on this employee and whose SD stream is the
            // unapproved one still passes.
            if (employeeId.HasValue)
            {
                query = query.Where(w =>
                    w.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.PP.ToString()) && w.WaitingEmployeePP == employeeId ||
                    w.QuotationDetails.Any(x => x.SeedingOrderTypeValue == QuotationType.SD.ToString()) && w.WaitingEmployeeSD == employeeId);
            }
            // WaitingFromDate is the newest approval-history CreatedDate, and WaitingFromDays is
            // the fractional days from then to now. For example, a last entry 36 hours ago gives
            // 1.5.
            return query
               .Select(x => new PendingApprovalNotificationVM
               {
                   Id = x.Id,
                   IsActive = x.IsActive,
                   WaitingFromDate = x.approvalHistory.Select(y => y.CreatedDate).OrderBy(x => x.Value).LastOrDefault().Value,
                   WaitingFromDays = (DateTime.Now - x.approvalHistory.Select(y => y.CreatedDate).OrderBy(x => x.Value).LastOrDefault().Value).TotalDays,
                   DocumentNo = x.QuoteNumber,
                   WaitingEmployeePP = x.WaitingEmployeePP,
                   WaitingEmployeeSD = x.WaitingEmployeeSD,
                   SeedingApprovalStatusPP = x.SeedingApprovalStatusPP,
                   SeedingApprovalStatusSD = x.SeedingApprovalStatusSD,
                   CreatedDate = x.CreatedDate != null ? dateFormatConverter.FormatDateTime(x.CreatedDate.Value) : null,
                   ModifiedDate = x.ModifiedDate != null ? dateFormatConverter.FormatDateTime(x.ModifiedDate.Value) : null
               })
               .OrderByDescending(x => x.Id)
               .ToList();

        }
    }
}
