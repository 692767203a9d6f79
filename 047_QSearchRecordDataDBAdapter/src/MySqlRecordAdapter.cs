/*
 * Adapts a MySQL_DataAccess object to IRecordDatabase by passing each call through with its
 * arguments unchanged and returning the library's result. The two-argument remote overloads here
 * call the library's own two-argument methods, where the SQLite adapter passes an empty port
 * instead.
 */
using DataAccessLibrary;
using System.Data;

namespace QSearch_RecordData.DB.Adapter
{
    public class MySqlRecordAdapter : IRecordDatabase
    {
        private MySQL_DataAccess m_DB;
        public string IP { get; set; }
        public string Port { get; set; }
        public MySqlRecordAdapter()
        {
            IP = "127.0.0.1";
            Port = " 3306";
            // Created with no arguments, where the SQLite adapter passes a file to its library
            // object.
            m_DB = new MySQL_DataAccess();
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
