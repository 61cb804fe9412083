/*
 * Extends the generic service for DriveFlowReminder with creating a reminder and marking one as
 * sent by id.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDriveFlowReminderService : IBaseService<DriveFlowReminder>
    {
        Task Create(CreateDriveFlowReminderVM driveFlowReminderVM, int? userid);
        Task UpdateReminderSentById(int id);
    }
}
