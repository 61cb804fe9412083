using AutoMapper;
using Contract.Common;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;
using System.Collections;
using System.ComponentModel.DataAnnotations.Schema;
using System.IdentityModel.Tokens.Jwt;
using System.IO.Compression;
using System.Linq.Dynamic.Core;
using System.Net.Mail;
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Data;

namespace Services.Common
{
    public class CommonService : ICommonService
    {
        private readonly IRepository<Modules> _moduleRepository;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IRepository<DriveFlowConversionAttachments> _flowConversionAttachmentRepository;
        private readonly IRepository<EmailProcesserAudits> _emailProcesserlogsRepository;

        private readonly IMapper _mapper;
        public CommonService(IUnitOfWork unitOfWork, IMapper mapper)
        {
            _mapper = mapper;
            _moduleRepository = unitOfWork.GetRepository<Modules>();
            _flowConversionAttachmentRepository = unitOfWork.GetRepository<DriveFlowConversionAttachments>();
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _emailProcesserlogsRepository = unitOfWork.GetRepository<EmailProcesserAudits>();
        }
        public async Task<byte[]> CreateZipFiles(ZipAttachmentVM zipAttachments, string zipPath, string FilePath, string VirtualPath)
        {
            // zipPath is joined by plain concatenation, so it must end with a separator. For
            // DocumentNo "D7" the name is "D7", then twelve digits in yyMMddHHmmssff form, then
            // ".zip".
            var zipFilePath = zipPath + zipAttachments.DocumentNo + DateTime.Now.ToString("yyMMddHHmmssff") + ".zip";
            // Update mode creates the archive file when it is missing and allows entries to be
            // added to it.
            using (var ziparch = ZipFile.Open(zipFilePath, ZipArchiveMode.Update))
            {
                foreach (var file in zipAttachments.Files)
                {
                    // Each path changes from a virtual path into a file-system path: the virtual
                    // prefix is removed, the rest is resolved under FilePath, and GetFullPath
                    // collapses any ".." segments before the containment check. A path that climbs
                    // out of the folder makes the whole call throw. The caller's file objects keep
                    // the rewritten paths.
                    file.FilePath = file.FilePath.Replace(VirtualPath, "");
                    file.FilePath = Path.GetFullPath(Path.Combine(FilePath, file.FilePath));
                    if (!IsWithinFolder(FilePath, file.FilePath))
                    {
                        throw new UnauthorizedAccessException("Attachment path is outside the attachment folder.");
                    }
                    // Entries are named after FileName, so a name inside the archive can differ
                    // from the file's name on disk.
                    ZipFileExtensions.CreateEntryFromFile(ziparch, file.FilePath, file.FileName);
                }
            }
            // The archive is read back only after the using block has disposed it, because the
            // zip's central directory is written on dispose. The zip file stays on disk.
            using (FileStream fs = new FileStream(zipFilePath, FileMode.Open, FileAccess.Read))
            {
                Byte[] bytes = new Byte[fs.Length];
                fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
                fs.Close();
                return bytes;
            }

        }

