/*
 * Declares the query, insert and update operations that CQDB_MySQL and CQDB_SQLite both implement,
 * so callers can switch backend.
 */
using System.Data;
namespace DB.Adapter
{
    public interface IQDB
	{
        DataSet GetInfoData(string sql);
        DataSet GetRemoteInfoData(string sql, string ip);
        DataSet GetRemoteInfoData(string sql, string ip, string port);
        int AddRemoteInfoData(string sql, string ip);
        int AddRemoteInfoData(string sql, string ip,string port);
        bool UpdateRemoteInfoData(string sql, string ip, string port);
	}
}
