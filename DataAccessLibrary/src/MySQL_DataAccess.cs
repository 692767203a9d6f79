using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using MySql.Data.MySqlClient;

namespace DataAccessLibrary
{
    /// <summary>
    /// Runs the suite's SQL on MySQL: the local database named in the program's config file
    /// (appSettings MySQLServer, MySQLPort, MySQLUser, MySQLPassword, MySQLDatabase), or the same
    /// database on another server for the Remote forms. Failures are traced and reported as an
    /// empty table, -1 or false, never thrown.
    /// </summary>
    public class MySQL_DataAccess
    {
        #region property
        private string m_Server;
        private string m_Port;
        private string m_User;
        private string m_Password;
        private string m_Database;

        /// <summary>The last failure, or null.</summary>
        public Exception Error { get; set; }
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

        /// <summary>Runs an insert on the local database and returns the new row's id, -1 on failure.</summary>
        public int AddInfoData(string sql)
        {
            return Add(sql, m_Server, m_Port);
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
            string setting = ConfigurationManager.AppSettings[key];
            return setting ?? value;
        }

        private MySqlConnection Connect(string ip, string port)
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

        private DataSet Get(string sql, string ip, string port)
        {
            DataSet ds = new DataSet();
            try
            {
                using (MySqlConnection connection = Connect(ip, port))
                using (MySqlDataAdapter adapter = new MySqlDataAdapter(sql, connection))
                {
                    adapter.Fill(ds);
                }
            }
            catch (Exception err)
            {
                Fail(err);
            }
            if (ds.Tables.Count == 0)
            {
                ds.Tables.Add(new DataTable());
            }
            return ds;
        }

        private int Add(string sql, string ip, string port)
        {
            try
            {
                using (MySqlConnection connection = Connect(ip, port))
                using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                    return (int)cmd.LastInsertedId;
                }
            }
            catch (Exception err)
            {
                Fail(err);
                return -1;
            }
        }

        private bool Update(List<string> sqls, string ip, string port)
        {
            try
            {
                using (MySqlConnection connection = Connect(ip, port))
                using (MySqlTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string sql in sqls)
                    {
                        using (MySqlCommand cmd = new MySqlCommand(sql, connection, transaction))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                return true;
            }
            catch (Exception err)
            {
                Fail(err);
                return false;
            }
        }

        private void Fail(Exception err)
        {
            Error = err;
            Trace.WriteLine(err.Message);
        }
        #endregion
    }
}