        /// <summary>
        /// A separator is added to the root so that a sibling folder with the same prefix fails.
        /// For example, base "C:\files" gives the root "C:\files\", so "C:\files2\a.pdf" fails and
        /// "C:\files\a.pdf" passes. An empty base means the current directory, and case is ignored.
        /// </summary>
        private static bool IsWithinFolder(string basePath, string fullPath)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        public async Task<AttachmentToFlowVM> addFlowConversionFile(StringBuilder sb, string FolderPath, string FolderName, string moduleName, string DocNo, int? userId, int headerId, string fileName = null)
        {
            // A module with this name must exist, because Id is read straight from
            // FirstOrDefault's result.
            var moduleId = _moduleRepository.FindAll(x => x.Name == moduleName).FirstOrDefault().Id;
            var attachmentId = _flowConversionAttachmentRepository.GetAll().Where(x => x.HeaderId == headerId && x.ModuleId == moduleId).Select(e => e.Id).FirstOrDefault();
            // An id of 0 means there is no earlier attachment for this header and module.
            // Otherwise the old row is deleted and saved first, so each header keeps one
            // attachment per module.
            if (attachmentId != 0)
            {
                await _flowConversionAttachmentRepository.DeleteAsync(_flowConversionAttachmentRepository.GetById(attachmentId));
                await _flowConversionAttachmentRepository.SaveAsync();
            }
            // moduleName "Quote" and DocNo "Q12" give "Quote_Q12.pdf". A non-empty fileName
            // "Offer" gives "Offer_Q12.pdf" instead.
            var fileNewName = moduleName + "_" + DocNo + ".pdf";

            if (!string.IsNullOrEmpty(fileName))
                fileNewName = fileName + "_" + DocNo + ".pdf";

            // The file goes under FolderPath, FolderName, moduleName and DocNo, but the stored
            // path leaves out FolderPath, for example "Docs\Quote\Q12\Quote_Q12.pdf". Stored paths
            // are therefore relative to the storage root.
            string filesPath = Path.Combine(FolderPath, FolderName, moduleName, DocNo);
            string filesPathDb = Path.Combine(FolderName, moduleName, DocNo, fileNewName);

            if (!Directory.Exists(filesPath))
            {
                Directory.CreateDirectory(filesPath);
            }
            var finalPath = Path.Combine(filesPath, fileNewName);
            #region createPDF
            // iTextSharp's HTMLWorker parses the HTML text in sb straight into the document. The
            // document must be opened before parsing and closed before the writer and its stream
            // are disposed, and FileMode.Create overwrites a file of the same name.
            using (Document document = new Document())
            {
                using (PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(finalPath, FileMode.Create)))
                {
                    document.Open();
                    using (HTMLWorker hw = new HTMLWorker(document))
                    {
                        using (StringReader sr = new StringReader(sb.ToString()))
                        {
                            hw.Parse(sr);
                        }
                    }
                    document.Close();
                }
            }

            #endregion

            FlowConversionAttachmentVM flowAttachment = new FlowConversionAttachmentVM();
            flowAttachment.moduleId = moduleId;
            flowAttachment.HeaderId = headerId;
            flowAttachment.FileName = fileNewName;
            flowAttachment.FilePath = filesPathDb;
            flowAttachment.CreatedDate = DateTime.Now;
            flowAttachment.CreatedBy = userId;
            // The validity is fixed as "Valid", the system name is empty, and both dates take the
            // current local time.
            flowAttachment.SeedingValidityTypeValue = "Valid";
            flowAttachment.SystemName = "";
            flowAttachment.Date = DateTime.Now;
            var flowAttachments = _mapper.Map<DriveFlowConversionAttachments>(flowAttachment);
            await _flowConversionAttachmentRepository.AddAsync(flowAttachments);
            await _flowConversionAttachmentRepository.SaveAsync();

            // The result is mapped from the view model built above, not from the saved entity.
            return _mapper.Map<AttachmentToFlowVM>(flowAttachment);
        }

