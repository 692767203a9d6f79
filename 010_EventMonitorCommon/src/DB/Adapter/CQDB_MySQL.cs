/*
 * Implements IQDB by forwarding every query, insert and update call unchanged to one
 * MySQL_DataAccess object built in the constructor. It returns the inner object's DataSet, int or
 * bool result as is. Callers can swap it for another IQDB adapter without changing their code.
 */
using System.Data;
using DataAccessLibrary;

namespace DB.Adapter
{
    public class CQDB_MySQL : IQDB
    {
        /// <summary>
        /// Shared by all IQDB calls, so every query goes through this one access object.
        /// </summary>
        MySQL_DataAccess m_DB;
        public string IP { get; set; }
        public string Port { get; set; }

        public CQDB_MySQL()
        {
            IP = "127.0.0.1";
            Port = " 3306";

            m_DB = new MySQL_DataAccess();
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
            // No port is given here, so MySQL_DataAccess decides which port this overload uses.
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
        #endregion
    }
}
