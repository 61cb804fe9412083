// Stands in for System.DirectoryServices (Active Directory sign-in), which runs on Windows only:
// Domain.GetComputerDomain, DirectoryEntry, DirectorySearcher, SearchScope and FindOne as
// UserService calls them. No directory is asked. A bind succeeds only for an account listed in
// the environment variable DRIVEQUOTE_DIRECTORY_ACCOUNTS ("user:password;user2:password2";
// user names compared without regard to case); for every other account FindOne throws
// DirectoryServicesCOMException, as the directory does when it refuses a bind.

namespace System.DirectoryServices.ActiveDirectory
{
    /// <summary>
    /// GetComputerDomain never fails here, unlike the real call, which throws when the computer is
    /// not joined to a domain.
    /// </summary>
    public class Domain
    {
        private Domain(string name) => Name = name;

        public string Name { get; }

        /// <summary>The domain of this computer (its user domain name here).</summary>
        public static Domain GetComputerDomain() => new(Environment.UserDomainName);
    }
}

namespace System.DirectoryServices
{
    public enum SearchScope
    {
        Base,
        OneLevel,
        Subtree
    }

    public class DirectoryEntry
    {
        public DirectoryEntry(string path, string username, string password)
        {
            Path = path;
            Username = username;
            Password = password;
        }

        public string Path { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>The error of a directory operation, such as a refused bind.</summary>
    public class DirectoryServicesCOMException : System.Runtime.InteropServices.COMException
    {
        public DirectoryServicesCOMException(string message) : base(message)
        {
        }
    }

    public class SearchResult
    {
        internal SearchResult(string path) => Path = path;

        public string Path { get; }
    }

    public class DirectorySearcher
    {
        /// <summary>The setting that lists the accounts the stand-in directory holds.</summary>
        public const string AccountsVariable = "DRIVEQUOTE_DIRECTORY_ACCOUNTS";

        public DirectorySearcher(DirectoryEntry searchRoot) => SearchRoot = searchRoot;

        public DirectoryEntry SearchRoot { get; set; }
        public SearchScope SearchScope { get; set; } = SearchScope.Subtree;

        /// <summary>Binds with the entry's account: a result when the account is listed with that password, else the bind is refused.</summary>
        public SearchResult? FindOne()
        {
            // This never returns null, unlike the real FindOne, which does when no entry matches.
            var accounts = Environment.GetEnvironmentVariable(AccountsVariable) ?? "";
            foreach (var account in accounts.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var parts = account.Split(':', 2);
                if (parts.Length == 2 && !string.IsNullOrEmpty(SearchRoot.Username)
                    && string.Equals(parts[0], SearchRoot.Username, StringComparison.OrdinalIgnoreCase)
                    && parts[1] == SearchRoot.Password)
                {
                    return new SearchResult(SearchRoot.Path);
                }
            }
            throw new DirectoryServicesCOMException("The user name or password is incorrect.");
        }
    }
}
