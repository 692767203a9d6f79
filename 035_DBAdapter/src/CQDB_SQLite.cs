/*
 * Implements IQDB for SQLite by forwarding each call to a SQLite_DataAccess opened on the file
 * path given to the constructor. All calls reach the accessor's three-argument forms.
 */
using System.Data;
using DataAccessLibrary;
namespace DB.Adapter
{
    public class CQDB_SQLite:IQDB
    {
        private SQLite_DataAccess m_DB = null;

        /// <summary>
        /// The file is fixed at construction, so one adapter works with one database file.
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
            return m_DB.GetRemoteInfoData(sql, ip,port);
        }

        /// <summary>
        /// Passes an empty string as the port so the two-argument form can use the accessor's
        /// three-argument call.
        /// </summary>
        public DataSet GetRemoteInfoData(string sql, string ip)
        {
            return m_DB.GetRemoteInfoData(sql, ip,"");
        }

        /// <summary>
        /// Uses the same empty-port forwarding as the two-argument query.
        /// </summary>
        public int AddRemoteInfoData(string sql, string ip)
        {
            return m_DB.AddRemoteInfoData(sql, ip,"");
        }
        public int AddRemoteInfoData(string sql, string ip,string port)
        {
            return m_DB.AddRemoteInfoData(sql, ip, port);
        }

        public bool UpdateRemoteInfoData(string sql, string ip, string port)
        {
            return m_DB.UpdateRemoteInfoData(sql, ip,port);
        }
    }
}