        /// <summary>
        /// This follows the same steps as addFlowConversionFile, but the PDF already exists as
        /// bytes, so they are written unchanged instead of being rendered from HTML.
        /// </summary>
        public async Task<AttachmentToFlowVM> addFlowConversionFilePdf(byte[] filebytes, string FolderPath, string FolderName, string moduleName, string DocNo, int? userId, int headerId, string fileName = null)
        {
            var moduleId = _moduleRepository.FindAll(x => x.Name == moduleName).FirstOrDefault().Id;
            var attachmentId = _flowConversionAttachmentRepository.GetAll().Where(x => x.HeaderId == headerId && x.ModuleId == moduleId).Select(e => e.Id).FirstOrDefault();
            if (attachmentId != 0)
            {
                await _flowConversionAttachmentRepository.DeleteAsync(_flowConversionAttachmentRepository.GetById(attachmentId));
                await _flowConversionAttachmentRepository.SaveAsync();
            }
            var fileNewName = moduleName + "_" + DocNo + ".pdf";

            if (!string.IsNullOrEmpty(fileName))
                fileNewName = fileName + "_" + DocNo + ".pdf";

            string filesPath = Path.Combine(FolderPath, FolderName, moduleName, DocNo);
            string filesPathDb = Path.Combine(FolderName, moduleName, DocNo, fileNewName);

            if (!Directory.Exists(filesPath))
            {
                Directory.CreateDirectory(filesPath);
            }
            var finalPath = Path.Combine(filesPath, fileNewName);
            #region createPDF

            // FileMode.Create overwrites an existing file with the same name.
            FileStream file = new FileStream(finalPath, FileMode.Create);
            file.Write(filebytes, 0, filebytes.Length);
            file.Close();

            #endregion

            FlowConversionAttachmentVM flowAttachment = new FlowConversionAttachmentVM();
            flowAttachment.moduleId = moduleId;
            flowAttachment.HeaderId = headerId;
            flowAttachment.FileName = fileNewName;
            flowAttachment.FilePath = filesPathDb;
            flowAttachment.CreatedDate = DateTime.Now;
            flowAttachment.CreatedBy = userId;
            flowAttachment.SeedingValidityTypeValue = "Valid";
            flowAttachment.SystemName = "";
            flowAttachment.Date = DateTime.Now;
            var flowAttachments = _mapper.Map<DriveFlowConversionAttachments>(flowAttachment);
            await _flowConversionAttachmentRepository.AddAsync(flowAttachments);
            await _flowConversionAttachmentRepository.SaveAsync();

            return _mapper.Map<AttachmentToFlowVM>(flowAttachment);
        }

        /// <summary>
        /// The employee who takes the work: the stand-ins followed while each is out of office, ending before the
        /// chain turns back to one it has passed (visited: those passed, left out by callers).
        /// </summary>
        public async Task<int> GetOutOfOfficeUser(int employeeId, HashSet<int>? visited = null)
        {
            
            // Every id in the chain must have an employee row, because its flags are read
            // directly.
            var employee = _employeeRepository.GetById(employeeId);
            if (employee.IsCOPSOutOfOffice)
            {
                if (employee.OutOfOfficeUserId != null)
                {
                    visited ??= new HashSet<int>();
                    if (visited.Add(employeeId) && !visited.Contains(employee.OutOfOfficeUserId.Value))
                    {
                        return await GetOutOfOfficeUser(employee.OutOfOfficeUserId.Value, visited);
                    }
                }

            }
            return employeeId;

        }

        /// <summary>
        /// The employee who is out of office and has left his work to this one: type 1 for drive quote work,
        /// type 2 for signatures; 0 when there is none.
        /// </summary>
        public int GetOutOfOfficeUserWithType(int? employeeId, int type)
        {
            var employee = _employeeRepository.Find(x => x.OutOfOfficeUserId == employeeId && x.Id != employeeId
                && (type == 1 ? x.IsCOPSOutOfOffice : x.IsSignatureOutOfOffice));
            return employee?.Id ?? 0;
        }

        public async Task<int> GetDesignationofUser(int employeeId)
        {
            // An employee with this id must exist, because the designation is read straight from
            // the result.
            return _employeeRepository.GetById(employeeId).MasterDesignationId;
        }

        #region Add Days to Date Time
        public async Task<DateTime> AddDaysToDate(DateTime date, int days)
        {
            // A negative number of days moves the date back. The time of day and Kind stay the
            // same.
            var newDate = date.AddDays(days);
            return newDate;
        }
        #endregion

