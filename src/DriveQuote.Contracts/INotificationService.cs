/*
 * Declares an async notification-count query taking an optional user id and a connection string.
 */
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface INotificationService
    {
        Task<NotificationCountVM> GetNotifyCount(int? userId, string connectionString);
    }
}
