// Stands in for System.Data.SqlClient (no SQL Server runs here; PostgreSQL stands in for it):
// SqlConnection, SqlCommand, SqlDataAdapter and Parameters.AddWithValue as CommonService.GetDataSet
// calls them, handing on to Npgsql. The connection string is an Npgsql one. A StoredProcedure
// command calls the PostgreSQL function of that name with its parameters by name,
// SELECT * FROM "Name"("Param" => value, ...), a leading @ dropped from each parameter name; a
// parameter whose value is null is left out, as SqlClient leaves it out, so the function's default
// applies. Each value goes as untyped text (dates as yyyy-MM-dd HH:mm:ss), so PostgreSQL converts it
// to the function parameter's type as SQL Server converts a value to the procedure parameter's.
using System.Globalization;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        public SqlConnection(string connectionString) => Connection = new NpgsqlConnection(connectionString);

        internal NpgsqlConnection Connection { get; }

        public void Open() => Connection.Open();

        public void Close() => Connection.Close();
    }

    public class SqlCommand
    {
        public SqlConnection? Connection { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public string CommandText { get; set; } = "";
        public SqlParameterCollection Parameters { get; } = new();

        internal NpgsqlCommand ToNpgsql()
        {
            var command = new NpgsqlCommand { Connection = Connection?.Connection };
            var names = new List<string>();
            foreach (var parameter in Parameters.Items.Where(p => p.Value != null))
            {
                var name = parameter.ParameterName.StartsWith('@') ? parameter.ParameterName[1..] : parameter.ParameterName;
                names.Add(name);
                command.Parameters.Add(new NpgsqlParameter(name, NpgsqlDbType.Unknown) { Value = Text(parameter.Value) });
            }
            command.CommandText = CommandType == CommandType.StoredProcedure
                ? "SELECT * FROM " + Quote(CommandText) + "(" + string.Join(", ", names.Select(n => Quote(n) + " => @" + n)) + ")"
                : CommandText;
            return command;
        }

        private static object Text(object value) => value switch
        {
            DBNull => value,
            DateTime date => date.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture),
            bool flag => flag ? "true" : "false",
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString() ?? "",
        };

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    }

    public class SqlParameterCollection
    {
        internal List<SqlParameter> Items { get; } = new();

        public SqlParameter AddWithValue(string parameterName, object? value)
        {
            var parameter = new SqlParameter { ParameterName = parameterName, Value = value };
            Items.Add(parameter);
            return parameter;
        }
    }

    public class SqlParameter
    {
        public string ParameterName { get; set; } = "";
        public object? Value { get; set; }
    }

    public class SqlDataAdapter
    {
        private readonly SqlCommand _selectCommand;

        public SqlDataAdapter(SqlCommand selectCommand) => _selectCommand = selectCommand;

        public int Fill(DataSet dataSet)
        {
            using var command = _selectCommand.ToNpgsql();
            using var adapter = new NpgsqlDataAdapter(command);
            return adapter.Fill(dataSet);
        }
    }
}
