/*
 * Loads the device list from the MySQL database and lets a caller attach, clear or read a
 * per-device alert sound stored as an MP3 in an upload folder. LoadDeviceList runs one large
 * joined query and turns each row into a CMSDataModel.Device, which the constructor calls once at
 * creation. The SetSound and ResetSound overloads update the customsound column, for one device or
 * for a batch. A device flagged as parent affects every device that shares its IP. Each of them
 * then calls CleanSoundFiles, which deletes MP3 files in the upload folder that no device row
 * still names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DataAccessLibrary;

namespace DeviceAlertSound
{
    class DataControl
    {     
        /// <summary>
        /// One row per enabled avmediaserver entry, with location, group, schedule and permission
        /// data from LEFT JOINs, so any of those columns can be null. The PARENT subquery picks
        /// '/ch0' rows of DVR or NVR groups on the same SourceIp. It matches when the ports are
        /// equal or when the direct port lies in the parent port plus 0 to 16; for example parent
        /// port 8000 matches direct ports 8000 through 8016. The {0} placeholder is the user id for
        /// the permission subquery, and the trailing space lets an ORDER BY clause be appended.
        /// </summary>
        private const string DEVICE_SQL = "SELECT PD.device_id, building_name, floor_name, area_name, " +
                                                "BUILDING.building_id, FLOOR.floor_id, PDAM.area_id, PD.device_name, PD.device_info, PD.device_group_id, " +
                                                "PD.device_args, PD.is_multicast, PD.device_channels, PD.dvrch_group_id, PD.status, " +
                                                "PD.is_osdmenu, PD.customsound, PDA.enforce_status, PDA.alarm_out, PDG.device_group_info AS group_model, " +

                                                "AVM.SourceIp, AVM.SourcePort, AVM.SourceCh, AVM.SourceUserId, AVM.SourceUserPw, AVM.StreamingState, " +
                                                "AVM.mapping_ch_id, AVM.health_check, PDG.is_NVR, PDG.is_DVR, PDG.is_PTZ, PDG.is_Zoom, " +
                                                "SCHEDULE.schedule_id, SCHEDULE.schedule_name, PDCD.SourcePort AS direct_port, PDG_DIRECT.device_group_info AS group_model_direct, " +
                                                "PDG_DIRECT.is_PTZ AS is_PTZ_direct, PARENT.deviceId AS parent_id, PUDP.live, PUDP.playback, PUDP.backup, PUDP.record, REC.device_id AS rec_device_id " +

                                                "FROM avmediaserver AS AVM " +
                                                "LEFT JOIN privilege_device_area_mapping AS PDAM ON AVM.DeviceId = PDAM.device_id " +
                                                "LEFT JOIN privilege_area AS AREA ON PDAM.area_id = AREA.area_id " +
                                                "LEFT JOIN privilege_floor AS FLOOR ON AREA.floor_id = FLOOR.floor_id " +
                                                "LEFT JOIN privilege_building AS BUILDING ON FLOOR.building_id = BUILDING.building_id " +
                                                "LEFT JOIN privilege_device AS PD ON AVM.DeviceId = PD.device_id " +
                                                "LEFT JOIN privilege_device_additional AS PDA ON AVM.DeviceId = PDA.device_id " +
                                                "LEFT JOIN record_info AS REC ON AVM.DeviceId = REC.device_id " +
                                                "LEFT JOIN av_recording_schedule AS SCHEDULE ON PDA.schedule_id = SCHEDULE.schedule_id " +
                                                "LEFT JOIN privilege_device_group AS PDG ON PD.device_group_id = PDG.device_group_id " +
                                                "LEFT JOIN privilege_device_camera_direct AS PDCD ON AVM.DeviceId = PDCD.DeviceId " +
                                                "LEFT JOIN " +
                                                    "(SELECT deviceId, live, playback, backup, record FROM privilege_user_device_permission WHERE userId = {0}) " +
                                                    "AS PUDP ON AVM.DeviceId = PUDP.deviceId " +
                                                "LEFT JOIN " +
                                                    "(SELECT device_group_info, device_group_id, is_PTZ FROM privilege_device_group) AS PDG_DIRECT ON PDCD.device_group_id = PDG_DIRECT.device_group_id " +
                                                "LEFT JOIN " +
                                                    "(SELECT DeviceId, SourceIp, SourcePort, is_NVR, is_DVR " +
                                                        "FROM avmediaserver AS AVM_PARENT LEFT JOIN privilege_device AS PD_PARENT ON AVM_PARENT.DeviceId = PD_PARENT.device_id " +
                                                        "LEFT JOIN privilege_device_group AS PDG_PARENT ON PD_PARENT.device_group_id = PDG_PARENT.device_group_id " +
                                                        "WHERE SourceCh='/ch0' AND (is_DVR=1 OR is_NVR=1)) AS PARENT ON " +
                                                        "AVM.SourceIp = PARENT.SourceIp AND (AVM.SourcePort = PARENT.SourcePort OR (PDCD.SourcePort >= PARENT.SourcePort AND PDCD.SourcePort <= PARENT.SourcePort+16)) " +
                                                "WHERE FlagEnabled = 1 ";

        /// <summary>
        /// Data access object shared by every query and update in this class.
        /// </summary>
        private MySQL_DataAccess DA;

        /// <summary>
        /// Filled by LoadDeviceList. Later loads clear and refill the same instance rather than
        /// replacing it.
        /// </summary>
        public List<CMSDataModel.Device> ListDevice;

        /// <summary>
        /// Constructing the object already hits the database, because the device list is loaded
        /// here.
        /// </summary>
        public DataControl()
        {
            DA = new MySQL_DataAccess();
            LoadDeviceList();
        }

        public void LoadDeviceList()
        {
            // The permission columns live, playback, backup and record are read for user id 1.
            var strSQL = string.Format(DEVICE_SQL, 1);
            // The ascending is_NVR and is_DVR keys put rows with 0 before rows with 1, so plain
            // devices come first and NVR/DVR rows come last. Ties are then broken by device, IP,
            // parent and port.
            strSQL += "ORDER BY " +
                "PDG.is_NVR ASC, PDG.is_DVR ASC, PD.device_id ASC, AVM.SourceIp ASC, parent_id ASC, direct_port ASC, AVM.SourcePort ASC";

            // Only the first result set is used, since the query returns a single table.
            var dt = DA.GetInfoData(strSQL).Tables[0];

            // The existing list is cleared instead of recreated, so any view already wrapping
            // ListDevice sees the new contents.
            if (ListDevice == null)
                ListDevice = new List<CMSDataModel.Device>();
            else
                ListDevice.Clear();

            for (var i = 0; i < dt.Rows.Count; i++)
            {
                var dr = dt.Rows[i];
                var deviceID = Convert.ToInt32(dr["device_id"]);
                var deviceName = dr["device_name"].ToString();
                // The direct camera port wins when present. A null from the LEFT JOIN turns into
                // an empty string, which falls back to the avmediaserver SourcePort.
                var strPort = dr["direct_port"].ToString();
                if (strPort.Trim() == "")
                    strPort = dr["SourcePort"].ToString();
                var parentID = dr["parent_id"].ToString();
                var isNVR = Convert.ToInt32(dr["is_NVR"]) == 1;
                var isDVR = Convert.ToInt32(dr["is_DVR"]) == 1;
                // A device on the loopback source IP that is neither NVR nor DVR gets a marker
                // prefixed to its display name.
                if (dr["SourceIp"].ToString() == "127.0.0.1" && !isNVR && !isDVR)
                {
                    deviceName = " ☁ " + deviceName;
                }
                // ParentID stays non-zero only for NVR or DVR rows that matched a parent. Every
                // other row is grouped under 0.
                if (parentID.Trim() == "" || !isNVR && !isDVR)
                    parentID = "0";
                var status = dr["status"].ToString();

                var productModel = dr["device_info"].ToString();
                // Three known info strings are collapsed to fixed model names. Anything else keeps
                // the text before the first comma, so "ABC,rev2" becomes "ABC", and text with no
                // comma is kept whole.
                if (productModel.Contains("557") && productModel.Contains("403"))
                {
                    productModel = "AVM403";
                }
                else if (productModel.Contains("515") && productModel.Contains("401"))
                {
                    productModel = "AVM401";
                }
                else if (productModel.Contains("526A") && productModel.Contains("402"))
                {
                    productModel = "AVM402";
                }
                else
                {
                    productModel = productModel.Split(',')[0];
                }

                // Every device loaded here is marked as working.
                var isWorking = true;
                // Devices with no area mapping get 0 for their ids and "-" for their names instead
                // of null.
                var buildingID = dr["building_id"] != DBNull.Value ? Convert.ToInt32(dr["building_id"]) : 0;
                var floorID = dr["floor_id"] != DBNull.Value ? Convert.ToInt32(dr["floor_id"]) : 0;
                var areaID = dr["area_id"] != DBNull.Value ? Convert.ToInt32(dr["area_id"]) : 0;
                var buildingName = dr["building_name"] != DBNull.Value ? dr["building_name"].ToString() : "-";
                var floorName = dr["floor_name"] != DBNull.Value ? dr["floor_name"].ToString() : "-";
                var areaName = dr["area_name"] != DBNull.Value ? dr["area_name"].ToString() : "-";

                // SourceCh is parsed after its first three characters, so '/ch12' gives 12. Alarm
                // out, enforce status, schedule and rights come from LEFT JOINs and count as 0 or
                // false when a row has none.
                CMSDataModel.Device device = new CMSDataModel.Device(deviceID, Convert.ToInt32(dr["mapping_ch_id"]),
                     deviceName, dr["SourceIp"].ToString(), int.Parse(strPort),
                     int.Parse(dr["SourceCh"].ToString().Substring(3)),
                     dr["SourceUserId"].ToString(), dr["SourceUserPw"].ToString(), status,
                     false, int.Parse(dr["device_group_id"].ToString()), productModel, int.Parse(parentID),
                     isNVR, isDVR, false, false, Convert.ToInt32(dr["is_osdmenu"]),
                     int.Parse(dr["device_channels"].ToString()),
                     dr["device_args"].ToString(),
                     dr["alarm_out"] != DBNull.Value && Convert.ToInt32(dr["alarm_out"]) == 1, false, true,
                     isWorking,
                     0, 0, 0, "",
                     "", "", (CMSDataModel.Group)null, dr["StreamingState"].ToString() == "MULTICAST",
                     dr["schedule_id"] != DBNull.Value ? Convert.ToInt32(dr["schedule_id"]) : 0, dr["schedule_name"].ToString(),
                     dr["live"] != DBNull.Value && Convert.ToInt32(dr["live"]) == 1,
                     dr["playback"] != DBNull.Value && Convert.ToInt32(dr["playback"]) == 1,
                     dr["backup"] != DBNull.Value && Convert.ToInt32(dr["backup"]) == 1,
                     dr["record"] != DBNull.Value && Convert.ToInt32(dr["record"]) == 1,
                     Convert.ToInt32(dr["health_check"]) == 1,
                     dr["enforce_status"] != DBNull.Value && Convert.ToInt32(dr["enforce_status"]) == 1, false, (CMSDataModel.IOGroup)null,
                     "");

                // A device counts as having a custom sound only when the column is non-null and
                // non-empty, which is the state ResetSound clears back to null.
                device.IsCustomSound = dr["customsound"] != DBNull.Value && dr["customsound"].ToString() != "";

                ListDevice.Add(device);
            }
        }

        /// <summary>
        /// Copies the chosen MP3 into the upload folder, records its base name for the device (or
        /// for all devices on a parent's IP), then removes files that nothing refers to.
        /// </summary>
        public void SetSound(CMSDataModel.Device device, string strFilepath, string strUploadPath)
        {
            // The name depends only on the device id, for example ID 12 gives
            // eventTrigger_Single_12.mp3. Uploading again for the same device overwrites that
            // file.
            var strFilename = "eventTrigger_Single_" + device.ID;

            // strUploadPath is joined by plain concatenation, so it must end with a path
            // separator.
            System.IO.File.Copy(strFilepath, strUploadPath + strFilename + ".mp3", true);

            string strSQL;
            // For a parent, every avmediaserver row sharing the parent's IP gets the same sound.
            // These are the NVR/DVR channels.
            if (device.IsParent)
            {
                strSQL = string.Format("UPDATE privilege_device SET customsound = '{0}' WHERE device_id IN " +
                                                "(SELECT DeviceId FROM avmediaserver WHERE SourceIp = '{1}')", strFilename, EscapeSqlValue(device.IP));
            }
            else
            {
                strSQL = string.Format("UPDATE privilege_device SET customsound = '{0}' WHERE device_id = {1}", strFilename, device.ID);
            }
            DA.UpdateInfoData(strSQL);

            // Cleanup must follow the update. Run earlier, the newly copied file would not yet be
            // referenced and would be deleted, and the replaced file would still be referenced and
            // kept.
            CleanSoundFiles(strUploadPath);
        }

        /// <summary>
        /// Batch version. One copied file is shared by all selected devices, and the updates go to
        /// the database as one batch.
        /// </summary>
        public void SetSound(System.Collections.IList listDevice, string strFilepath, string strUploadPath)
        {
            // The name carries whole seconds since the Unix epoch, so a run 90 seconds after the
            // epoch would give eventTrigger_Multi_90.
            var strFilename = "eventTrigger_Multi_" + (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

            System.IO.File.Copy(strFilepath, strUploadPath + strFilename + ".mp3", true);

            var listSQL = new List<string>();
            // Each item is cast to Device by the foreach, so the list must hold only Device
            // objects or an InvalidCastException is thrown.
            foreach (CMSDataModel.Device device in listDevice)
            {
                string strSQL;
                if (device.IsParent)
                {
                    strSQL = string.Format("UPDATE privilege_device SET customsound = '{0}' WHERE device_id IN " +
                                                    "(SELECT DeviceId FROM avmediaserver WHERE SourceIp = '{1}')", strFilename, EscapeSqlValue(device.IP));
                }
                else
                {
                    strSQL = string.Format("UPDATE privilege_device SET customsound = '{0}' WHERE device_id = {1}", strFilename, device.ID);
                }
                listSQL.Add(strSQL);
            }

            DA.UpdateBatchInfoData(listSQL);

            CleanSoundFiles(strUploadPath);
        }

        /// <summary>
        /// Sets customsound back to null. The following cleanup deletes the device's MP3 only if no
        /// other device still names it, which matters for shared Multi files.
        /// </summary>
        public void ResetSound(CMSDataModel.Device device, string strUploadPath)
        {
            string strSQL;
            if (device.IsParent)
            {
                strSQL = String.Format("UPDATE privilege_device SET customsound = null WHERE device_id IN " +
                                        "(SELECT DeviceId FROM avmediaserver WHERE SourceIp = '{0}')", EscapeSqlValue(device.IP));
            }
            else
            {
                strSQL = String.Format("UPDATE privilege_device SET customsound = null WHERE device_id = {0}", device.ID);
            }
            DA.UpdateInfoData(strSQL);

            CleanSoundFiles(strUploadPath);
        }
        /// <summary>
        /// Batch reset with the same parent/IP rule as the single version, sent as one batch before
        /// one cleanup pass.
        /// </summary>
        public void ResetSound(System.Collections.IList listDevice, string strUploadPath)
        {
            var listSQL = new List<string>();
            foreach (CMSDataModel.Device device in listDevice)
            {
                string strSQL;
                if (device.IsParent)
                {
                    strSQL = String.Format("UPDATE privilege_device SET customsound = null WHERE device_id IN " +
                                            "(SELECT DeviceId FROM avmediaserver WHERE SourceIp = '{0}')", EscapeSqlValue(device.IP));
                }
                else
                {
                    strSQL = String.Format("UPDATE privilege_device SET customsound = null WHERE device_id = {0}", device.ID);
                }
                listSQL.Add(strSQL);
            }

            DA.UpdateBatchInfoData(listSQL);

            CleanSoundFiles(strUploadPath);
        }

        /// <summary>
        /// Returns the stored base name without extension. A null column gives an empty string
        /// through DBNull's ToString.
        /// </summary>
        public string GetSound(CMSDataModel.Device device)
        {
            var strSQL = String.Format("SELECT customsound FROM privilege_device WHERE device_id = {0}", device.ID);
            // Rows[0] assumes the device id exists; with no row the indexer throws.
            return DA.GetInfoData(strSQL).Tables[0].Rows[0]["customsound"].ToString();
        }

        /// <summary>
        /// Deletes every top-level .mp3 in the upload folder whose base name does not appear in any
        /// customsound value.
        /// </summary>
        private void CleanSoundFiles(string strUploadPath)
        {
            var listDBSoundFile = new List<string>();

            var strSQL = "SELECT customsound FROM privilege_device";
            DataTable dt = DA.GetInfoData(strSQL).Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                if (dr["customsound"] != DBNull.Value) listDBSoundFile.Add(dr["customsound"].ToString());
            }

            DirectoryInfo directoryInfo = new DirectoryInfo(strUploadPath);
            // Only files directly in the folder are considered, not subfolders.
            FileInfo[] listSoundFileInfo = directoryInfo.GetFiles("*.mp3");
            List<string> listSoudFile = new List<string>();
            foreach (FileInfo fileInfo in listSoundFileInfo)
            {
                listSoudFile.Add(fileInfo.Name);
            }

            foreach (String fileName in listSoudFile)
            {
                // The ".mp3" text is stripped before the lookup, so eventTrigger_Single_12.mp3 is
                // kept only if some row holds exactly eventTrigger_Single_12. The List.Contains
                // comparison is case-sensitive.
                if (!listDBSoundFile.Contains(fileName.Replace(".mp3", "")))
                {
                    File.Delete(strUploadPath + fileName);
                }
            }
        }

        /// <summary>
        /// Doubles backslashes and single quotes so the value can sit inside a single-quoted MySQL
        /// literal; for example O'Hare becomes O''Hare. Null stays null, which string.Format
        /// inserts as empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

    }
}
