/*
 * Turns report filter models into keyed parameter lists, runs a named data query through the
 * common service and returns the first result table as indented JSON text. Each method builds a
 * fresh SortedList of filter values, and most of them join multi-select id lists into
 * comma-separated strings. Most methods also choose between a tabular query and a chart query
 * based on IsViewChart. The only shared state is the common service reference set in the
 * constructor, so the methods do not depend on each other and can be called in any order. When a
 * query yields no table, the literal "[]" is returned so callers still receive a JSON array.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.ViewModel;
using Newtonsoft.Json;
using System.Collections;
using System.Data;

namespace DriveQuote.Services
{
    public class ReportService : IReportService
    {
        /// <summary>
        /// Every report method runs its query through this service: it passes a query name, the
        /// parameter list and the caller's connection string, and reads back a DataSet.
        /// </summary>
        private readonly ICommonService _commonService;
        public ReportService( IUnitOfWork unitOfWork, IMapper mapper, ICommonService commonService)
        {
            _commonService = commonService;
        }
        public async Task<string> GetQuotationReport(QuotationReportVM quotationMasterReport, string virtualPath, int? userId, string connectionString)
        {
            // SortedList keeps its keys in sorted order whatever order the Add calls come in. Add
            // throws ArgumentException on a repeated key, so each parameter name may appear only
            // once per request.
            SortedList param = new SortedList();
            param.Add("DocumentNo", quotationMasterReport.QuoteNumber);
            param.Add("FromDate", quotationMasterReport.FromDate);
            param.Add("ToDate", quotationMasterReport.ToDate);
            param.Add("InquiryDate", quotationMasterReport.InquiryDate);
            param.Add("InquiryNo", quotationMasterReport.InquiryNo);
            // Multi-select filters are flattened to one string: ids [3, 7, 12] become "3, 7, 12",
            // and an empty list becomes an empty string. String.Join throws ArgumentNullException
            // when given a null list, so every unguarded list must be an initialized collection,
            // even if it is empty.
            param.Add("BranchIds", String.Join(", ", quotationMasterReport.BranchIds));
            param.Add("RegionIds", String.Join(", ", quotationMasterReport.RegionIds));
            param.Add("SalesOfficeIds", String.Join(", ", quotationMasterReport.SalesOfficeIds));
            param.Add("IndustryTypeIds", String.Join(", ", quotationMasterReport.IndustryTypeIds));
            param.Add("CustomerIds", String.Join(", ", quotationMasterReport.CustomerIds));
            param.Add("CustomerType", quotationMasterReport.CustomerType);
            param.Add("OrderType", quotationMasterReport.SeedingQuotationTypeValue);
            param.Add("CreatedByIds", String.Join(", ", quotationMasterReport.CreatedByIds));
            param.Add("PendingUserIds", String.Join(", ", quotationMasterReport.PendingUserIds));
            param.Add("Status", quotationMasterReport.Status);
            DataSet dataSet = new DataSet();
            // The chart view runs a separate query and is the only path that adds Reportkey and
            // ReportBy, so the tabular query never receives them. Both keys are new names, so
            // adding them after the shared filters cannot trigger SortedList's duplicate-key
            // exception.
            if (!quotationMasterReport.IsViewChart)
            {
                dataSet = _commonService.GetDataSet("GetQuotationReport", param, connectionString);
            }
            else
            {              
                param.Add("Reportkey", quotationMasterReport.Reportkey);
                param.Add("ReportBy", quotationMasterReport.ReportBy);
                dataSet = _commonService.GetDataSet("GetQuotationChartReport", param, connectionString);
            }
            // Only the first table is used, and any further tables in the DataSet are ignored.
            // Newtonsoft serializes a DataTable as an array of row objects keyed by column name;
            // for example, a row with Id 5 and Name "A" becomes {"Id": 5, "Name": "A"} inside the
            // array.
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                // Falls back to an empty JSON array so callers parse the same shape whether or not
                // a table came back. A returned table with zero rows also serializes to an empty
                // array, so the caller cannot tell the two cases apart.
                return "[]";
            }
        }
        /// <summary>
        /// Follows the quotation flow, but ComplaintTypeId, ComplaintNo, SoNo, Status and the
        /// accepted-status value pass through unchanged. The plant, branch, creator and
        /// pending-user selections are joined into strings.
        /// </summary>
        public async Task<string> GetComplaintReport(ComplaintMasterReport complaintMasterReport, string virtualPath, int? userId, string connectionString)
        {
            SortedList param = new SortedList();
            param.Add("ComplaintTypeId", complaintMasterReport.ComplaintTypeId);
            param.Add("ComplaintNo", complaintMasterReport.ComplaintNo);
            param.Add("FromDate", complaintMasterReport.FromDate);
            param.Add("ToDate", complaintMasterReport.ToDate);
            param.Add("SoNo", complaintMasterReport.SoNo);
            param.Add("Status", complaintMasterReport.Status);
            param.Add("PlantIds", String.Join(", ", complaintMasterReport.PlantIds));
            param.Add("BranchIds", String.Join(", ", complaintMasterReport.BranchIds));
            param.Add("CustomerName", complaintMasterReport.CustomerName);
            param.Add("CreatedByIds", String.Join(", ", complaintMasterReport.CreatedByIds));
            param.Add("PendingUserIds", String.Join(", ", complaintMasterReport.PendingUserIds));
            param.Add("ComplaintAcceptedStatusValue", complaintMasterReport.ComplaintAcceptedStatusValue);
            DataSet dataSet = new DataSet();
            if (!complaintMasterReport.IsViewChart)
            {
                dataSet = _commonService.GetDataSet("GetComplaintReport", param, connectionString);
            }
            else
            {
                // The complaint chart query is chosen only when IsViewChart is true. Its two extra
                // keys are added to the same list that already holds the shared filters.
                param.Add("Reportkey", complaintMasterReport.Reportkey);
                param.Add("ReportBy", complaintMasterReport.ReportBy);
                dataSet = _commonService.GetDataSet("GetComplaintChartReport", param, connectionString);
            }
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
        public async Task<string> GetAmendmentReport(AmendmentReport amendmentReport, string virtualPath, int? userId, string connectionString)
        {
            SortedList param = new SortedList();
            param.Add("DocumentNo", amendmentReport.DocumentNo);
            param.Add("OANo", amendmentReport.OANo);
            param.Add("FromDate", amendmentReport.FromDate);
            param.Add("ToDate", amendmentReport.ToDate);
            param.Add("CustomerIds", String.Join(", ", amendmentReport.CustomerIds));
            param.Add("BranchIds", String.Join(", ", amendmentReport.BranchIds));
            param.Add("SalesOfficeIds", String.Join(", ", amendmentReport.SalesOfficeIds));
            param.Add("BackTypeIds", String.Join(", ", amendmentReport.BackTypeIds));
            param.Add("CreatedByIds", String.Join(", ", amendmentReport.CreatedByIds));
            // RegionIds is the one optional list in this method. When it is null, the key is left
            // out entirely instead of being joined, which avoids the String.Join null exception.
            // The other five lists have no such check.
            if (amendmentReport.RegionIds != null)
            {
                param.Add("RegionIds", String.Join(", ", amendmentReport.RegionIds));
            }
            DataSet dataSet = new DataSet();
            if (!amendmentReport.IsViewChart)
            {
                // Without the chart flag, the parameter list holds exactly the scalar filters, the
                // five joined lists and, when present, RegionIds.
                dataSet = _commonService.GetDataSet("GetAmendmentReport", param, connectionString);
            }
            else
            {
                param.Add("Reportkey", amendmentReport.Reportkey);
                param.Add("ReportBy", amendmentReport.ReportBy);
                dataSet = _commonService.GetDataSet("GetAmendmentChartReport", param, connectionString);
            }
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
        /// <summary>
        /// Builds disassembly filters from document, order and category values plus joined
        /// customer, rejection, cost-debit, creator and pending-user selections, then follows the
        /// same tabular or chart split.
        /// </summary>
        public async Task<string> GetDisassemblyReport(DisassemblyReport disassemblyReport, string virtualPath, int? userId, string connectionString)
        {
            SortedList param = new SortedList();
            param.Add("DocumentNo", disassemblyReport.DocumentNo);
            param.Add("OANo", disassemblyReport.OANo);
            param.Add("FromDate", disassemblyReport.FromDate);
            param.Add("ToDate", disassemblyReport.ToDate);
            param.Add("@SeedingDisassemblyCategoryValue", disassemblyReport.SeedingDisassemblyCategoryValue);
            param.Add("CustomerIds", String.Join(", ", disassemblyReport.CustomerIds));
            param.Add("RejectionIds", String.Join(", ", disassemblyReport.RejectionIds));
            param.Add("CostDebitIds", String.Join(", ", disassemblyReport.CostDebitIds));
            param.Add("OrderType", String.Join(", ", disassemblyReport.SeedingOrderTypeValue));
            param.Add("CreatedByIds", String.Join(", ", disassemblyReport.CreatedByIds));
            param.Add("PendingUserIds", String.Join(", ", disassemblyReport.PendingUserIds));
            DataSet dataSet = new DataSet();
            if (!disassemblyReport.IsViewChart)
            {
                dataSet = _commonService.GetDataSet("GetDisassemblyReport", param, connectionString);
            }
            else
            {
                // The chart query for disassembly receives every tabular filter plus Reportkey and
                // ReportBy.
                param.Add("Reportkey", disassemblyReport.Reportkey);
                param.Add("ReportBy", disassemblyReport.ReportBy);
                dataSet = _commonService.GetDataSet("GetDisassemblyChartReport", param, connectionString);
            }
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
        public async Task<string> GetCustomerMasterReport(CustomerMasterReport customerMasterReport, string virtualPath, int? userId, string connectionString)
        {
            SortedList param = new SortedList();
            param.Add("CustomerName", customerMasterReport.CustomerName);
            param.Add("SapNo", customerMasterReport.SapNo);
            param.Add("MasterType", customerMasterReport.MasterType);
            param.Add("FromDate", customerMasterReport.FromDate);
            param.Add("ToDate", customerMasterReport.ToDate);
            // The plant, branch, sales-office, creator and pending-user lists are joined without a
            // null check, so each one must be non-null.
            param.Add("PlantIds", String.Join(", ", customerMasterReport.PlantIds));
            param.Add("BranchIds", String.Join(", ", customerMasterReport.BranchIds));
            param.Add("SalesOfficeIds", String.Join(", ", customerMasterReport.SalesOfficeIds));
            param.Add("CreatedByIds", String.Join(", ", customerMasterReport.CreatedByIds));
            param.Add("PendingUserIds", String.Join(", ", customerMasterReport.PendingUserIds));
            // The region filter is optional here, as it is in the amendment report: the key is
            // absent from the list whenever RegionIds is null.
            if (customerMasterReport.RegionIds != null)
            {
                param.Add("RegionIds", String.Join(", ", customerMasterReport.RegionIds));
            }
            param.Add("Status",String.Join(", ", customerMasterReport.Status));
            DataSet dataSet = new DataSet();
            if (!customerMasterReport.IsViewChart)
            {
                dataSet = _commonService.GetDataSet("GetCustomerMasterReport", param, connectionString);
            }
            else
            {
                param.Add("Reportkey", customerMasterReport.Reportkey);
                param.Add("ReportBy", customerMasterReport.ReportBy);
                // The customer-master chart query receives the same filters as the tabular one,
                // plus the two chart keys.
                dataSet = _commonService.GetDataSet("GetCustomerMasterChartReport", param, connectionString);
            }
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
        public async Task<string> GetFOCReport(FOCReport focReport, string virtualPath, int? userId, string connectionString)
        {
            SortedList param = new SortedList();
            param.Add("DocumentNo", focReport.DocumentNo);
            param.Add("InvoiceNo", focReport.InvoiceNo);
            param.Add("OEFTypeValue", focReport.OEFTypeValue);
            param.Add("FromDate", focReport.FromDate);
            param.Add("ToDate", focReport.ToDate);
            // All eight multi-select lists in this method are joined without null checks, so every
            // one must be an initialized collection. A list with no selections reaches the query
            // as an empty string.
            param.Add("CustomerIds", String.Join(", ", focReport.CustomerIds));
            param.Add("ShippingCustomerIds", String.Join(", ", focReport.ShippingCustomerIds));
            param.Add("DeliveryTermIds", String.Join(", ", focReport.DeliveryTermIds));
            param.Add("FreightTermIds", String.Join(", ", focReport.FreightTermIds));
            param.Add("TransporterTermIds", String.Join(", ", focReport.TransporterTermIds));
            param.Add("CreatedByIds", String.Join(", ", focReport.CreatedByIds));
            param.Add("PendingUserIds", String.Join(", ", focReport.PendingUserIds));
            param.Add("DepartmentIds", String.Join(", ", focReport.DepartmentIds));
            DataSet dataSet = new DataSet();
            if (!focReport.IsViewChart)
            {
                // The FOC tabular query is used only when IsViewChart is false; the result is
                // handled the same way as in the other reports.
                dataSet = _commonService.GetDataSet("GetFOCReport", param, connectionString);
            }
            else
            {
                param.Add("Reportkey", focReport.Reportkey);
                param.Add("ReportBy", focReport.ReportBy);
                dataSet = _commonService.GetDataSet("GetFOCChartReport", param, connectionString);
            }
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
        public async Task<string> GetCopsReport(COPSReport copsReport, string virtualPath, int? userId, string connectionString)
        {
            SortedList param = new SortedList();
            // COPS filters are scalar document, status, order-number and subject values plus three
            // joined lists: priorities, creators and pending users.
            param.Add("DocumentNo", copsReport.DocumentNo);
            param.Add("CopsStatusValue", copsReport.CopsStatusValue);
            param.Add("OrderNumber", copsReport.OrderNumber);
            param.Add("Subject", copsReport.Subject);
            param.Add("FromDate", copsReport.FromDate);
            param.Add("ToDate", copsReport.ToDate);
            param.Add("MasterPriorityIds", String.Join(", ", copsReport.MasterPriorityIds));
            param.Add("CreatedByIds", String.Join(", ", copsReport.CreatedByIds));
            param.Add("PendingUserIds", String.Join(", ", copsReport.PendingUserIds));
            DataSet dataSet = new DataSet();
            if (!copsReport.IsViewChart)
            {
                dataSet = _commonService.GetDataSet("GetCopsReport", param, connectionString);
            }
            else
            {
                // The chart keys are added only on this branch, so the parameter count differs by
                // two between the COPS tabular and chart calls.
                param.Add("Reportkey", copsReport.Reportkey);
                param.Add("ReportBy", copsReport.ReportBy);
                dataSet = _commonService.GetDataSet("GetCopsChartReport", param, connectionString);
            }
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
        public async Task<string> GetDriveflowReport(DriveFlowReport driveFlowReport, string virtualPath, int? userId, string connectionString)
        {
            SortedList param = new SortedList();
            param.Add("DocumentNo", driveFlowReport.DocumentNo);
            param.Add("Subject", driveFlowReport.Subject);
            param.Add("OrderNumber", driveFlowReport.OrderNumber);
            param.Add("FromDate", driveFlowReport.FromDate);
            param.Add("ToDate", driveFlowReport.ToDate);
            // MasterStatusId is a single id passed as given. The branch, department,
            // sub-department, failure-type, priority, creator and pending-user selections are
            // joined into strings.
            param.Add("MasterStatusId", driveFlowReport.MasterStatusId);
            param.Add("BranchIds", String.Join(", ", driveFlowReport.BranchIds));
            param.Add("DepartmentIds", String.Join(", ", driveFlowReport.DepartmentIds));
            param.Add("SubDepartmentIds", String.Join(", ", driveFlowReport.SubDepartmentIds));
            param.Add("OAFailureTypeIds", String.Join(", ", driveFlowReport.OAFailureTypeIds));
            param.Add("PriorityIds", String.Join(", ", driveFlowReport.PriorityIds));
            param.Add("CreatedByIds", String.Join(", ", driveFlowReport.CreatedByIds));
            param.Add("PendingUserIds", String.Join(", ", driveFlowReport.PendingUserIds));
            // RegionIds is guarded like in the amendment and customer-master reports: a null list
            // means no RegionIds key at all, not an empty string.
            if (driveFlowReport.RegionIds != null)
            {
                param.Add("RegionIds", String.Join(", ", driveFlowReport.RegionIds));
            }
            DataSet dataSet = new DataSet();
            if (!driveFlowReport.IsViewChart)
            {
                // The query name used here is separate from the chart query below; IsViewChart
                // alone decides which one runs.
                dataSet = _commonService.GetDataSet("GetDriveFlowReport", param, connectionString);
            }
            else
            {
                param.Add("Reportkey", driveFlowReport.Reportkey);
                param.Add("ReportBy", driveFlowReport.ReportBy);
                dataSet = _commonService.GetDataSet("GetDriveFlowChartReport", param, connectionString);
            }
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
        /// <summary>
        /// The dashboard has no tabular or chart split, and connectionString defaults to an empty
        /// string when the caller omits it. Only the date range is always sent.
        /// </summary>
        public async Task<string> GetCopsDashboard(COPSDashboard copsReport,int? userId, string connectionString="")
        {
            SortedList param = new SortedList();
            param.Add("FromDate", copsReport.FromDate);
            param.Add("ToDate", copsReport.ToDate);
            // Employee and branch filters are added only when their lists are non-null. A request
            // that omits both therefore sends just FromDate and ToDate, while an empty list sends
            // the key with an empty string.
            if (copsReport.MasterEmployeeIds != null)
            {
                param.Add("MasterEmployeeIds", String.Join(", ", copsReport.MasterEmployeeIds));
            }
            if (copsReport.MasterBranchIds != null)
            {
                param.Add("MasterBranchIds", String.Join(", ", copsReport.MasterBranchIds));
            }
            DataSet dataSet = new DataSet();
            // This method always runs the same query, and its result handling matches the report
            // methods: the first table as indented JSON, or "[]" when no table comes back.
            dataSet = _commonService.GetDataSet("GetCOPSDashboard", param, connectionString);
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
        /// <summary>
        /// Runs a per-user working report. This is the only method in the class that sends the
        /// caller's userId to its query.
        /// </summary>
        public async Task<string> GetMyWorkingReport(DriveFlowWorkingReport driveFlowWorkingReport, int? userId, string connectionString = "")
        {
            SortedList param = new SortedList();
            param.Add("DocumentNo", driveFlowWorkingReport.DocumentNo);
            // A null userId is stored as a null value. SortedList accepts null values, since only
            // its keys must be non-null.
            param.Add("LoginUserId", userId);
            param.Add("OrderNumber", driveFlowWorkingReport.OrderNumber);
            param.Add("Subject", driveFlowWorkingReport.Subject);
            param.Add("FromDate", driveFlowWorkingReport.FromDate);
            param.Add("ToDate", driveFlowWorkingReport.ToDate);
            // Department, sub-department and branch are single ids here rather than joined lists,
            // so this method has no String.Join calls and no null-list exception from them.
            param.Add("DepartmentId", driveFlowWorkingReport.DepartmentId);
            param.Add("SubDepartmentId", driveFlowWorkingReport.SubDepartmentId);
            param.Add("BranchId", driveFlowWorkingReport.BranchId);
            DataSet dataSet = new DataSet();
            // This method has no chart variant; like the dashboard, it always runs one query and
            // returns its first table or "[]".
            dataSet = _commonService.GetDataSet("GetMyWorkingReport", param, connectionString);
            if (dataSet.Tables.Count > 0)
            {
                return JsonConvert.SerializeObject(dataSet.Tables[0], Formatting.Indented);
            }
            else
            {
                return "[]";
            }
        }
    }
}
