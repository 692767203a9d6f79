/*
 * Declares the query, insert and update calls shared by the SQLite and MySQL adapters. Each call
 * takes raw SQL text, and the remote calls take an ip, with or without a port.
 */
using System.Data;

namespace QSearch_RecordData.DB.Adapter
{
    public interface IRecordDatabase
    {
        DataSet GetInfoData(string sql);
        DataSet GetRemoteInfoData(string sql, string ip);
        DataSet GetRemoteInfoData(string sql, string ip, string port);
        int AddRemoteInfoData(string sql, string ip);
        int AddRemoteInfoData(string sql, string ip, string port);
        bool UpdateRemoteInfoData(string sql, string ip, string port);
    }
}
