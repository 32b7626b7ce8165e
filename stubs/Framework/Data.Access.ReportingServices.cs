// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System.Collections.Generic;
using System.Linq;
using MySqlConnector;

namespace SoldeVex.PriveBex.Data.Access.ReportingServices
{
    /// <summary>A query context on the configured database, handed in by the host.</summary>
    public class SMEPayrollContext
    {
        private readonly string connectionString = DataConfigSection.Current.ConnectionString;

        /// <summary>Runs the SQL text and returns each row as a column-name/value dictionary.</summary>
        public List<T> ExecuteQueryKEYVALUE<T>(string sql)
        {
            using (var connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                return Sql.Query(connection, null, Sql.Adapt(sql), null).Cast<T>().ToList();
            }
        }
    }

    /// <summary>The transaction-table context the host hands in beside SMEPayrollContext.</summary>
    public class TR_Table
    {
    }
}
