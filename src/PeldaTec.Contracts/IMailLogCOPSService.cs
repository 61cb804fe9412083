/*
 * Extends the MailLogCOPS base service with a create from a UID shape, a list of all rows, and a
 * bool lookup by mail UID.
 */
using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMailLogCOPSService : IBaseService<MailLogCOPS>
    {
        Task Create(CreateMailLogCOPSVM createMailLogCOPSVM, int? userid);
        Task<List<MailLogCOPS>> GetAllData();
        Task<bool> GetMailLogCOPSByMailUid(string MailUid);
    }
}
