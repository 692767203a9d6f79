/*
 * Adapts a SQLite_DataAccess object to IRecordDatabase by passing each query, insert and update
 * call straight through and returning the library's result. The two-argument remote overloads send
 * an empty string as the port.
 */
using DataAccessLibrary;
using System.Data;

namespace QSearch_RecordData.DB.Adapter
{
    public class CQDB_SQLite : IRecordDatabase
    {
        private SQLite_DataAccess m_DB;
        /// <summary>
        /// Builds the single SQLite_DataAccess object that every method uses, from the given file
        /// argument.
        /// </summary>
        public CQDB_SQLite(string file)
        {
            m_DB = new SQLite_DataAccess(file);
        }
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
            // Uses the three-argument library call, with an empty port.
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
    }
}
