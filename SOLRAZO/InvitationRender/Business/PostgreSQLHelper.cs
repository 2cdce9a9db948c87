/*
 * Runs PostgreSQL commands through Npgsql. Each call opens its own connection from the given
 * connection string, and the connection, command and adapter are disposed when the call finishes.
 * ExecuteDataTable loads a whole result into a DataTable, ExecuteScalar returns one value, and
 * ExecuteNonQuery returns an affected-row count. Only ExecuteNonQuery catches errors; the other
 * two let exceptions reach the caller.
 */
using Npgsql;
using System;
using System.Data;

namespace SOLRAZO.InvitationRender.Business
{
    public class PostgreSQLHelper
    {
        /// <summary>
        /// Reads the entry named PostgreSQL from the application config on every access; if that
        /// entry is missing, the indexer returns null and this getter throws
        /// NullReferenceException.
        /// </summary>
        public static string PostgreSQLConnectionString
        {
            get { return System.Configuration.ConfigurationManager.ConnectionStrings["PostgreSQL"].ConnectionString; }
        }

        public static DataTable ExecuteDataTable(string commandText, string conn, params NpgsqlParameter[] pars)
        {
            using (NpgsqlConnection cnn = new NpgsqlConnection(conn))
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand(commandText, cnn))
                {
                    if (pars != null && pars.Length > 0)
                        cmd.Parameters.AddRange(pars);
                    using (var adapter = new NpgsqlDataAdapter(cmd))
                    {
                        var dt = new DataTable();
                        // There is no explicit Open here: the adapter opens the closed connection
                        // for Fill and closes it again afterwards.
                        adapter.Fill(dt);
                        return dt;
                    }
                }
            }
        }

        public static int ExecuteNonQuery(string commandText, string conn, params NpgsqlParameter[] pars)
        {
            try
            {
                // Null or empty command text returns 0 without touching the database, which is the
                // same value as a failure or a statement that affects no rows.
                if (string.IsNullOrEmpty(commandText))
                    return 0;

                using (NpgsqlConnection cnn = new NpgsqlConnection(conn))
                {
                    using (NpgsqlCommand cmd = new NpgsqlCommand(commandText, cnn))
                    {
                        if (pars != null && pars.Length > 0)
                            cmd.Parameters.AddRange(pars);
                        cnn.Open();
                        return cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex) { Log.Error(ex.ToString()); Log.Info(commandText); }
            // Reached only after an exception, which has been logged together with the command
            // text; callers cannot tell this 0 from zero affected rows.
            return 0;
        }

        public static object ExecuteScalar(string commandText, string conn, params NpgsqlParameter[] pars)
        {
            using (NpgsqlConnection cnn = new NpgsqlConnection(conn))
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand(commandText, cnn))
                {
                    if (pars != null && pars.Length > 0)
                        cmd.Parameters.AddRange(pars);
                    cnn.Open();
                    // Returns the first column of the first row, null when there are no rows, and
                    // DBNull.Value when that column holds SQL NULL.
                    return cmd.ExecuteScalar();
                }
            }
        }
    }
}
