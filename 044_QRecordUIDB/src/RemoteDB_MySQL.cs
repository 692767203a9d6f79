/*
 * Reads the camera list from a remote MySQL database into RemoteDBDeviceData objects. The
 * constructor only stores the connection string. LoadAllCamera opens the connection and reads the
 * device table. It then makes three passes over the whole list, each running one parameterized
 * query per device to fill in the name and group id, then the MAC, then the group details, and
 * closes the connection in finally. The group pass looks devices up by the Groupid set in the name
 * pass, so those passes must keep their order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QRecordUIDB.Define;
using MySql.Data.MySqlClient;

namespace QRecordUIDB
{
    public class RemoteDB_MySQL
    {
        private MySqlConnection m_DB;
        public Exception Error
        {
            get;
            set;
        }
        public RemoteDB_MySQL(string connect_str)
        {
            m_DB = new MySqlConnection();
            m_DB.ConnectionString = connect_str;
        }
        /// <summary>
        /// Appends to data without clearing it, and the later passes loop from index 0, so entries
        /// already in the list are looked up too. With N devices it runs 1 + 3N queries; for
        /// example, 10 devices give 31. On failure, Error is set, false is returned, and data keeps
        /// what was read so far.
        /// </summary>
        public bool LoadAllCamera(ref List<RemoteDBDeviceData> data)
        {
            bool hr = true;
            try
            {
                m_DB.Open();
                //得到设备
                string str = "select * from avmediaserver ORDER BY DeviceId";
                MySqlCommand cmd = new MySqlCommand(str, m_DB);
                MySqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    RemoteDBDeviceData device = new RemoteDBDeviceData();
                    device.IP = reader.GetString("SourceIp");
                    device.Account = reader.GetString("SourceUserId");
                    device.Password = reader.GetString("SourceUserPw");
                    string port = reader.GetString("SourcePort");
                    int t = 88;
                    int.TryParse(port, out t);
                    device.Port = t;
                    device.Deviceid = reader.GetString("DeviceId");

                    data.Add(device);
                }
                // Connector/NET allows one open reader per connection, so each reader is closed
                // before the next command runs.
                reader.Close();

                //得到名字
                for (int i = 0; i < data.Count; i++)
                {
                    string sql = "select * from privilege_device where device_id  =?device_id";
                    cmd = new MySqlCommand(sql, m_DB);
                    MySqlParameter[] param = new MySqlParameter[1];
                    param[0] = new MySqlParameter("?device_id", MySqlDbType.String);
                    param[0].Value = data[i].Deviceid;
                    cmd.Parameters.AddRange(param);

                    reader = cmd.ExecuteReader();

                    // Only the first matching row is used; a device with no row keeps DeviceName
                    // and Groupid as they were, which is null for entries added above.
                    if (reader.Read())
                    {
                        data[i].DeviceName = reader.GetString("device_name");
                        data[i].Groupid = reader.GetString("device_group_id");
                    }
                    reader.Close();
                }

                //得到设备MAC
                for (int i = 0; i < data.Count; i++)
                {
                    string sql = "select * from privilege_device_additional where device_id  =?device_id";
                    cmd = new MySqlCommand(sql, m_DB);
                    MySqlParameter[] param = new MySqlParameter[1];
                    param[0] = new MySqlParameter("?device_id", MySqlDbType.String);
                    param[0].Value = data[i].Deviceid;
                    cmd.Parameters.AddRange(param);

                    reader = cmd.ExecuteReader();

                    if (reader.Read())
                    {
                        // A device with no additional row keeps its previous MAC.
                        data[i].MAC = reader.GetString("device_mac");
                    }
                    reader.Close();
                }
                for (int i = 0; i < data.Count; i++)
                {
                    string sql = "select * from privilege_device_group  where device_group_id =?device_group_id";
                    cmd = new MySqlCommand(sql, m_DB);
                    MySqlParameter[] param = new MySqlParameter[1];
                    param[0] = new MySqlParameter("?device_group_id", MySqlDbType.String);
                    // Groupid comes from the name pass above, so that pass must have run first.
                    param[0].Value = data[i].Groupid;
                    cmd.Parameters.AddRange(param);

                    reader = cmd.ExecuteReader();

                    if (reader.Read())
                    {
                        // Type, IsNVR and IsDVR take the group's text columns as read.
                        data[i].Type = reader.GetString("device_group_info");
                        data[i].IsNVR = reader.GetString("is_NVR");
                        data[i].IsDVR = reader.GetString("is_DVR");
                    }
                    reader.Close();
                }
            }
            catch (Exception err)
            {
                Error = err;
                hr = false;
            }
            finally
            {
                m_DB.Close();
            }
            return hr;
        }
    }
}
