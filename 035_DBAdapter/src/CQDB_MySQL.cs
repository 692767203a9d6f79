/*
 * Implements IQDB for MySQL by handing every call to a MySQL_DataAccess created in the
 * constructor. Each method passes its arguments unchanged to the overload with the same arity and
 * returns that result.
 */
using System.Data;
using DataAccessLibrary;

namespace DB.Adapter{
	public class CQDB_MySQL:IQDB
	{
        /// <summary>
        /// Created once per adapter and shared by all calls, so the adapter keeps no other
        /// connection state.
        /// </summary>
        private MySQL_DataAccess m_DB = null;
        public string IP { get; set; }
        public string Port { get; set; }

        public CQDB_MySQL()
        {
            IP = "127.0.0.1";
            Port = " 3306";
            m_DB = new MySQL_DataAccess();
        }
        public DataSet GetInfoData(string sql)
        {
            return m_DB.GetInfoData(sql);
        }

        public DataSet GetRemoteInfoData(string sql, string ip,string port)
        {
            return m_DB.GetRemoteInfoData(sql, ip, port);
        }

        /// <summary>
        /// Passes no port, leaving the default to the two-argument accessor overload.
        /// </summary>
        public DataSet GetRemoteInfoData(string sql, string ip)
        {
            return m_DB.GetRemoteInfoData(sql, ip);
        }
        public int AddRemoteInfoData(string sql, string ip)
        {
            return m_DB.AddRemoteInfoData(sql, ip);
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
