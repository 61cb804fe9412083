using DriveQuote.Entities.Models;
using Microsoft.EntityFrameworkCore;

namespace Repository.Common
{
    /// <summary>
    /// The one context of the back end: every class with an Id in a *.Models namespace is a table.
    /// </summary>
    public class DriveQuoteDbContext : DbContext
    {
        public const string DefaultConnection = "Host=127.0.0.1;Port=5432;Database=drivequote;Username=postgres;Password=postgres";

        /// <summary>
        /// A static constructor runs before the type is first used, so the switch is set before any
        /// context of this type opens a connection.
        /// </summary>
        static DriveQuoteDbContext()
        {
            // The services write DateTime.Now into timestamp columns.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        public DriveQuoteDbContext(DbContextOptions<DriveQuoteDbContext> options) : base(options)
        {
        }

        /// <summary>DRIVEQUOTE_DB, else the local PostgreSQL.</summary>
        public static string ConnectionString => Environment.GetEnvironmentVariable("DRIVEQUOTE_DB") ?? DefaultConnection;

        /// <summary>
        /// Nested, generic and abstract classes are skipped. A namespace ending in .Models or
        /// containing .Models. counts, and the class needs a property named Id.
        /// </summary>
        public static IEnumerable<Type> EntityTypes => typeof(DriveQuoteDbContext).Assembly.GetTypes()
            .Where(t => t.IsClass && !t.IsAbstract && !t.IsNested && !t.IsGenericType && t.Namespace != null
                && (t.Namespace.EndsWith(".Models") || t.Namespace.Contains(".Models."))
                && t.GetProperty("Id") != null);

        /// <summary>Creates the tables from the model, then the procedures the services call.</summary>
        public void CreateSchema()
        {
            // EnsureCreated does nothing when the database already exists, so model changes never
            // reach an existing database. The procedure script below still runs on every call.
            Database.EnsureCreated();
            // Without this embedded resource, only the tables are created.
            using var stream = typeof(DriveQuoteDbContext).Assembly.GetManifestResourceStream("DriveQuote.Procedures.sql");
            if (stream != null)
            {
                Database.ExecuteSqlRaw(new StreamReader(stream).ReadToEnd());
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            foreach (var type in EntityTypes)
            {
                // The table name drops the namespace, so class names must be unique across every
                // scanned Models namespace.
                modelBuilder.Entity(type).ToTable(type.Name);
            }

            // A quotation keeps a log of its approved discounts for each type approved (the log takes its key).
            modelBuilder.Entity<QuotationHeader>().HasMany(x => x.ApprovedDiscountLogs).WithOne().HasForeignKey(x => x.QuotationHeaderId);
        }
    }
}
