/*
 * Turns live-info messages of the form Name=Value; Name=Value into alarm and motion rows in the
 * av_status_log table. A device must first be registered with AddCameraToList, which stores its
 * DataRow and a state of None. DoProcessLiveInfo compares the two trigger flags with that state:
 * it opens a row with SaveMsgToDB when a trigger comes on, and closes it with UpdateMsgToDB, which
 * writes the duration, when the trigger goes off. htLog links the two calls: SaveMsgToDB files
 * each new row id under a DeviceId_alarm_motion key, and UpdateMsgToDB finds the row by that key
 * and drops the entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Diagnostics;
using System.Net.Sockets;
using DataAccessLibrary;
using System.Data;

namespace CMS.Utility
{
    /// <summary>
    /// MELBETRA OCX Live related Functions
    /// </summary>
    public class OCXLiveInfo
    {
        /// <summary>
        /// A device's state. The names are crossed with the triggers: the state is Alarm while only
        /// Motion Trigger is 1, and Motion while only Alarm Trigger is 1.
        /// </summary>
        private enum eEventStatus
        {
            Motion = 0,
            Alarm,
            Motion_Alarm,
            /// <summary>
            /// Neither trigger is on; every device starts here.
            /// </summary>
            None
        }

        DataAccessLibrary.MySQL_DataAccess da = new DataAccessLibrary.MySQL_DataAccess();
        /// <summary>
        /// Maps each DeviceId to the device's DataRow; a message for an id that is not here is
        /// ignored.
        /// </summary>
        private Hashtable htDeviceInfo = new Hashtable();
        /// <summary>
        /// Maps each DeviceId to its eEventStatus, added and removed together with htDeviceInfo.
        /// </summary>
        private Hashtable htDeviceStatus = new Hashtable();
        /// <summary>
        /// Maps the row id from the insert to a DeviceId_alarm_motion key, e.g. 12 to 7_1_0 for
        /// device 7's alarm row; the entry lives until the update that closes that row.
        /// </summary>
        private Hashtable htLog = new Hashtable();
        public string strRootPath_ = "";

        #region MELBETRA OCX Information Function

        /// <summary>
        /// Process Live Information from OCX
        /// </summary>
        /// <param name="strMsg"></param>
        /// <param name="strDeviceId"></param>
        //==========================================
        //  IP Address          - 攝影機 IP
        //  Alarm Trigger       - Alarm 觸發狀態 (0=復歸, 1=Trigger)
        //  Motion Trigger      - Mtion 觸發狀態 (0=復歸, 1=Trigger)
        //  Server Time         - 現在時間
        //==========================================
        public void DoProcessLiveInfo(string strMsg, string strDeviceId)
        {
            try
            {
                // Names are trimmed when compared but values are not, so Alarm Trigger=1 matches
                // while a value with a trailing space does not. A field with no '=' leaves a null
                // name and is skipped; with a second '=', only the text before it is kept.
                string[] strArrayResponse = strMsg.Split(';');

                string strEventTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                string strDeviceIp = "";
                string strAlarm = "0";
                // A message without Motion Trigger therefore counts as motion on, and one without
                // Alarm Trigger as alarm off; Server Time, when present, replaces the local time.
                string strMotion = "1"; // Motion is default

                string[] strArrayName = new string[strArrayResponse.Length];
                string[] strArrayValue = new string[strArrayResponse.Length];

                for (int i = 0; i < strArrayResponse.Length; i++)
                {
                    string[] strArrayContent = strArrayResponse[i].Split('=');
                    if (strArrayContent.Length > 1)
                    {
                        strArrayName[i] = strArrayContent[0];
                        strArrayValue[i] = strArrayContent[1];
                    }
                }

                for (int i = 0; i < strArrayName.Length; i++)
                {
                    if (strArrayName[i] != null && strArrayName[i] != "")
                    {
                        if (strArrayName[i].Trim() == "IP Address")
                            strDeviceIp = strArrayValue[i];
                        else if (strArrayName[i].Trim() == "Alarm Trigger")
                            strAlarm = strArrayValue[i];
                        else if (strArrayName[i].Trim() == "Motion Trigger")
                            strMotion = strArrayValue[i];
                        else if (strArrayName[i].Trim() == "Server Time")
                            strEventTime = strArrayValue[i];
                    }
                }

                if (htDeviceInfo.ContainsKey(strDeviceId))
                {
                    DataRow drDevice = (DataRow)htDeviceInfo[strDeviceId];

                    Debug.WriteLine(String.Format("--- {4} Trigger! Device ID -> {0} Address -> {1}:{2}, Pre Status -> {3}", strDeviceId, drDevice["SourceIp"].ToString(), drDevice["SourcePort"].ToString(), htDeviceStatus[strDeviceId].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));

                    // A single trigger coming on from None opens one row, and both at once open
                    // both. The other trigger joining opens the second row. Dropping back to one
                    // trigger closes the row of the trigger that went off, and both off closes the
                    // rows still open. Values other than "0" or "1" leave the state unchanged.
                    if (strMotion == "1" && strAlarm == "1")
                    {
                        // SaveMsgToDB takes the alarm flag before the motion flag, so (1,0) opens
                        // the Alarm Trigger's row and (0,1) the Motion Trigger's; from state
                        // Motion, where only Alarm Trigger was on, only the motion row is new.
                        if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.Motion)
                            SaveMsgToDB(drDevice, "0", "1", strEventTime);
                        else if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.Alarm)
                            SaveMsgToDB(drDevice, "1", "0", strEventTime);
                        else if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.None)
                        {
                            SaveMsgToDB(drDevice, "1", "0", strEventTime);
                            SaveMsgToDB(drDevice, "0", "1", strEventTime);
                        }

                        htDeviceStatus[strDeviceId] = eEventStatus.Motion_Alarm;
                    }
                    else if (strMotion == "1" && strAlarm == "0")
                    {
                        // UpdateMsgToDB uses the same flag order: coming from both on, Alarm
                        // Trigger has gone off, so its (1,0) row is closed.
                        if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.Motion_Alarm)
                            UpdateMsgToDB(drDevice, "1", "0", strEventTime);
                        else if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.None)
                            SaveMsgToDB(drDevice, "0", "1", strEventTime);

                        htDeviceStatus[strDeviceId] = eEventStatus.Alarm;
                    }
                    else if (strMotion == "0" && strAlarm == "1")
                    {
                        if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.Motion_Alarm)
                            UpdateMsgToDB(drDevice, "0", "1", strEventTime);
                        else if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.None)
                            SaveMsgToDB(drDevice, "1", "0", strEventTime);

                        htDeviceStatus[strDeviceId] = eEventStatus.Motion;
                    }
                    else if (strMotion == "0" && strAlarm == "0")
                    {
                        // From Alarm, where only Motion Trigger was on, the (0,1) row closes; from
                        // Motion, the (1,0) row closes.
                        if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.Alarm)
                            UpdateMsgToDB(drDevice, "0", "1", strEventTime);
                        else if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.Motion)
                            UpdateMsgToDB(drDevice, "1", "0", strEventTime);
                        else if ((eEventStatus)htDeviceStatus[strDeviceId] == eEventStatus.Motion_Alarm)
                        {
                            UpdateMsgToDB(drDevice, "1", "0", strEventTime);
                            UpdateMsgToDB(drDevice, "0", "1", strEventTime);
                        }

                        htDeviceStatus[strDeviceId] = eEventStatus.None;
                    }

                    Debug.WriteLine(String.Format("--- {4} Trigger! Device ID -> {0} Address -> {1}:{2}, After Status -> {3}", strDeviceId, drDevice["SourceIp"].ToString(), drDevice["SourcePort"].ToString(), htDeviceStatus[strDeviceId].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                }
            }
            catch (Exception ex)
            {
                // Each state assignment comes after its database calls, so when a save or update
                // throws, the device keeps its old state.
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.Source);
                Debug.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Save Alarm/Motion Message to DB
        /// </summary>
        /// <param name="drDeviceInfo"></param>
        /// <param name="strAlarm"></param>
        /// <param name="strMotion"></param>
        /// <param name="strEventTime"></param>
        /// <returns></returns>
        public int SaveMsgToDB(DataRow drDeviceInfo, String strAlarm, String strMotion, String strEventTime)
        {
            int iResult = 0;
            String strEventType = "Motion";
            // The event type goes in the user_name column and strAlarm in is_event, so an alarm
            // row holds Alarm and 1 and a motion row holds Motion and 0.
            if (strAlarm == "1") strEventType = "Alarm";

            String FilePath = "";
            // Only devices whose is_nvr is 0 get a snapshot; for the others media_path stays
            // empty.
            if (drDeviceInfo["is_nvr"].ToString() == "0")
            {
                // The tick count names the file and is passed to SnapshotLib as the same id,
                // giving root\tempSnap\DeviceId\ticks.jpg.
                String strSnapshotId = DateTime.Now.Ticks.ToString();
                FilePath = String.Format("{0}\\tempSnap\\{1}\\{2}.jpg", strRootPath_, drDeviceInfo["DeviceId"].ToString(), strSnapshotId);

                SnapshotLib snapLib = new SnapshotLib();
                snapLib.GetSnapshotDataFromConfigCGI(drDeviceInfo, strSnapshotId);
            }

            // Values sit inside quoted literals, so text from the device row or the message goes
            // through EscapeSql, and FilePath gets the same replacements inline.
            String strSQL = String.Format(@"INSERT INTO av_status_log (log_id, device_id, device_name, user_id, user_name, 
                                                user_icon_path, area_id, area_name, floor_id, floor_name, building_id, building_name, 
                                                status_icon_path, status_time, duration, is_event, 
                                                event_type_id, is_remote, group_name, 
                                                rfid_status_id, rfid_path, tlog_id, 
                                                media_name, media_path, 
                                                temp_used, memo)
                                            VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', 
                                                '{5}', '{6}', '{7}', '{8}', '{9}', '{10}', '{11}',
                                                '{12}', '{13}', '{14}', '{15}', 
                                                '{16}', '{17}', '{18}', 
                                                '{19}', '{20}', '{21}', 
                                                '{22}', '{23}', 
                                                '{24}', '{25}')",
                                            1, EscapeSql(drDeviceInfo["DeviceId"]), EscapeSql(drDeviceInfo["device_name"]), "", strEventType,
                                            "", "0", "", "0", "", "0", "",
                                            "", EscapeSql(strEventTime), "0", EscapeSql(strAlarm),
                                            "1", "0", EscapeSql(drDeviceInfo["device_group_info"]),
                                            "0", "", "0",
                                            "", FilePath.Replace("\\", "\\\\").Replace("'", "''"),
                                            "0", "MELBETRA OCX Info"
                                            );

            // The returned number is kept as the row id: UpdateMsgToDB later selects and updates
            // by rowid with it.
            iResult = da.AddInfoData(strSQL);

            String strKey = String.Format("{0}_{1}_{2}", drDeviceInfo["DeviceId"].ToString(), strAlarm, strMotion);

            if (!htLog.ContainsKey(iResult))
                htLog.Add(iResult, strKey);

            return iResult;
        }

        /// <summary>
        /// Escape a value for use inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(object value)
        {
            // Backslashes are doubled before quotes, so it's\x becomes it''s\\x; a null value
            // becomes an empty string through Convert.ToString.
            return Convert.ToString(value).Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Update Alarm/Motion Message to DB
        /// </summary>
        /// <param name="drDeviceInfo"></param>
        /// <param name="strAlarm"></param>
        /// <param name="strMotion"></param>
        /// <param name="strEventTime"></param>
        /// <returns></returns>
        public int UpdateMsgToDB(DataRow drDeviceInfo, String strAlarm, String strMotion, String strEventTime)
        {
            int iResult = 0;

            // If several ids share the key, the one Hashtable enumerates last wins; with no match
            // the id stays 0 and the select looks for rowid 0.
            foreach (int iKey in htLog.Keys)
            {
                if (htLog[iKey].ToString() == String.Format("{0}_{1}_{2}", drDeviceInfo["DeviceId"].ToString(), strAlarm, strMotion))
                    iResult = iKey;
            }
            // The entry is dropped before the database work, so even if that work fails, the row
            // is not looked up again.
            htLog.Remove(iResult);

            String strSQL = String.Format(@"SELECT * FROM av_status_log WHERE rowid='{0}'", iResult);
            DataTable dtLogRecord = da.GetInfoData(strSQL).Tables[0];

            if (dtLogRecord.Rows.Count > 0)
            {
                DataRow drLogRecord = dtLogRecord.Rows[0];
                DateTime dtEventStartTime = Convert.ToDateTime(drLogRecord["status_time"].ToString());
                // Seconds from the row's status_time to this event's time, truncated: a start of
                // 10:00:05 and an end of 10:01:07.5 give 62.
                int iDuration = (int)Convert.ToDateTime(strEventTime).Subtract(dtEventStartTime).TotalSeconds;

                strSQL = String.Format(@"UPDATE av_status_log SET duration='{0}' WHERE rowid='{1}'", iDuration.ToString(), iResult.ToString());
                da.UpdateInfoData(strSQL);
            }

            return iResult;
        }

        /// <summary>
        /// Add device to Listenter
        /// </summary>
        /// <param name="strDeviceId"></param>
        /// <param name="strDeviceIp"></param>
        /// <param name="strDevicePort"></param>
        /// <param name="dr"></param>
        public void AddCameraToList(string strDeviceId, string strDeviceIp, string strDevicePort, DataRow dr)
        {
            // An id already registered keeps its old row and state, so OVLib removes a device
            // before adding it again.
            if (!htDeviceInfo.ContainsKey(strDeviceId))
            {
                htDeviceInfo.Add(strDeviceId, dr);
                htDeviceStatus.Add(strDeviceId, eEventStatus.None);

                Debug.WriteLine(String.Format("ADD Device To Event Listener ID -> {0}, Address -> {1}:{2}", strDeviceId, strDeviceIp, strDevicePort));
            }
        }

        /// <summary>
        /// Remove device to Listenter
        /// </summary>
        /// <param name="strDeviceId"></param>
        public void RemoveCameraFromList(string strDeviceId)
        {
            if (htDeviceInfo.ContainsKey(strDeviceId))
            {
                htDeviceInfo.Remove(strDeviceId);
                htDeviceStatus.Remove(strDeviceId);

                // Keys are collected first because a Hashtable cannot change while its keys are
                // enumerated. An entry matches when its text before the first '_' is the device
                // id, and rows still open keep the duration of 0 they were inserted with.
                List<int> lIndex = new List<int>();
                foreach (int iKey in htLog.Keys)
                {
                    if (htLog[iKey].ToString().Split('_')[0] == strDeviceId)
                        lIndex.Add(iKey);
                }

                for (int i = 0; i < lIndex.Count; i++)
                {
                    htLog.Remove(lIndex[i]);

                    Debug.WriteLine(String.Format("Remove Device From Event Listener ID -> {0},", strDeviceId));
                }
            }
        }

        #endregion
    }
}
