// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Core.Util;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Data.Access
{
    /// <summary>
    /// Runs the framework's data-access calls against MariaDB through MySqlConnector, with
    /// connection settings taken from the SolreraDataAccess config section and PRIVEBEX_DB_PORT
    /// overriding any port. DatabaseBase reads, updates and deletes through parameterised SQL built
    /// by the internal Sql helpers, opening a connection per call unless its DbInstance already
    /// holds a transaction. SolreraDataTable.Save and InsertData.SaveTableData begin a transaction
    /// on that DbInstance, stamp audit columns from the token's user, write rows checked against
    /// information_schema columns, and commit, or roll back and report the exception text. Raw SQL
    /// text passes through Adapt, which rewrites several SQL Server idioms into MariaDB syntax.
    /// </summary>
    public enum DatabaseType
    {
        SQLServer,
        MariaDB
    }

    /// <summary>The SolreraDataAccess section of the host's App.config.</summary>
    public class DataConfigSection : ConfigurationSection
    {
        [ConfigurationProperty("DatabaseType", DefaultValue = DatabaseType.MariaDB)]
        public DatabaseType DatabaseType { get { return (DatabaseType)this["DatabaseType"]; } set { this["DatabaseType"] = value; } }

        /// <summary>Host name, optionally followed by :port.</summary>
        [ConfigurationProperty("Server", DefaultValue = "127.0.0.1")]
        public string Server { get { return (string)this["Server"]; } set { this["Server"] = value; } }

        [ConfigurationProperty("Database", DefaultValue = "dbo")]
        public string Database { get { return (string)this["Database"]; } set { this["Database"] = value; } }

        [ConfigurationProperty("User", DefaultValue = "")]
        public string User { get { return (string)this["User"]; } set { this["User"] = value; } }

        [ConfigurationProperty("Password", DefaultValue = "")]
        public string Password { get { return (string)this["Password"]; } set { this["Password"] = value; } }

        public static DataConfigSection Current
        {
            get { return (DataConfigSection)ConfigurationManager.GetSection("SolreraDataAccess"); }
        }

        internal string ConnectionString
        {
            get { return Sql.ConnectionString(Server, Database, User, Password); }
        }
    }

    /// <summary>A statement parameter; the callers only ever pass empty arrays.</summary>
    public class DbParameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    /// <summary>Runs raw SQL text on MariaDB, after adapting the SQL Server idioms the callers write.</summary>
    public class DbAccess
    {
        private readonly string connectionString;

        public DbAccess(DatabaseType databaseType, string server, string database, string user, string password)
        {
            connectionString = Sql.ConnectionString(server, database, user, password);
        }

        public List<Dictionary<string, object>> ExecuteToDictionary(DbParameter[] inParams, ref DbParameter[] outParams, string sql, ref string message)
        {
            message = string.Empty;
            using (var connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                return Sql.Query(connection, null, Sql.Adapt(sql), inParams);
            }
        }
    }

    public static class DbAccessExtensions
    {
        /// <summary>The out form of ExecuteToDictionary (C# cannot overload on ref and out alone).</summary>
        public static List<Dictionary<string, object>> ExecuteToDictionary(this DbAccess dbAccess, DbParameter[] inParams, out DbParameter[] outParams, string sql, out string message)
        {
            outParams = new DbParameter[0];
            message = string.Empty;
            return dbAccess.ExecuteToDictionary(inParams, ref outParams, sql, ref message);
        }
    }

    /// <summary>Parameterised SQL text run on the configured database.</summary>
    public static class DbContext
    {
        public static List<Dictionary<string, object>> GetQueryResult(string sql, Dictionary<string, object> parameters)
        {
            using (var connection = new MySqlConnection(DataConfigSection.Current.ConnectionString))
            {
                connection.Open();
                var dbParams = (parameters ?? new Dictionary<string, object>())
                    .Select(p => new DbParameter { Name = p.Key.StartsWith("@") ? p.Key : "@" + p.Key, Value = p.Value }).ToArray();
                return Sql.Query(connection, null, Sql.Adapt(sql), dbParams);
            }
        }
    }

    public interface IDatabase
    {
        IEnumerable<Dictionary<string, object>> GetData(string tableName, List<WhereClause> where);
        int UpdateData(string tableName, List<SolreraDataField> fields, List<WhereClause> where);
        int DeleteData(string tableName, List<WhereClause> where);
        IEnumerable<TableStructure> GetTableStructure(string tableName);
    }

    public static class DatabaseFactory
    {
        public static IDatabase Create()
        {
            return new DatabaseBase(DataConfigSection.Current.ConnectionString);
        }
    }

    /// <summary>The database the factory hands out; Database is its connection holder.</summary>
    public class DatabaseBase : IDatabase
    {
        public object Database { get; private set; }

        public DatabaseBase(string connectionString)
        {
            Database = new DbInstance(connectionString);
        }

        private DbInstance Instance { get { return (DbInstance)Database; } }

        public IEnumerable<Dictionary<string, object>> GetData(string tableName, List<WhereClause> where)
        {
            var parameters = new List<DbParameter>();
            string sql = "SELECT * FROM " + Sql.Name(tableName) + Sql.Where(where, parameters);
            return Instance.Run(c => Sql.Query(c.Connection, c.Transaction, sql, parameters.ToArray()));
        }

        public int UpdateData(string tableName, List<SolreraDataField> fields, List<WhereClause> where)
        {
            var parameters = new List<DbParameter>();
            var set = fields.Select(f => Sql.Name(f.FieldName) + " = " + Sql.Add(parameters, f.Value)).ToList();
            string sql = "UPDATE " + Sql.Name(tableName) + " SET " + string.Join(", ", set) + Sql.Where(where, parameters);
            return Instance.Run(c => Sql.Execute(c.Connection, c.Transaction, sql, parameters));
        }

        public int DeleteData(string tableName, List<WhereClause> where)
        {
            var parameters = new List<DbParameter>();
            string sql = "DELETE FROM " + Sql.Name(tableName) + Sql.Where(where, parameters);
            return Instance.Run(c => Sql.Execute(c.Connection, c.Transaction, sql, parameters));
        }

        public IEnumerable<TableStructure> GetTableStructure(string tableName)
        {
            return Instance.Run(c => Sql.Structure(c.Connection, c.Transaction, tableName));
        }
    }

    /// <summary>Holds the connection and the transaction of one DatabaseBase.</summary>
    public class DbInstance
    {
        private readonly string connectionString;

        internal MySqlConnection Connection { get; private set; }
        internal MySqlTransaction Transaction { get; private set; }

        public DbInstance(string connectionString)
        {
            this.connectionString = connectionString;
        }

        internal void BeginTransaction()
        {
            Open();
            Transaction = Connection.BeginTransaction();
        }

        internal void CommitTransaction()
        {
            Transaction.Commit();
            Close();
        }

        /// <summary>Rolls back the open transaction, if there is one.</summary>
        public void RollBackTransaction()
        {
            if (Transaction != null)
            {
                Transaction.Rollback();
            }
            Close();
        }

        internal T Run<T>(Func<DbInstance, T> action)
        {
            if (Transaction != null)
            {
                return action(this);
            }
            Open();
            try
            {
                return action(this);
            }
            finally
            {
                Close();
            }
        }

        private void Open()
        {
            Connection = new MySqlConnection(connectionString);
            Connection.Open();
        }

        private void Close()
        {
            Transaction = null;
            if (Connection != null)
            {
                Connection.Dispose();
                Connection = null;
            }
        }
    }

    public enum WhereClauseOperator
    {
        Equal,
        NotEqual,
        LessThan,
        LessThanorEqual,
        GreaterThan,
        GreaterThanorEqual,
        Like,
        Less = LessThan,
        LessEqual = LessThanorEqual,
        Greater = GreaterThan,
        GreaterEqual = GreaterThanorEqual
    }

    public class WhereClause
    {
        public string FieldName { get; set; }
        public WhereClauseOperator Operator { get; set; }
        public object TargetValue { get; set; }
    }

    /// <summary>Column types of an update field; the callers use two families of names.</summary>
    public enum DataType
    {
        VarChar,
        Integer,
        DateTime,
        BigInteger,
        Float,
        Decimal,
        Boolean,
        String = VarChar,
        Int = Integer
    }

    public class SolreraDataField
    {
        public string FieldName { get; set; }
        public DataType FieldDataType { get; set; }
        public object DataValue { get; set; }

        /// <summary>The value as the column takes it.</summary>
        internal object Value
        {
            get
            {
                string text = DataValue == null ? null : DataValue.ToString();
                long number;
                decimal fraction;
                switch (FieldDataType)
                {
                    case DataType.Integer:
                    case DataType.BigInteger:
                        return long.TryParse(text, out number) ? (object)number : DataValue;
                    case DataType.Float:
                    case DataType.Decimal:
                        return decimal.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out fraction) ? (object)fraction : DataValue;
                    case DataType.Boolean:
                        return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
                    default:
                        return DataValue;
                }
            }
        }
    }

    /// <summary>One column of a table, as information_schema describes it.</summary>
    public class TableStructure
    {
        public string FieldName { get; set; }
        public string FieldType { get; set; }
        public bool IsKey { get; set; }
        public bool IsIdentity { get; set; }
    }

    public enum ActionSave
    {
        Save,
        Update
    }

    /// <summary>Rows to delete, update and insert in one table, saved together in one transaction.</summary>
    public class SolreraDataTable
    {
        private readonly IDatabase db;
        private readonly string tableName;

        public List<TableStructure> FieldStructure { get; set; }
        public IEnumerable<Dictionary<string, object>> NewDataRows { get; set; } = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> UpdateDataRows { get; set; } = new List<Dictionary<string, object>>();
        public IEnumerable<Dictionary<string, object>> DeleteDataRows { get; set; } = new List<Dictionary<string, object>>();

        public SolreraDataTable(IDatabase db, string tableName)
        {
            this.db = db;
            this.tableName = tableName;
        }

        /// <summary>Deletes, updates, then inserts; on failure rolls back and leaves the error text in error.</summary>
        public void Save(string token, ref string error)
        {
            var instance = (DbInstance)((DatabaseBase)db).Database;
            var structure = FieldStructure ?? db.GetTableStructure(tableName).ToList();
            try
            {
                instance.BeginTransaction();
                foreach (var row in DeleteDataRows ?? Enumerable.Empty<Dictionary<string, object>>())
                {
                    Sql.DeleteRow(instance, tableName, structure, row);
                }
                foreach (var row in UpdateDataRows ?? Enumerable.Empty<Dictionary<string, object>>())
                {
                    Sql.UpdateRow(instance, tableName, structure, Sql.Stamp(structure, row, token, false));
                }
                foreach (var row in NewDataRows ?? Enumerable.Empty<Dictionary<string, object>>())
                {
                    Sql.InsertRow(instance, tableName, structure, Sql.Stamp(structure, row, token, true));
                }
                instance.CommitTransaction();
            }
            catch (Exception exc)
            {
                instance.RollBackTransaction();
                error = exc.Message;
            }
        }
    }

    /// <summary>Inserts or updates the given rows of a table.</summary>
    public class InsertData
    {
        public static InsertData Instance { get; } = new InsertData();

        public IEnumerable<Dictionary<string, object>> SaveTableData(string tableName, List<Dictionary<string, object>> rows, ActionSave action, string token, ref SolreraMessage message)
        {
            var db = (DatabaseBase)DatabaseFactory.Create();
            var instance = (DbInstance)db.Database;
            var saved = new List<Dictionary<string, object>>();
            try
            {
                var structure = db.GetTableStructure(tableName).ToList();
                instance.BeginTransaction();
                foreach (var row in rows)
                {
                    var stamped = Sql.Stamp(structure, row, token, action == ActionSave.Save);
                    if (action == ActionSave.Save)
                    {
                        Sql.InsertRow(instance, tableName, structure, stamped);
                    }
                    else
                    {
                        Sql.UpdateRow(instance, tableName, structure, stamped);
                    }
                    saved.Add(stamped);
                }
                instance.CommitTransaction();
            }
            catch (Exception exc)
            {
                instance.RollBackTransaction();
                if (message == null)
                {
                    message = new SolreraMessage();
                }
                message.id = "DB";
                message.text = exc.Message;
                message.type = MessageType.Error;
            }
            return saved;
        }
    }

    /// <summary>The SQL this stand-in builds and runs, and the SQL Server idioms it adapts.</summary>
    internal static class Sql
    {
        internal static string ConnectionString(string server, string database, string user, string password)
        {
            // PRIVEBEX_DB_PORT, which stubs/mariadb/start also reads, points every connection at that server.
            string host = server;
            uint port = 3306;
            int colon = server.LastIndexOf(':');
            if (colon > 0)
            {
                host = server.Substring(0, colon);
                port = uint.Parse(server.Substring(colon + 1));
            }
            string portSetting = Environment.GetEnvironmentVariable("PRIVEBEX_DB_PORT");
            if (!string.IsNullOrEmpty(portSetting))
            {
                port = uint.Parse(portSetting);
            }
            var builder = new MySqlConnectionStringBuilder
            {
                Server = host,
                Port = port,
                Database = database,
                UserID = user,
                Password = password,
                AllowUserVariables = true,
                TreatTinyAsBoolean = false
            };
            return builder.ConnectionString;
        }

        internal static string Name(string name)
        {
            return "`" + name.Replace("`", "``") + "`";
        }

        internal static string Add(List<DbParameter> parameters, object value)
        {
            string name = "@p" + parameters.Count;
            parameters.Add(new DbParameter { Name = name, Value = value });
            return name;
        }

        internal static string Where(List<WhereClause> where, List<DbParameter> parameters)
        {
            if (where == null || where.Count == 0)
            {
                return string.Empty;
            }
            var terms = where.Select(w =>
            {
                string op;
                object value = w.TargetValue;
                switch (w.Operator)
                {
                    case WhereClauseOperator.NotEqual: op = "<>"; break;
                    case WhereClauseOperator.LessThan: op = "<"; break;
                    case WhereClauseOperator.LessThanorEqual: op = "<="; break;
                    case WhereClauseOperator.GreaterThan: op = ">"; break;
                    case WhereClauseOperator.GreaterThanorEqual: op = ">="; break;
                    case WhereClauseOperator.Like: op = "LIKE"; value = "%" + value + "%"; break;
                    default: op = "="; break;
                }
                return Name(w.FieldName) + " " + op + " " + Add(parameters, value);
            });
            return " WHERE " + string.Join(" AND ", terms);
        }

        internal static List<Dictionary<string, object>> Query(MySqlConnection connection, MySqlTransaction transaction, string sql, DbParameter[] parameters)
        {
            var rows = new List<Dictionary<string, object>>();
            using (var command = Command(connection, transaction, sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[reader.GetName(i)] = reader.GetValue(i);
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        internal static int Execute(MySqlConnection connection, MySqlTransaction transaction, string sql, IEnumerable<DbParameter> parameters)
        {
            using (var command = Command(connection, transaction, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        private static MySqlCommand Command(MySqlConnection connection, MySqlTransaction transaction, string sql, IEnumerable<DbParameter> parameters)
        {
            var command = new MySqlCommand(sql, connection, transaction);
            foreach (var p in parameters ?? Enumerable.Empty<DbParameter>())
            {
                if (p != null && p.Name != null)
                {
                    command.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                }
            }
            return command;
        }

        internal static List<TableStructure> Structure(MySqlConnection connection, MySqlTransaction transaction, string tableName)
        {
            const string sql = "SELECT COLUMN_NAME, DATA_TYPE, COLUMN_KEY, EXTRA FROM information_schema.COLUMNS " +
                               "WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @table ORDER BY ORDINAL_POSITION";
            var columns = Query(connection, transaction, sql, new[] { new DbParameter { Name = "@table", Value = tableName } });
            if (columns.Count == 0)
            {
                throw new InvalidOperationException("Table " + tableName + " does not exist.");
            }
            return columns.Select(c => new TableStructure
            {
                FieldName = c["COLUMN_NAME"].ToString(),
                FieldType = c["DATA_TYPE"].ToString(),
                IsKey = c["COLUMN_KEY"].ToString() == "PRI",
                IsIdentity = c["EXTRA"].ToString().Contains("auto_increment")
            }).ToList();
        }

        /// <summary>Fills the audit columns the caller left empty: who (from the token) and when.</summary>
        internal static Dictionary<string, object> Stamp(List<TableStructure> structure, Dictionary<string, object> row, string token, bool insert)
        {
            var stamped = new Dictionary<string, object>(row, StringComparer.OrdinalIgnoreCase);
            UserData user = UserData.GetByToken(token);
            string now = DateConverter.Instance.DatetimeToDateStrDB14(DateTime.Now);
            var audit = insert
                ? new[] { Tuple.Create("CreateBy", (object)(user == null ? null : user.UserName)), Tuple.Create("CreateDate", (object)now), Tuple.Create("ChangeBy", (object)(user == null ? null : user.UserName)), Tuple.Create("ChangeDate", (object)now) }
                : new[] { Tuple.Create("ChangeBy", (object)(user == null ? null : user.UserName)), Tuple.Create("ChangeDate", (object)now) };
            foreach (var a in audit)
            {
                object value;
                if (a.Item2 != null && structure.Any(s => string.Equals(s.FieldName, a.Item1, StringComparison.OrdinalIgnoreCase))
                    && (!stamped.TryGetValue(a.Item1, out value) || value == null || value is DBNull || value.ToString() == string.Empty))
                {
                    stamped[a.Item1] = a.Item2;
                }
            }
            return stamped;
        }

        private static List<string> Columns(List<TableStructure> structure, Dictionary<string, object> row)
        {
            var columns = row.Keys.Where(k => structure.Any(s => string.Equals(s.FieldName, k, StringComparison.OrdinalIgnoreCase))).ToList();
            var unknown = row.Keys.Except(columns).ToList();
            if (unknown.Count > 0)
            {
                throw new InvalidOperationException("Unknown column(s): " + string.Join(", ", unknown));
            }
            return columns;
        }

        internal static void InsertRow(DbInstance instance, string tableName, List<TableStructure> structure, Dictionary<string, object> row)
        {
            var parameters = new List<DbParameter>();
            var columns = Columns(structure, row);
            var values = columns.Select(c => Add(parameters, row[c])).ToList();
            string sql = "INSERT INTO " + Name(tableName) + " (" + string.Join(", ", columns.Select(Name)) + ") VALUES (" + string.Join(", ", values) + ")";
            using (var command = Command(instance.Connection, instance.Transaction, sql, parameters))
            {
                command.ExecuteNonQuery();
                var identity = structure.FirstOrDefault(s => s.IsIdentity);
                if (identity != null && !row.ContainsKey(identity.FieldName))
                {
                    row[identity.FieldName] = command.LastInsertedId;
                }
            }
        }

        /// <summary>The columns that pick out the row: the primary key, or else every column given.</summary>
        private static List<string> KeyColumns(List<TableStructure> structure, Dictionary<string, object> row)
        {
            var keys = structure.Where(s => s.IsKey).Select(s => row.Keys.FirstOrDefault(k => string.Equals(k, s.FieldName, StringComparison.OrdinalIgnoreCase))).ToList();
            return keys.Count > 0 && keys.All(k => k != null) ? keys : Columns(structure, row);
        }

        private static string KeyWhere(List<string> keys, Dictionary<string, object> row, List<DbParameter> parameters)
        {
            return " WHERE " + string.Join(" AND ", keys.Select(k => row[k] == null || row[k] is DBNull ? Name(k) + " IS NULL" : Name(k) + " = " + Add(parameters, row[k])));
        }

        internal static void UpdateRow(DbInstance instance, string tableName, List<TableStructure> structure, Dictionary<string, object> row)
        {
            var parameters = new List<DbParameter>();
            var keys = KeyColumns(structure, row);
            var set = Columns(structure, row).Where(c => !keys.Contains(c)).Select(c => Name(c) + " = " + Add(parameters, row[c])).ToList();
            if (set.Count == 0)
            {
                return;
            }
            string sql = "UPDATE " + Name(tableName) + " SET " + string.Join(", ", set) + KeyWhere(keys, row, parameters);
            Execute(instance.Connection, instance.Transaction, sql, parameters);
        }

        internal static void DeleteRow(DbInstance instance, string tableName, List<TableStructure> structure, Dictionary<string, object> row)
        {
            var parameters = new List<DbParameter>();
            string sql = "DELETE FROM " + Name(tableName) + KeyWhere(KeyColumns(structure, row), row, parameters);
            Execute(instance.Connection, instance.Transaction, sql, parameters);
        }

        /// <summary>
        /// Adapts the SQL Server idioms of the callers' SQL text to MariaDB: drops WITH (NOLOCK) hints,
        /// turns TOP(n)/TOP n into LIMIT n, CONVERT(type, expr) into CAST(expr AS type),
        /// EXECUTE proc 'a', 'b' into CALL proc('a', 'b') and dbo.[Name](...) into the view of that name.
        /// </summary>
        internal static string Adapt(string sql)
        {
            sql = Regex.Replace(sql, @"\bWITH\s*\(\s*NOLOCK\s*\)", " ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bdbo\.\[(\w+)\]\s*\([^)]*\)", "dbo.$1", RegexOptions.IgnoreCase);
            var exec = Regex.Match(sql, @"^\s*EXEC(?:UTE)?\s+([\w.\[\]]+)\s*(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (exec.Success)
            {
                sql = "CALL " + exec.Groups[1].Value.Replace("[", "").Replace("]", "") + "(" + exec.Groups[2].Value + ")";
            }
            var top = Regex.Match(sql, @"\bTOP\s*(?:\(\s*(\d+)\s*\)|(\d+))", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                string count = top.Groups[1].Success ? top.Groups[1].Value : top.Groups[2].Value;
                sql = sql.Remove(top.Index, top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + count;
            }
            return Convert(sql);
        }

        private static string Convert(string sql)
        {
            var builder = new StringBuilder();
            int i = 0;
            var convert = new Regex(@"\bCONVERT\s*\(", RegexOptions.IgnoreCase);
            while (true)
            {
                var m = convert.Match(sql, i);
                if (!m.Success)
                {
                    builder.Append(sql, i, sql.Length - i);
                    return builder.ToString();
                }
                builder.Append(sql, i, m.Index - i);
                int start = m.Index + m.Length;
                int comma = -1, depth = 0, end = start;
                for (; end < sql.Length; end++)
                {
                    char c = sql[end];
                    if (c == '(') depth++;
                    else if (c == ')') { if (depth == 0) break; depth--; }
                    else if (c == ',' && depth == 0 && comma < 0) comma = end;
                }
                string type = sql.Substring(start, comma - start).Trim();
                string expr = Convert(sql.Substring(comma + 1, end - comma - 1).Trim());
                builder.Append("CAST(" + expr + " AS " + type + ")");
                i = end + 1;
            }
        }
    }
}
