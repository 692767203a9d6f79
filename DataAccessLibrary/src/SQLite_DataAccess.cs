using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace DataAccessLibrary
{
    /// <summary>
    /// The same Get/Add/Update calls as MySQL_DataAccess over one SQLite file (created on first
    /// use). The ip and port of the Remote forms are ignored: the file is the database.
    /// </summary>
    public class SQLite_DataAccess : DataAccess
    {
        #region property
        private string m_File;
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
            return Get(sql, null, null);
        }

        /// <summary>Runs an insert and returns the new rowid, -1 on failure.</summary>
        public int AddInfoData(string sql)
        {
            return Add(sql, null, null);
        }

        public bool UpdateInfoData(string sql)
        {
            return UpdateBatchInfoData(new List<string> { sql });
        }

        /// <summary>Runs the statements in one transaction: all or none.</summary>
        public bool UpdateBatchInfoData(List<string> sqls)
        {
            return Update(sqls, null, null);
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
        protected override DbConnection Connect(string ip, string port)
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + m_File + ";Version=3;");
            connection.Open();
            return connection;
        }

        protected override long LastInsertedId(DbCommand cmd)
        {
            return ((SQLiteConnection)cmd.Connection).LastInsertRowId;
        }
        #endregion
    }
}
