// Stand-in for SQL Server, which cannot be had here: a DbProviderFactory that runs the project's
// T-SQL on SQLite through Mono.Data.Sqlite. Run as a program it loads a schema file into a new database.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace TuanStu.Stubs
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        static SqlServerFactory()
        {
            SqliteFunction.RegisterFunction(typeof(DateDiffSecond));
        }

        public override DbConnection CreateConnection() { return new SqliteConnection(); }
        public override DbCommand CreateCommand() { return new SqlServerCommand(); }
        public override DbParameter CreateParameter() { return new SqliteParameter(); }

        // mono TuanStu.Stubs.dll schema.sql database.db
        public static void Main(string[] args)
        {
            SqliteConnection connection = new SqliteConnection("Data Source=" + args[1]);
            connection.Open();
            new SqlServerCommand { Connection = connection, CommandText = File.ReadAllText(args[0]) }.ExecuteNonQuery();
        }
    }

    // T-SQL's DATEDIFF(second, a, b), which the command text is rewritten to call.
    [SqliteFunction(Name = "DATEDIFF_SECOND", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class DateDiffSecond : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return (long)(Convert.ToDateTime(args[1]) - Convert.ToDateTime(args[0])).TotalSeconds;
        }
    }

    // SqliteCommand is sealed: this wrapper turns the T-SQL that SQLite lacks into SQLite's own.
    public class SqlServerCommand : DbCommand
    {
        private readonly SqliteCommand command = new SqliteCommand();

        public override string CommandText
        {
            get { return command.CommandText; }
            set
            {
                value = Regex.Replace(value, @"DATEDIFF\(\s*second\s*,", "DATEDIFF_SECOND(", RegexOptions.IgnoreCase);
                value = Regex.Replace(value, @"\bint\s+IDENTITY\(1,\s*1\)", "INTEGER", RegexOptions.IgnoreCase);
                command.CommandText = Regex.Replace(value, @"\bN'", "'");
            }
        }
        /// <summary>
        /// CommandTimeout, CommandType and DbTransaction are only stored here and never passed to
        /// the inner SQLite command. SqlCommand, by contrast, applies all three when it executes.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection
        {
            get { return command.Connection; }
            set { command.Connection = (SqliteConnection)value; }
        }
        protected override DbParameterCollection DbParameterCollection { get { return command.Parameters; } }
        protected override DbTransaction DbTransaction { get; set; }
        public override void Cancel() { command.Cancel(); }
        public override void Prepare() { command.Prepare(); }
        protected override DbParameter CreateDbParameter() { return command.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return command.ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return command.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return command.ExecuteScalar(); }
    }
}
