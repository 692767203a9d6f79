/*
 * Declares a data-access contract with a query against a default source, plus query, insert and
 * update calls aimed at a remote host given by ip and an optional port.
 */
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DB.Adapter
{
    public interface IQDB
 	{
		DataSet GetInfoData(string sql);
        DataSet GetRemoteInfoData(string sql, string ip);
        DataSet GetRemoteInfoData(string sql, string ip, string port);

        int AddRemoteInfoData(string sql, string ip);
        int AddRemoteInfoData(string sql, string ip, string port);
        bool UpdateRemoteInfoData(string sql, string ip, string port);
	}
}
