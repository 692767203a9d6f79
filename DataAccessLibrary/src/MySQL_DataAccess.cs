using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace DataAccessLibrary
{
    /// <summary>
    /// Runs the suite's SQL on MySQL: the local database named in the program's config file
    /// (appSettings MySQLServer, MySQLPort, MySQLUser, MySQLPassword, MySQLDatabase), or the same
    /// database on another server for the Remote forms. Failures are traced and reported as an
    /// empty table, -1 or false, never thrown.
    /// </summary>
    public class MySQL_DataAccess : DataAccess
    {
        #region property
        private string m_Server;
        private string m_Port;
        private string m_User;
        private string m_Password;
        private string m_Database;
        #endregion

        #region construct
        public MySQL_DataAccess()
        {
            m_Server = Setting("MySQLServer", "127.0.0.1");
            m_Port = Setting("MySQLPort", "3306");
            m_User = Setting("MySQLUser", "root");
            m_Password = Setting("MySQLPassword", "");
            m_Database = Setting("MySQLDatabase", "AVM600System");
        }
        #endregion

        #region public function
        /// <summary>Runs a query on the local database; one empty table on failure.</summary>
        public DataSet GetInfoData(string sql)
        {
            return Get(sql, m_Server, m_Port);
        }

        /// <summary>Runs an insert on the local database, with values as @p0, @p1 and so on, and returns the new row's id, -1 on failure.</summary>
        public int AddInfoData(string sql, params object[] values)
        {
            return Add(sql, m_Server, m_Port, values);
        }

        /// <summary>Runs one statement on the local database.</summary>
        public bool UpdateInfoData(string sql)
        {
            return Update(new List<string> { sql }, m_Server, m_Port);
        }

        /// <summary>Runs the statements in one transaction: all or none.</summary>
        public bool UpdateBatchInfoData(List<string> sqls)
        {
            return Update(sqls, m_Server, m_Port);
        }

        /// <summary>Runs a query on the server at ip and the configured port.</summary>
        public DataSet GetRemoteInfoData(string sql, string ip)
        {
            return Get(sql, ip, m_Port);
        }

        public DataSet GetRemoteInfoData(string sql, string ip, string port)
        {
            return Get(sql, ip, port);
        }

        public int AddRemoteInfoData(string sql, string ip)
        {
            return Add(sql, ip, m_Port);
        }

        public int AddRemoteInfoData(string sql, string ip, string port)
        {
            return Add(sql, ip, port);
        }

        public bool UpdateRemoteInfoData(string sql, string ip, string port)
        {
            return Update(new List<string> { sql }, ip, port);
        }
        #endregion

        #region private function
        private static string Setting(string key, string value)
        {
            return ConfigurationManager.AppSettings[key] ?? value;
        }

        protected override DbConnection Connect(string ip, string port)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
            builder.Server = ip;
            builder.Port = uint.Parse(string.IsNullOrWhiteSpace(port) ? m_Port : port.Trim());
            builder.UserID = m_User;
            builder.Password = m_Password;
            builder.Database = m_Database;
            builder.SslMode = MySqlSslMode.None;
            builder.CharacterSet = "utf8";
            MySqlConnection connection = new MySqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        protected override long LastInsertedId(DbCommand cmd)
        {
            return ((MySqlCommand)cmd).LastInsertedId;
        }
        #endregion
    }
}
