using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;

namespace DataAccessLibrary
{
    /// <summary>
    /// The same Get/Add/Update calls as MySQL_DataAccess over one SQLite file (created on first
    /// use). The ip and port of the Remote forms are ignored: the file is the database.
    /// </summary>
    public class SQLite_DataAccess
    {
        #region property
        private string m_File;

        /// <summary>The last failure, or null.</summary>
        public Exception Error { get; set; }
        #endregion

        #region construct
        public SQLite_DataAccess(string file)
        {
            m_File = file;
        }
        #endregion

        #region public function
        /// <summary>Runs a query; one empty table on failure.</summary>
        public DataSet GetInfoData(string sql)
        {
            DataSet ds = new DataSet();
            try
            {
                using (SQLiteConnection connection = Connect())
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, connection))
                {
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

        /// <summary>Runs an insert and returns the new rowid, -1 on failure.</summary>
        public int AddInfoData(string sql)
        {
            try
            {
                using (SQLiteConnection connection = Connect())
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                    return (int)connection.LastInsertRowId;
                }
            }
            catch (Exception err)
            {
                Fail(err);
                return -1;
            }
        }

        public bool UpdateInfoData(string sql)
        {
            return UpdateBatchInfoData(new List<string> { sql });
        }

        /// <summary>Runs the statements in one transaction: all or none.</summary>
        public bool UpdateBatchInfoData(List<string> sqls)
        {
            try
            {
                using (SQLiteConnection connection = Connect())
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string sql in sqls)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(sql, connection, transaction))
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

        public DataSet GetRemoteInfoData(string sql, string ip)
        {
            return GetInfoData(sql);
        }

        public DataSet GetRemoteInfoData(string sql, string ip, string port)
        {
            return GetInfoData(sql);
        }

        public int AddRemoteInfoData(string sql, string ip)
        {
            return AddInfoData(sql);
        }

        public int AddRemoteInfoData(string sql, string ip, string port)
        {
            return AddInfoData(sql);
        }

        public bool UpdateRemoteInfoData(string sql, string ip, string port)
        {
            return UpdateInfoData(sql);
        }
        #endregion

        #region private function
        private SQLiteConnection Connect()
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + m_File + ";Version=3;");
            connection.Open();
            return connection;
        }

        private void Fail(Exception err)
        {
            Error = err;
            Trace.WriteLine(err.Message);
        }
        #endregion
    }
}
