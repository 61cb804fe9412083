/*
 * Provides user operations on a repository taken from the unit of work: sign-in, a filtered,
 * sorted and paged user list, and updates to one user's password, profile photo or page size.
 * Sign-in either binds to the computer's domain directory with the given credentials and then
 * looks up the local user, or matches the stored username and password. Each update loads the user
 * by id, sets fields, then calls EditAsync before SaveAsync.
 */
using Contract.Common;
using Contracts;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Services.Common;
using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Services
{
    public class UserService : BaseService<User>, IUserService
    {
        /// <summary>
        /// User repository obtained once in the constructor and shared by every method here.
        /// </summary>
        private readonly IRepository<User> _userRepository;

        public UserService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
            _userRepository = unitOfWork.GetRepository<User>();
        }
        /// <summary>
        /// Returns null when the directory bind fails or finds nothing. Otherwise it returns the
        /// repository's lookup by username, which also has to match the password when directory
        /// checking is off.
        /// </summary>
        public async Task<User> Authenticate(string username, string password, bool? LDAPVerification = false)
        {
            // A null or false LDAPVerification both take the local username and password branch.
            if (LDAPVerification != null && LDAPVerification == true)
            {
                var domainNetBios = Domain.GetComputerDomain().Name;
                // The entry binds with the caller's own credentials, so rejected credentials
                // surface as DirectoryServicesCOMException when FindOne runs.
                var searcher = new DirectorySearcher(new DirectoryEntry("LDAP://" + domainNetBios, username, password));
                searcher.SearchScope = SearchScope.OneLevel;
                SearchResult result;
                try
                {
                    result = searcher.FindOne();
                }
                catch (DirectoryServicesCOMException)
                {
                    return null;
                }

                if (result != null)
                {
                    return await _userRepository.FindAsync(x => x.UserName == username);
                }

                return null;
            }
            else
            {
                return await _userRepository.FindAsync(x => x.UserName == username && x.Password == password);
            }
        }

        public async Task<ReturnBy<User>> GetPaginated(PaginationBy search)
        {
            try
            {
                // Falls back to Id so the dynamic OrderBy always has a column to sort by before
                // paging.
                string orderBy = string.IsNullOrEmpty(search.OrderBy) ? "Id" : search.OrderBy;
                string where = Search.WhereString(search);
                IQueryable<User> data;

                // CommonSearch adds a case-insensitive contains match on first name, last name,
                // username or role name. It is combined with AND alongside the field-specific
                // where string.
                if (!string.IsNullOrEmpty(search.CommonSearch))
                {
                    data = _userRepository.Query()
                                .Where(where)
                                // And where for multiple globle search fileds
                                .Where(w => w.FirstName.ToLower().Contains(search.CommonSearch.ToLower()) || w.LastName.ToLower().Contains(search.CommonSearch.ToLower())
                                 || w.UserName.ToLower().Contains(search.CommonSearch.ToLower()) || w.RoleName.ToLower().Contains(search.CommonSearch.ToLower()))
                                .OrderBy(orderBy)
                                .AsQueryable();
                }
                else
                {
                    data = _userRepository.Query()
                                .Where(where).OrderBy(orderBy).AsQueryable();
                }
                var returnBy = new ReturnBy<User>();
                // PageIndex is zero-based, so PageIndex 2 with PageSize 10 skips 20 rows and
                // returns rows 21 to 30.
                returnBy.list = await data.Skip(search.PageIndex * search.PageSize).Take(search.PageSize).ToListAsync();
                // Counts the whole filtered set, not just the page, so callers can work out the
                // page count.
                returnBy.RecordCount = await data.CountAsync();
                return await Task.FromResult(returnBy);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<User> ChangePassword(int userId, string Newpassword)
        {       

            User user = await _userRepository.FindAsync(x => x.Id == userId);
            // The new value is stored exactly as given, and the local sign-in branch compares
            // against it.
            user.Password = Newpassword;
            await _userRepository.EditAsync(user);
            await _userRepository.SaveAsync();

            return user;
        }

        public async Task UpdateProfilePhoto(int UserId, UserProfilePhotoVM userProfilePhotoVM)
        {

            User user = await _userRepository.FindAsync(x => x.Id == UserId);

            // The name and path are copied from the view model as given.
            user.ProfilePhotoName = userProfilePhotoVM.ProfilePhotoName;
            user.ProfilePhotoPath = userProfilePhotoVM.ProfilePhotoPath;

            await _userRepository.EditAsync(user);
            await _userRepository.SaveAsync();
        }

        public async Task UpdatePageSize(int UserId, int PageSize)
        {

            User user = await _userRepository.FindAsync(x => x.Id == UserId);

            // The load, set, EditAsync, SaveAsync sequence here matches the other updates and
            // changes only PageSize.
            user.PageSize = PageSize;

            await _userRepository.EditAsync(user);
            await _userRepository.SaveAsync();
        }
    }
}
