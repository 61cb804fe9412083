/*
 * Tests UserService against a database shared by the whole test class. Each test adds its own
 * users with GUID-based names through a fresh unit of work. It then calls the service, building a
 * new service instance for every call, so each result is read back through a separate unit of work
 * from the one that wrote it.
 */
using System.DirectoryServices;
using DriveQuote.Entities.ViewModel;
using Entities.Models;
using Entities.ViewModel;
using Services;

namespace DriveQuote.Tests
{
    /// <summary>
    /// IClassFixture shares one DatabaseFixture across every test here, so rows from other tests
    /// stay visible and each test must make its data unique.
    /// </summary>
    public class UserServiceTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public UserServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        private UserService NewService() => new(_fixture.NewUnitOfWork());

        private async Task<User> AddUser(string password = "secret", string firstName = "Asha")
        {
            // The "N" GUID format is 32 hex digits with no hyphens, so every added user name is
            // distinct in the shared database.
            var user = new User { UserName = "user" + Guid.NewGuid().ToString("N"), Password = password, FirstName = firstName, LastName = "Rao", RoleName = "Sales" };
            var repository = _fixture.NewUnitOfWork().GetRepository<User>();
            await repository.AddAsync(user);
            // Saving before returning is what lets a service on a different unit of work find this
            // user.
            await repository.SaveAsync();
            return user;
        }

        [Fact]
        public async Task AuthenticatesByUserNameAndPassword()
        {
            var user = await AddUser();

            // A match returns the user; a wrong password or an unknown name returns null.
            Assert.Equal(user.Id, (await NewService().Authenticate(user.UserName, "secret")).Id);
            Assert.Null(await NewService().Authenticate(user.UserName, "wrong"));
            Assert.Null(await NewService().Authenticate("nobody" + Guid.NewGuid(), "secret"));
        }

        [Fact]
        public async Task DirectorySignInAcceptsOnlyAnAccountTheDirectoryHolds()
        {
            var user = await AddUser(password: "not used");
            var outsider = await AddUser();
            // The variable holds semicolon-separated name:password entries; the user's entry
            // password differs from the stored "not used", and the outsider is not listed.
            Environment.SetEnvironmentVariable(DirectorySearcher.AccountsVariable, $"other:x;{user.UserName}:dir-pass");

            Assert.Equal(user.Id, (await NewService().Authenticate(user.UserName, "dir-pass", true)).Id);
            Assert.Null(await NewService().Authenticate(user.UserName, "wrong", true));
            // With the third argument true, the outsider's stored password "secret" is rejected
            // because the directory list has no entry for that name.
            Assert.Null(await NewService().Authenticate(outsider.UserName, "secret", true));
        }

        [Fact]
        public async Task UsersArePaginatedAndSearched()
        {
            var tag = Guid.NewGuid().ToString("N");
            var found = await AddUser(firstName: "Meera" + tag);
            await AddUser(firstName: "Ravi" + tag);

            // The upper-cased "MEERA" still matches "Meera", so the search ignores case; the tag
            // keeps out "Ravi" and other tests' users.
            var page = await NewService().GetPaginated(new PaginationBy { CommonSearch = "MEERA" + tag });

            Assert.Equal(found.Id, Assert.Single(page.list).Id);
            Assert.Equal(1, page.RecordCount);
        }

        [Fact]
        public async Task ChangedPasswordIsTheOneThatSignsIn()
        {
            var user = await AddUser();

            await NewService().ChangePassword(user.Id, "new-secret");

            Assert.NotNull(await NewService().Authenticate(user.UserName, "new-secret"));
            // After the change, the old password no longer signs in.
            Assert.Null(await NewService().Authenticate(user.UserName, "secret"));
        }

        [Fact]
        public async Task ProfilePhotoIsStored()
        {
            var user = await AddUser();

            await NewService().UpdateProfilePhoto(user.Id, new UserProfilePhotoVM { ProfilePhotoName = "me.png", ProfilePhotoPath = "photos/me.png" });

            var stored = await NewService().GetById(user.Id);
            Assert.Equal(("me.png", "photos/me.png"), (stored.ProfilePhotoName, stored.ProfilePhotoPath));
        }

        [Fact]
        public async Task PageSizeIsStored()
        {
            var user = await AddUser();

            await NewService().UpdatePageSize(user.Id, 50);

            Assert.Equal(50, (await NewService().GetById(user.Id)).PageSize);
        }
    }
}
