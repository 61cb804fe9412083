/*
 * Declares the shared helpers the services call. They zip attachments into bytes, and save text or
 * PDF bytes as a flow-conversion file, returning its name and path. They look up out-of-office and
 * designation data for an employee, add days to a date, write and read email-processor audit logs,
 * and run a stored procedure into a DataSet or turn a DataTable into a typed list. One narrows a
 * query to the records a user may see by an AccessibleUser column.
 */
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using System.Collections;
using System.Data;
using System.Text;

namespace Contract.Common
{
    public interface ICommonService
    {
        Task<byte[]> CreateZipFiles(ZipAttachmentVM zipAttachments, string zipPath, string FilePath, string VirtualPath);
        Task<AttachmentToFlowVM> addFlowConversionFile(StringBuilder sb, string FolderPath, string FolderName, string moduleName, string DocNo, int? userId, int headerId, string fileName = null);
        Task<AttachmentToFlowVM> addFlowConversionFilePdf(byte[] filebytes, string FolderPath, string FolderName, string moduleName, string DocNo, int? userId, int headerId, string fileName = null);
        Task<int> GetOutOfOfficeUser(int employeeId, HashSet<int>? visited = null);
        int GetOutOfOfficeUserWithType(int? employeeId, int type);
        Task<int> GetDesignationofUser(int employeeId);
        Task<DateTime> AddDaysToDate(DateTime date, int days);
        Task EmailProcesserLog(EmailProcesserAudits emailProcesserAudit);
        Task<DateTime?> GetLastEmailProcesserLog();
        DataSet GetDataSet(string storedProcedureName, SortedList paramList, string connectionString);
        List<T> ConvertToList<T>(DataTable dt);
        Task<AccessibleVM<T>> AccessibleData<T>(IQueryable<T> data, int? userId, AccessibleUser accessibleUser) where T : class;
    }
}
