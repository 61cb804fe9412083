/*
 * Extends the generic User service with authentication, paged search, password change and per-user
 * profile photo and page-size updates.
 */
using Contract.Common;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Entities.ViewModel;

namespace Contracts
{
    public interface IUserService : IBaseService<User>
    {
        /// <summary>
        /// The LDAPVerification flag is nullable and defaults to false when omitted.
        /// </summary>
        Task<User> Authenticate(string username, string password, bool? LDAPVerification = false);
        Task<ReturnBy<User>> GetPaginated(PaginationBy search);
        Task<User> ChangePassword(int userId, string Newpassword);
        Task UpdateProfilePhoto(int UserId, UserProfilePhotoVM userProfilePhotoVM);
        Task UpdatePageSize(int UserId, int PageSize);
    }
}
