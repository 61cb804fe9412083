// Stands in for SQL Server's T-SQL EXECUTE of a stored procedure (no SQL Server runs here;
// PostgreSQL stands in for it): an EF Core command interceptor that rewrites a command
// `Execute Name arg, ...` (as FromSqlRaw("Execute GetCOPSLoad {0}", id) sends it) into
// SELECT * FROM "Name"(arg, ...), the call of the PostgreSQL function of that name. Add it to the
// DbContext options: .AddInterceptors(new ExecuteProcedureInterceptor()).
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Stubs
{
    public class ExecuteProcedureInterceptor : DbCommandInterceptor
    {
        private static readonly Regex Execute = new(@"^\s*EXEC(?:UTE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?\s*(.*?)\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result)
        {
            Rewrite(command);
            return result;
        }

        public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
        {
            Rewrite(command);
            return ValueTask.FromResult(result);
        }

        private static void Rewrite(DbCommand command)
        {
            var match = Execute.Match(command.CommandText);
            if (match.Success)
            {
                command.CommandText = "SELECT * FROM \"" + match.Groups[1].Value + "\"(" + match.Groups[2].Value + ")";
            }
        }
    }
}
