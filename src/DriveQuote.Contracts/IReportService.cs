/*
 * Declares report builders that each take a report model, a user id and a connection string, and
 * return a string asynchronously. The first eight also take a virtual path. GetCopsDashboard and
 * GetMyWorkingReport take no virtual path and give the connection string a default, so callers may
 * omit it.
 */
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IReportService
    {
        Task<string> GetQuotationReport(QuotationReportVM quotationMasterReport, string virtualPath, int? userId, string connectionString);
        Task<string> GetComplaintReport(ComplaintMasterReport complaintMasterReport, string virtualPath, int? userId, string connectionString);
        Task<string> GetAmendmentReport(AmendmentReport amendmentReport, string virtualPath, int? userId, string connectionString);
        Task<string> GetDisassemblyReport(DisassemblyReport disassemblyReport, string virtualPath, int? userId, string connectionString);
        Task<string> GetCustomerMasterReport(CustomerMasterReport customerMasterReport, string virtualPath, int? userId, string connectionString);
        Task<string> GetFOCReport(FOCReport focReport, string virtualPath, int? userId, string connectionString);
        Task<string> GetCopsReport(COPSReport copsReport, string virtualPath, int? userId, string connectionString);
        Task<string> GetDriveflowReport(DriveFlowReport driveFlowReport, string virtualPath, int? userId, string connectionString);
        /// <summary>
        /// Takes a COPSDashboard model, while GetCopsReport above takes a COPSReport, so the two
        /// are not interchangeable.
        /// </summary>
        Task<string> GetCopsDashboard(COPSDashboard copsReport, int? userId, string connectionString = "");
        Task<string> GetMyWorkingReport(DriveFlowWorkingReport driveFlowWorkingReport, int? userId, string connectionString = "");
    }
}
