/*
 * Thin static wrapper over Microsoft.ApplicationBlocks.Data.SqlHelper that fixes the CommandType
 * for each overload. Overloads that take a SqlParameter array run a stored procedure, and
 * overloads that take only a string run it as SQL text. The exception is ExecuteDataTable(string,
 * string), which infers the type from the text. Every method takes the connection string as a
 * parameter, and SQLConnectionString exposes the "SQLServer" entry from the application config.
 */
using System.Data;
using System.Data.SqlClient;

namespace SOLRAZO.InvitationRender.Business
{
    public class SqlHelper
    {
        public static string SQLConnectionString
        {
            // Read from config on every access. If the SQLServer entry is missing, the indexer
            // returns null and this line throws NullReferenceException.
            get { return System.Configuration.ConfigurationManager.ConnectionStrings["SQLServer"].ConnectionString; }
        }

        public static int ExecuteNonQuery(string storeName, SqlParameter[] pars, string conn)
        {
            // A null or empty procedure name returns 0 without contacting the database, which
            // looks the same as a call that affected no rows.
            if (string.IsNullOrEmpty(storeName))
                return 0;

            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(conn, CommandType.StoredProcedure, storeName, pars);
        }

        public static int ExecuteNonQuery(string commandText, string conn)
        {
            if (string.IsNullOrEmpty(commandText))
                return 0;

            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteNonQuery(conn, CommandType.Text, commandText);
        }

        public static DataTable ExecuteDataTable(string storeName, SqlParameter[] pars, string conn)
        {
            // Only the first table of the result set is returned. A result with no tables throws
            // at Tables[0].
            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, storeName, pars).Tables[0];
        }

        public static DataSet ExecuteDataSet(string storeName, SqlParameter[] pars, string conn)
        {
            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, storeName, pars);
        }

        public static DataTable ExecuteDataTable(string commandText, string conn)
        {
            // Text containing a space runs as SQL, otherwise as a procedure name. For example,
            // "SELECT Name FROM Event" runs as text and "GetEvents" runs as a stored procedure. A
            // null commandText throws at IndexOf.
            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(conn, commandText.IndexOf(" ") != -1 ? CommandType.Text : CommandType.StoredProcedure, commandText).Tables[0];
        }

        /// <summary>
        /// The caller owns the returned SqlDataReader and must dispose it.
        /// </summary>
        public static SqlDataReader ExecuteDataReader(string commandText, string conn)
        {
            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(conn, CommandType.Text, commandText);
        }

        /// <summary>
        /// Same as above, but runs a stored procedure with parameters. The caller must dispose the
        /// reader.
        /// </summary>
        public static SqlDataReader ExecuteDataReader(string storeName, SqlParameter[] pars, string conn)
        {
            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteReader(conn, CommandType.StoredProcedure, storeName, pars);
        }

        public static object ExecuteScalar(string storeName, SqlParameter[] pars, string conn)
        {
            // Returns the first column of the first row, or null when the result has no rows.
            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteScalar(conn, CommandType.StoredProcedure, storeName, pars);
        }

        public static object ExecuteScalar(string commandText, string conn)
        {
            return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteScalar(conn, CommandType.Text, commandText);
        }
    }
}
