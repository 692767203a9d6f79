using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;

namespace DataAccessLibrary
{
    /// <summary>
    /// The Get/Add/Update work that MySQL_DataAccess and SQLite_DataAccess share over their own
    /// connections. Failures are traced and reported as an empty table, -1 or false, never thrown.
    /// </summary>
    public abstract class DataAccess
    {
        #region property
        /// <summary>The last failure, or null.</summary>
        public Exception Error { get; set; }
        #endregion

        #region protected function
        /// <summary>An open connection to the database at ip and port (where the database has them).</summary>
        protected abstract DbConnection Connect(string ip, string port);

        /// <summary>The id of the row that the command just inserted.</summary>
        protected abstract long LastInsertedId(DbCommand cmd);

        /// <summary>Runs a query; one empty table on failure.</summary>
        protected DataSet Get(string sql, string ip, string port)
        {
            DataSet ds = new DataSet();
            try
            {
                using (DbConnection connection = Connect(ip, port))
                using (DbCommand cmd = Command(connection, sql, null))
                using (DbDataAdapter adapter = DbProviderFactories.GetFactory(connection).CreateDataAdapter())
                {
                    adapter.SelectCommand = cmd;
                    adapter.Fill(ds);
                }
            }
            catch (Exception err)
            {
                Fail(err);
            }
            if (ds.Tables.Count == 0)
            {
                ds.Tables.Add(new DataTable());
            }
            return ds;
        }

        /// <summary>Runs an insert, with values as @p0, @p1 and so on, and returns the new row's id, -1 on failure.</summary>
        protected int Add(string sql, string ip, string port, params object[] values)
        {
            try
            {
                using (DbConnection connection = Connect(ip, port))
                using (DbCommand cmd = Command(connection, sql, null, values))
                {
                    cmd.ExecuteNonQuery();
                    return (int)LastInsertedId(cmd);
                }
            }
            catch (Exception err)
            {
                Fail(err);
                return -1;
            }
        }

        /// <summary>Runs the statements in one transaction: all or none.</summary>
        protected bool Update(List<string> sqls, string ip, string port)
        {
            try
            {
                using (DbConnection connection = Connect(ip, port))
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string sql in sqls)
                    {
                        using (DbCommand cmd = Command(connection, sql, transaction))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                return true;
            }
            catch (Exception err)
            {
                Fail(err);
                return false;
            }
        }
        #endregion

        #region private function
        private static DbCommand Command(DbConnection connection, string sql, DbTransaction transaction, params object[] values)
        {
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = transaction;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = cmd.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i];
                cmd.Parameters.Add(parameter);
            }
            return cmd;
        }

        private void Fail(Exception err)
        {
            Error = err;
            Trace.WriteLine(err.Message);
        }
        #endregion
    }
}
