/*
 * Adapts a SQLite_DataAccess bound to one file to IQDB, passing each call straight through and
 * returning its result unchanged. The two-argument overloads route to the three-argument inner
 * methods.
 */
using System.Data;
using DataAccessLibrary;

namespace DB.Adapter
{
    public class CQDB_SQLite : IQDB
    {
        SQLite_DataAccess m_DB;

        /// <summary>
        /// The file argument goes only to SQLite_DataAccess; this adapter keeps no other state.
        /// </summary>
        public CQDB_SQLite(string file)
        {
            m_DB = new SQLite_DataAccess(file);
        }

        #region for IQDB

        public DataSet GetInfoData(string sql)
        {
            return m_DB.GetInfoData(sql);
        }

        public DataSet GetRemoteInfoData(string sql, string ip, string port)
        {
            return m_DB.GetRemoteInfoData(sql, ip, port);
        }

        public DataSet GetRemoteInfoData(string sql, string ip)
        {
            // Unlike the MySQL adapter, this supplies a fixed port argument to the three-argument
            // method.
            return m_DB.GetRemoteInfoData(sql, ip, "");
        }

        public int AddRemoteInfoData(string sql, string ip)
        {
            return m_DB.AddRemoteInfoData(sql, ip, "");
        }

        public int AddRemoteInfoData(string sql, string ip, string port)
        {
            return m_DB.AddRemoteInfoData(sql, ip, port);
        }

        public bool UpdateRemoteInfoData(string sql, string ip, string port)
        {
            return m_DB.UpdateRemoteInfoData(sql, ip, port);
        }
        #endregion
    }
}
