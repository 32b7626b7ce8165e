using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MySqlConnector;
using Xunit;

// The tests share one database, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriveBex.Tests
{
    /// <summary>
    /// Loads database/schema.sql and tests/data/sample.sql once into a fresh database dbo, through the
    /// mariadb client with the settings of stubs/mariadb/start, which must have started the server.
    /// </summary>
    public sealed class DatabaseFixture
    {
        // PRIVEBEX_DB_PORT, as for stubs/mariadb/start and the framework stand-in.
        public static readonly string Port = Environment.GetEnvironmentVariable("PRIVEBEX_DB_PORT") is string port && port != "" ? port : "3306";
        public static readonly string ConnectionString = "Server=127.0.0.1;Port=" + Port + ";User ID=privebex;Password=privebex;Database=dbo";

        /// <summary>The checkout's root: the folder above this file's.</summary>
        public static string Root([System.Runtime.CompilerServices.CallerFilePath] string file = "") => Path.GetDirectoryName(Path.GetDirectoryName(file));

        public DatabaseFixture()
        {
            string root = Root();
            Mariadb(null, "DROP DATABASE IF EXISTS dbo; CREATE DATABASE dbo;");
            Mariadb("dbo", File.ReadAllText(Path.Combine(root, "database", "schema.sql")));
            Mariadb("dbo", File.ReadAllText(Path.Combine(root, "tests", "data", "sample.sql")));
        }

        private static void Mariadb(string database, string script)
        {
            var info = new ProcessStartInfo("mariadb") { RedirectStandardInput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (string argument in new[] { "-h127.0.0.1", "-P" + Port, "-uprivebex", "-pprivebex", database })
                if (argument != null) info.ArgumentList.Add(argument);
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(script);
                process.StandardInput.Close();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException("mariadb: " + error);
            }
        }

        /// <summary>The rows of a query with values as parameters @p0, @p1, ...</summary>
        public static List<object[]> Query(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        /// <summary>
        /// The decoded amounts, in ascending order, of the employee's 2024 lines of the wage type in a result table (PHRPYTR0301,
        /// PHRPYTR0301CUM or PHRPYTR0301RET) of the pay month, and of the run month when one is given.
        /// </summary>
        public static decimal[] Amounts(string table, string empID, string wageType, string payMonth = "01", string runMonth = null)
        {
            return Query("SELECT FROM_BASE64(Amount) FROM " + table + " WHERE EmployeeID = @p0 AND WageType = @p1 AND PayPeriodMonth = @p2" +
                " AND PayPeriodYear = '2024' AND (@p3 IS NULL OR RunPeriodMonth = @p3)", empID, wageType, payMonth, runMonth)
                .Select(r => decimal.Parse(System.Text.Encoding.UTF8.GetString((byte[])r[0]), System.Globalization.CultureInfo.InvariantCulture)).OrderBy(a => a).ToArray();
        }

        /// <summary>Runs one statement with values as parameters @p0, @p1, ...</summary>
        public static void Execute(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Runs body with the PCMEPGENPARAM parameter set to value (removed when null), then restores it.</summary>
        public static void WithParameter(string parameter, string value, Action body)
        {
            var saved = new List<string>();
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand("SELECT Value1 FROM PCMEPGENPARAM WHERE Parameter = @p0", connection))
            {
                command.Parameters.AddWithValue("@p0", parameter);
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read()) saved.Add(reader.GetString(0));
            }
            Execute("DELETE FROM PCMEPGENPARAM WHERE Parameter = @p0", parameter);
            try
            {
                if (value != null) Execute("INSERT INTO PCMEPGENPARAM (Parameter, Value1) VALUES (@p0, @p1)", parameter, value);
                body();
            }
            finally
            {
                Execute("DELETE FROM PCMEPGENPARAM WHERE Parameter = @p0", parameter);
                foreach (string old in saved) Execute("INSERT INTO PCMEPGENPARAM (Parameter, Value1) VALUES (@p0, @p1)", parameter, old);
            }
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }
}