        #region Log for EmailProcesser and Write into Excel
        public async Task EmailProcesserLog(EmailProcesserAudits emailProcesserAudit)
        {        
            // Each audit row is saved at once, as soon as it is added.
            await _emailProcesserlogsRepository.AddAsync(emailProcesserAudit);
            await _emailProcesserlogsRepository.SaveAsync();
        }

        public async Task<DateTime?> GetLastEmailProcesserLog()
        {
            // This takes the ProcessDate of the newest row by Id that is marked successful and
            // logged with the Success type name. When no such row exists, or its date is null, the
            // current time is returned.
            var datatime = _emailProcesserlogsRepository.GetAll()
                            .Where(x => x.IsSucessful == true && x.logType == EmailProcesserLogType.Success.ToString())
                            .OrderByDescending(x => x.Id).Select(x => x.ProcessDate).FirstOrDefault();

            return  datatime.HasValue ? datatime : DateTime.Now;
        }
        #endregion

        #region find data set by Procedure name
        /// <summary>
        /// Parameter names are the SortedList keys, which must be strings and are added in sorted
        /// key order. AddWithValue infers each SQL type from the value's runtime type.
        /// </summary>
        public DataSet GetDataSet(string storedProcedureName, SortedList paramList, string connectionString)
        {
            SqlConnection myConnection;
            SqlCommand myCommand;
            DataSet myDataSet;

            myConnection = new SqlConnection(connectionString);
            myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.CommandText = storedProcedureName;

            for (int i = 0; i <= (paramList.Count - 1); i++)
            {
                myCommand.Parameters.AddWithValue((string)paramList.GetKey(i), paramList.GetByIndex(i));
            }

            myConnection.Open();

            SqlDataAdapter myAdapter = null;

            myAdapter = new SqlDataAdapter(myCommand);
            myDataSet = new DataSet();

            try
            {
                // Fill runs the procedure and adds one table for each result set. An exception is
                // caught and the data set is returned as far as it was filled, so callers get
                // fewer tables or rows rather than an error.
                myAdapter.Fill(myDataSet);
            }
            catch (Exception ex)
            {
                myConnection.Close();
                return myDataSet;
            }
            myConnection.Close();

            return myDataSet;
        }

        /// <summary>
        /// Each row becomes a new T, matched by exact, case-sensitive property and column names.
        /// Properties without a column keep their defaults and DBNull becomes null. A property that
        /// can't be set, for example on a type mismatch, stays unchanged because the exception is
        /// swallowed. T must be constructible without arguments.
        /// </summary>
        public List<T> ConvertToList<T>(DataTable dt)
        {
            var columnNames = dt.Columns.Cast<DataColumn>()
              .Select(c => c.ColumnName)
              .ToList();

            var properties = typeof(T).GetProperties();

            return dt.AsEnumerable().Select(row =>
            {
                var objT = Activator.CreateInstance<T>();
                foreach (var prop in properties)
                {
                    try
                    {
                        if (columnNames.Contains(prop.Name))
                        {
                            if (row[prop.Name] is DBNull)
                                prop.SetValue(objT, null);
                            else
                                prop.SetValue(objT, row[prop.Name]);
                        }
                    }
                    catch (Exception ex) { }

                }
                return objT;
            }).ToList();
        }

        #endregion

        #region Data the user may see
        public async Task<AccessibleVM<T>> AccessibleData<T>(IQueryable<T> data, int? userId, AccessibleUser accessibleUser) where T : class
        {
            // The enum value's name is used as the column name, so each AccessibleUser member must
            // match an int? property on T. Rows are kept when that column equals userId and
            // IsDelete is false. The query is only built here and runs when the caller enumerates
            // it.
            var column = accessibleUser.ToString();
            return new AccessibleVM<T> { Accessible = data.Where(x => EF.Property<int?>(x, column) == userId && !EF.Property<bool>(x, "IsDelete")) };
        }
        #endregion
    }
}
