using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;
using PlayBack.DB;

namespace QuickPlay.DB
{
    /// <summary>
    /// The quick-play control's reads of the suite's MySQL database (AVM600System): the camera
    /// streams (avmediaserver with their device names from privilege_device) and the snapshot and
    /// backup folders (quickplay_setting rows SnapshotPath and BackupPath). The connection string's
    /// password is only a placeholder: the program's MySQL settings (MySQLServer, MySQLPort,
    /// MySQLUser, MySQLPassword, MySQLDatabase), where set, take the place of its values. A failed
    /// read is traced and leaves the outputs empty.
    /// </summary>
    public class DataBase
    {
        #region Variable Definitions

        private string m_Connection;

        /// <summary>Every camera stream: IP, port, channel ("/chN"), device id and name.</summary>
        public List<CameraData> m_List;

        #endregion

        /// <summary>Reads the camera streams at once.</summary>
        public DataBase(string connection)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(connection);
            builder.Server = ConfigurationManager.AppSettings["MySQLServer"] ?? builder.Server;
            builder.Port = uint.Parse(ConfigurationManager.AppSettings["MySQLPort"] ?? builder.Port.ToString());
            builder.UserID = ConfigurationManager.AppSettings["MySQLUser"] ?? builder.UserID;
            builder.Password = ConfigurationManager.AppSettings["MySQLPassword"] ?? builder.Password;
            builder.Database = ConfigurationManager.AppSettings["MySQLDatabase"] ?? builder.Database;
            builder.SslMode = MySqlSslMode.None;
            m_Connection = builder.ConnectionString;

            m_List = new List<CameraData>();
            DataTable dt = Query("SELECT a.DeviceId, d.device_name, a.SourceIp, a.SourcePort, a.SourceCh FROM avmediaserver a"
                + " LEFT JOIN privilege_device d ON d.device_id = a.DeviceId ORDER BY a.SysId");
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    CameraData camera = new CameraData();
                    camera.Device_id = Convert.ToInt32(row["DeviceId"]);
                    camera.DeviceName = row["device_name"].ToString();
                    camera.IP = row["SourceIp"].ToString();
                    camera.Port = Convert.ToInt32(row["SourcePort"]);
                    camera.Channel = row["SourceCh"].ToString();
                    m_List.Add(camera);
                }
            }
        }

        /// <summary>The folder for snapshots; false and empty when it is not set.</summary>
        public bool GetSnapshotPath(out string path)
        {
            return Setting("SnapshotPath", out path);
        }

        /// <summary>The folder for backups; false and empty when it is not set.</summary>
        public bool GetBackupPath(out string path)
        {
            return Setting("BackupPath", out path);
        }

        private bool Setting(string name, out string value)
        {
            DataTable dt = Query("SELECT setting_value FROM quickplay_setting WHERE setting_name = @name", new MySqlParameter("@name", name));
            bool found = dt != null && dt.Rows.Count > 0;
            value = found ? dt.Rows[0]["setting_value"].ToString() : "";
            return found;
        }

        /// <summary>Runs one query; null on failure.</summary>
        private DataTable Query(string sql, params MySqlParameter[] parameters)
        {
            try
            {
                using (MySqlConnection connection = new MySqlConnection(m_Connection))
                using (MySqlCommand command = new MySqlCommand(sql, connection))
                using (MySqlDataAdapter adapter = new MySqlDataAdapter(command))
                {
                    command.Parameters.AddRange(parameters);
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    return dt;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("QuickPlay DataBase " + ex.Message);
                return null;
            }
        }
    }
}
