/*
 * Keeps long-lived push connections to enabled devices that have iomapping rows and list
 * HttpPushVideo among their options, and turns their DI trigger messages into av_status_log rows.
 * StartReceiveIOTrigger must run first. It loads the device tables, builds lstCurrentIOPushDevice,
 * queues one reader per source device on the thread pool and starts a 20-second timer. Each reader
 * sends a GET to its device and hands every pushed line to StatusDataProcessor, which collects
 * key=value fields in the entry's Hashtable. SaveRegularStatusDataToDB then resolves the channel's
 * mapping, takes a snapshot, moves a preset and logs the event under the target camera. The timer
 * reconnects any reader whose entry has received no line for over 60 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Net;
using System.Net.Sockets;
using System.Windows;

using System.Diagnostics;

using System.Data;
using DataAccessLibrary;


namespace CMS.Utility
{
    /// <summary>
    /// One instance owns the device tables, the entry list and the timer. Every lookup into
    /// dtCurrentDevice, dtPTZDevice and dtDirectPTZDevice goes through the DeviceId primary key set
    /// when each table is loaded.
    /// </summary>
    public class IOPushReceiver
    {
        /// <summary>
        /// Entry status values are stored as their names through ToString. An entry added by
        /// AddNewSupportDeviceToList holds "Initializing", and one stamped by AddIOPushIntoDB moves
        /// to "Trigger".
        /// </summary>
        public enum eCurrentIOStatus
        {
            Initializing = 0,
            Idle,
            Trigger,
            Connected,
            Disconnected,
            Error
        }

        // Data Member
        public bool bIsReady = false;
        /// <summary>
        /// Every query and insert in this class runs through this one object, with the SQL text
        /// built by string.Format.
        /// </summary>
        MySQL_DataAccess da = new MySQL_DataAccess();
        private bool bIsChecking = false;
        private int iCheckRebootStatus = 0;

        /// <summary>
        /// A pushed line exactly equal to this text sets the entry's bStart, so the fields that
        /// follow are collected. A line equal to the Alive text clears it again. Every pushed line,
        /// keep-alive included, refreshes dtSocketTime.
        /// </summary>
        private static string strStatusStartMsg = "HttpPushVideo=Start";
        private static string strStatusKeepLiveMsg = "HttpPushVideo=Alive";

        // Region - General
        private DataTable dtCurrentDevice;
        /// <summary>
        /// Target cameras for snapshots and presets are looked up here and in dtDirectPTZDevice,
        /// both keyed by DeviceId. SaveRegularStatusDataToDB searches the direct table first and
        /// falls back to this one.
        /// </summary>
        private DataTable dtPTZDevice;
        private DataTable dtDirectPTZDevice;
        /// <summary>
        /// Holds one entry per supported source device (bIsChannel false, owns a socket), followed
        /// by one entry per iomapping target of that device (bIsChannel true, no socket). Entries
        /// are reference objects, so a change made through List.Find alters the stored entry.
        /// </summary>
        private List<SuppportPushDevice> lstCurrentIOPushDevice;
        /// <summary>
        /// Runs MonitorCameraSocket every 20 seconds once started. System.Timers.Timer raises
        /// Elapsed on thread-pool threads, separate from the reader threads.
        /// </summary>
        private System.Timers.Timer tSocketMonitor;

        private List<string> lstNotSupportDevice;
        private System.Timers.Timer tTriggeredDeviceMonitor;

        SnapshotLib sl = new SnapshotLib();
        OCXPTZLib opl = new OCXPTZLib();


        /// <summary>
        /// Order matters here. Both lists must exist before GetPushSupportCamera clears and fills
        /// one, and dtCurrentDevice must be loaded before entries are checked and before readers
        /// look up their rows. Readers are queued before the timer starts, so the first tick, 20
        /// seconds later, measures silence from each entry's creation time.
        /// </summary>
        public void StartReceiveIOTrigger()
        {
            // Init value
            lstCurrentIOPushDevice = new List<SuppportPushDevice>();
            lstNotSupportDevice = new List<string>();

            // Get Device --> Match IP and Port
            dtCurrentDevice = GetSupportIOTriggerDevice();

            // Support push video camera?
            GetPushSupportCamera();
            // Process Socket Communication
            DoStartReceiverService();

            // Monitor Socket
            DoStartSocketMonitor((System.Int32)(1000.0 * 20));

            // Set only after the readers are queued and the timer is running.
            bIsReady = true;
        }
        


        /// <summary>
        /// Loads the directly attached cameras and keys them by DeviceId, so
        /// SaveRegularStatusDataToDB can call Rows.Contains and Rows.Find with a target id.
        /// </summary>
        private void GetDirectPTZDevice()
        {
            string strSQLCmd = string.Format("SELECT A.DeviceId, A.SourceIp, A.SourcePort, A.SourceUserId, A.SourceUserPw, C.device_id " +
                                              "FROM privilege_device_camera_direct AS A " +

                                              "LEFT JOIN privilege_device_additional AS C ON A.DeviceId = C.device_id " +
                                              "LEFT JOIN privilege_device_group AS E ON A.device_group_id = E.device_group_id ");

            dtDirectPTZDevice = da.GetInfoData(strSQLCmd).Tables[0];

            DataColumn[] keys = new DataColumn[1];
            keys[0] = dtDirectPTZDevice.Columns["DeviceId"];
            // Setting the key throws if DeviceId holds a duplicate or a null, so each direct
            // camera must come back as exactly one row.
            dtDirectPTZDevice.PrimaryKey = keys;
        }

        /// <summary>
        /// Loads the privilege_device rows that have a matching avmediaserver row, keyed by
        /// DeviceId like the direct table. They serve as the fallback source for a trigger's target
        /// row.
        /// </summary>
        private void GetPTZDevice()
        {
            string strSQLCmd = string.Format("SELECT A.device_id, B.DeviceId, B.SourceIp, B.SourcePort, B.SourceUserId, B.SourceUserPw, B.SourceCh " +
                                              "FROM privilege_device AS A " +
                                              "LEFT JOIN avmediaserver AS B ON A.device_id = B.DeviceId " +
                                              "LEFT JOIN privilege_device_additional AS C ON A.device_id = C.device_id " +
                                              "LEFT JOIN privilege_device_group AS E ON A.device_group_id = E.device_group_id " +
                                              "WHERE B.DeviceId IS NOT NULL ");

            dtPTZDevice = da.GetInfoData(strSQLCmd).Tables[0];

            DataColumn[] keys = new DataColumn[1];
            keys[0] = dtPTZDevice.Columns["DeviceId"];
            // B.DeviceId comes from a left join, so rows without a matching avmediaserver row are
            // left out above. Otherwise the key column would hold a null and setting the key throws.
            dtPTZDevice.PrimaryKey = keys; 
        
        }

        /// <summary>
        /// Reloads every enabled avmediaserver row with its name, group and location. As a side
        /// effect it also refreshes both PTZ tables, so snapshot targets are reloaded whenever the
        /// device list is.
        /// </summary>
        private DataTable GetSupportIOTriggerDevice()
        {
            DataTable dtSuccess = new DataTable();

            // IFNULL turns a device with no area, floor or building into 0 and an empty name, so
            // AddIOPushIntoDB can write those columns without null checks. INET_ATON sorts the
            // addresses by numeric value rather than as text.
            string strSQLCmd = string.Format("SELECT A.DeviceId, A.SourceIp, A.SourcePort, A.SourceUserId, A.SourceUserPw, B.device_id, B.device_name, D.device_group_info, IFNULL(F.area_id, 0) AS area_id, IFNULL(F.area_name, '') AS area_name, "+
                                                    "IFNULL(G.floor_id, 0) AS floor_id, IFNULL(G.floor_name, '') AS floor_name, IFNULL(H.building_id, 0) AS building_id, IFNULL(H.building_name, '') AS building_name "+
                                             "FROM avmediaserver AS A "+
                                             "LEFT JOIN privilege_device AS B ON A.DeviceId = B.device_id " +
                                             "LEFT JOIN privilege_device_additional AS C ON A.DeviceId = C.device_id " +
                                             "LEFT JOIN privilege_device_group AS D ON B.device_group_id = D.device_group_id "+
                                             "LEFT JOIN privilege_device_area_mapping AS E ON E.device_id = A.DeviceId "+
                                             "LEFT JOIN privilege_area AS F ON F.area_id = E.area_id "+
                                             "LEFT JOIN privilege_floor AS G ON G.floor_id = F.floor_id "+
                                             "LEFT JOIN privilege_building AS H ON G.building_id = H.building_id "+
                                             "WHERE A.FlagEnabled='1' " +
                                             "ORDER BY INET_ATON(A.SourceIp), A.SysId ASC ");

            dtSuccess = da.GetInfoData(strSQLCmd).Tables[0];

   
            // Index Set 
            DataColumn[] keys = new DataColumn[1];
            keys[0] = dtSuccess.Columns["DeviceId"];
            // Rows.Find in AddIOPushIntoDB, CreateSingleDeviceSocket and MonitorCameraSocket
            // depends on this key. A duplicate DeviceId makes this line throw.
            dtSuccess.PrimaryKey = keys;

            // Runs on every reload, so the PTZ tables follow database changes made since the last
            // load.
            GetDirectPTZDevice();
            GetPTZDevice();

            return dtSuccess;
        }

        /// <summary>
        /// Stops the timer, closes the device sockets and empties the entry list.
        /// </summary>
        public void StopReceiveIOTrigger()
        {            
            DoStopReceiverService();           
        }

        /// <summary>
        /// Doubles each backslash and each single quote so the value fits inside a single-quoted
        /// MySQL literal. For example, it's becomes it''s and a\b becomes a\\b. A null passes
        /// through unchanged, and string.Format writes it as empty text.
        /// </summary>
        private static string EscapeSqlValue(string strValue)
        {
            if (strValue == null)
                return strValue;
            return strValue.Replace(@"\", @"\\").Replace("'", "''");
        }

        // Region - IO Trigger
        private void AddIOPushIntoDB(string strDeviceId, string strStatus, DateTime dtEventTime, string strSnap, string strCh, string strIOName)
        {
            // Only rows of dtCurrentDevice, the enabled devices, carry the name and place to log.
            // A target outside it, such as a disabled camera, logs nothing.
            DataRow dr = dtCurrentDevice.Rows.Find(strDeviceId);
            if (dr == null)
                return;

            // Example: channel "2" gives a memo of "IO Trigger", a line break, then "Channel=2".
            // An empty channel leaves just "IO Trigger".
            string strMemo = "IO Trigger";
            if (strCh != "")
                strMemo += Environment.NewLine + string.Format("Channel={0}", strCh);

            string strDeviceName = dr["device_name"].ToString();
            // Example: device_name "Gate" and io_name "DI1" give "Gate (DI1)". An empty io_name
            // keeps the bare device name.
            if (strIOName != "")
                strDeviceName = string.Format("{0} ({1})", dr["device_name"].ToString(), strIOName);
            
            //  Insert DB
            string strSQLCmd = string.Format("INSERT INTO av_status_log (log_id, device_id, device_name, user_id, user_name, user_icon_path, "+
                                                                         "area_id, area_name, floor_id, floor_name, building_id, building_name, "+
                                                                         "status_icon_path, status_time, duration, is_event, event_type_id, "+
                                                                         "is_remote, group_name, rfid_status_id, rfid_path, tlog_id, media_name, media_path, temp_used, memo) " +                                                                          
                                             "VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', '{7}', '{8}', '{9}', '{10}', '{11}', '{12}', '{13}', '{14}', '{15}', '{16}', '{17}', '{18}', '{19}', '{20}', '{21}', '{22}', '{23}', '{24}', '{25}')",
                                             "1", dr["DeviceId"], EscapeSqlValue(strDeviceName), "", EscapeSqlValue(strStatus), "", dr["area_id"], EscapeSqlValue(dr["area_name"].ToString()), dr["floor_id"], EscapeSqlValue(dr["floor_name"].ToString()), dr["building_id"], EscapeSqlValue(dr["building_name"].ToString()),
                                             "", dtEventTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), "0", "1", "2", "0", EscapeSqlValue(dr["device_group_info"].ToString()), "0", "", "0", "", strSnap.Replace(@"\", @"\\"), "0", EscapeSqlValue(strMemo));


            // The row takes the target's id, name and location from dtCurrentDevice and puts the
            // status text in user_name. The event time is formatted with the invariant culture, so
            // the pattern is written the same way under any system culture. Afterwards, if the id
            // has a push entry, such as a mapped target added by AddALLMappingCamera, that entry's
            // event time and status move to Trigger. The existence check is needed because
            // UpdateSupportDeviceInList throws on an id it cannot find.
            da.AddInfoData(strSQLCmd);

            // Update event time
            if (lstCurrentIOPushDevice.Where(t => t.strDeviceId == strDeviceId).Count() > 0)
                UpdateSupportDeviceInList(strDeviceId, dtEventTime, eCurrentIOStatus.Trigger.ToString());
        }


        // Region - Update support device
        private void AddNewSupportDeviceToList(string strDeviceId, Socket scPush, DateTime dtSocket, DateTime dtStatus, string strStatus, Hashtable htStatusContent, string strStatusSource, Boolean bStatusStart, Boolean bIsChannel)
        {
            // Appends without checking for an existing entry. DoGetPushSupportByInfo checks by
            // device_id first, but AddALLMappingCamera adds every mapping row, so a target mapped
            // on two channels gets two entries.
            SuppportPushDevice dev = new SuppportPushDevice();
            dev.strDeviceId = strDeviceId;
            dev.scPush = scPush;
            dev.dtSocketTime = dtSocket;
            dev.dtEventTime = dtStatus;
            dev.strStatus = strStatus;
            // Callers pass null for a fresh entry. An empty table is stored instead, so the
            // ContainsKey calls in StatusDataProcessor never meet a null table.
            if (htStatusContent == null) htStatusContent = new Hashtable();
            dev.htStatusContent = htStatusContent;
            dev.strStatusSource = strStatusSource;
            dev.bStart = bStatusStart;
            dev.bIsChannel = bIsChannel;

            lstCurrentIOPushDevice.Add(dev);
        }

        private void DeleteSupportDeviceFromList(string strDeviceId)
        {
            SuppportPushDevice dev = lstCurrentIOPushDevice.Find(p => p.strDeviceId == strDeviceId);
            lstCurrentIOPushDevice.Remove(dev);
        }

        /// <summary>
        /// Each overload finds the first entry with the id and changes it in place. The id must be
        /// in the list, because Find returns null otherwise and the assignment throws. This one
        /// records an event time, and an empty status keeps the old status.
        /// </summary>
        private void UpdateSupportDeviceInList(string strDeviceId, DateTime dtStatus, string strStatus)
        {
            SuppportPushDevice dev = lstCurrentIOPushDevice.Find(p => p.strDeviceId == strDeviceId);

            dev.dtEventTime = dtStatus;
            if (strStatus != "")
                dev.strStatus = strStatus;
        }

        /// <summary>
        /// Called for every pushed line. MonitorCameraSocket compares this time with now to decide
        /// whether a connection has gone silent.
        /// </summary>
        private void UpdateSupportDeviceInList(string strDeviceId, DateTime dtSocket)
        {
            SuppportPushDevice dev = lstCurrentIOPushDevice.Find(p => p.strDeviceId == strDeviceId);

            dev.dtSocketTime = dtSocket;
        }

        private void UpdateSupportDeviceInList(string strDeviceId, Socket scPush, DateTime dtStatus, string strStatus, Hashtable htStatusContent, string strStatusSource, Boolean bStatusStart)
        {
            SuppportPushDevice dev = lstCurrentIOPushDevice.Find(p => p.strDeviceId == strDeviceId);
                       
            if (scPush != null) 
                dev.scPush = scPush;
            dev.dtSocketTime = dtStatus;
            if (strStatus != "") 
                dev.strStatus = strStatus;
            if (htStatusContent != null) 
                dev.htStatusContent = htStatusContent;
            if (strStatusSource != "") 
                dev.strStatusSource = strStatusSource;
            dev.bStart = bStatusStart;
        }

        /// <summary>
        /// A null table or an empty source keeps the old value, while bStart is always overwritten.
        /// </summary>
        private void UpdateSupportDeviceInList(string strDeviceId, Hashtable htStatusContent, string strStatusSource, Boolean bStatusStart)
        {
            SuppportPushDevice dev = lstCurrentIOPushDevice.Find(p => p.strDeviceId == strDeviceId);
                       
            if (htStatusContent != null) 
                dev.htStatusContent = htStatusContent;
            if (strStatusSource != "") 
                dev.strStatusSource = strStatusSource;
            dev.bStart = bStatusStart;
        }

        /// <summary>
        /// Returns the live list, not a copy. StopReceiveIOTrigger clears that list and installs a
        /// new one, so a reference taken earlier ends up empty and no longer tracks entries.
        /// </summary>
        public List<SuppportPushDevice> GetCurrentStatus()
        {
            return lstCurrentIOPushDevice;
        }
        
        // Region - Monitor
        private Boolean GetDiffRecords(DataTable dtNow, out List<string> lstAdd, out List<string> lstRemove)
        {

            Boolean bIsDiff = false;
            lstAdd = new List<string>();
            lstRemove = new List<string>();
            List<string> lstNow = new List<string>();
            
            for (int i = 0; i < lstNotSupportDevice.Count; i++)
                lstNow.Add(lstNotSupportDevice[i]);
                        
            for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
            {
                if (dtNow.Rows.Contains(lstCurrentIOPushDevice[i].strDeviceId))
                {
                    if (!lstNow.Contains(lstCurrentIOPushDevice[i].strDeviceId))
                        lstNow.Add(lstCurrentIOPushDevice[i].strDeviceId);
                }
                else
                    lstRemove.Add(lstCurrentIOPushDevice[i].strDeviceId);
            }           
            
            for (int i = 0; i < dtNow.Rows.Count; i++)
            {
                if (!lstNow.Contains(dtNow.Rows[i]["device_id"].ToString()))
                    lstAdd.Add(dtNow.Rows[i]["device_id"].ToString());
            }

            if (lstAdd.Count > 0 || lstRemove.Count > 0)
                bIsDiff = true;
            
            return bIsDiff;
        }

        private void MonitorCameraList()
        {
            if (!bIsChecking)
            {
                bIsChecking = true;

                // Get Device
                DataTable dtNow = GetSupportIOTriggerDevice();

                // Support push video camera?
                GetPushSupportCamera();

                List<string> lstAdd = new List<string>();
                List<string> lstRemove = new List<string>();
                if (GetDiffRecords(dtNow, out lstAdd, out lstRemove))
                {
                    // Update current camera list
                    ReplaceCurrentDBInIOList(dtNow);

                    for (int i = 0; i < lstAdd.Count; i++)
                        AddNewDeviceToIOList(lstAdd[i]);

                    for (int i = 0; i < lstRemove.Count; i++)
                        RemoveDeviceFromIOList(lstRemove[i]);
                }

                bIsChecking = false;
            }
        }

        /// <summary>
        /// Runs the support check on the device's row in dtCurrentDevice. If the device qualifies,
        /// its reader is started from the entry DoGetPushSupportByInfo just added under its
        /// DeviceId.
        /// </summary>
        public void AddNewDeviceToIOList(string strDeviceId)
        {
            if (DoGetPushSupportByInfo(dtCurrentDevice.Rows.Find(strDeviceId)))
                CreateSingleDeviceSocket(lstCurrentIOPushDevice.Find(p => p.strDeviceId == strDeviceId));
        }

        public void RemoveDeviceFromIOList(string strDeviceId)
        {
            DoRemovePushSupport(strDeviceId);
        }

        private void ReplaceCurrentDBInIOList(DataTable dt)
        {
            dtCurrentDevice = dt;
        }


        /// <summary>
        /// Rebuilds lstCurrentIOPushDevice from scratch. Each row goes through
        /// DoGetPushSupportByInfo, which queries the database and calls the device over HTTP, one
        /// device at a time in dtCurrentDevice order.
        /// </summary>
        private void GetPushSupportCamera()
        {
            lstCurrentIOPushDevice.Clear();

            for (int i = 0; i < dtCurrentDevice.Rows.Count; i++)
            {
                // A row that throws is logged and skipped, so the devices after it are still
                // checked.
                try
                { 
                    DataRow dr = dtCurrentDevice.Rows[i];
                    DoGetPushSupportByInfo(dr);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(string.Format("===== {0}", ex.Message));
                    Debug.WriteLine(string.Format("===== {0}", ex.Source));
                    Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
                }
            }
        }

        /// <summary>
        /// Only the first entry with the id is removed, and its socket is disconnected without
        /// reuse. An id with no entry is ignored, and socket errors are only logged.
        /// </summary>
        private void DoRemovePushSupport(string strDeviceId)
        {
            if (lstCurrentIOPushDevice.Where(t => t.strDeviceId == strDeviceId).Count() > 0)
            {
                SuppportPushDevice dev = lstCurrentIOPushDevice.Find(p => p.strDeviceId == strDeviceId);
                lstCurrentIOPushDevice.Remove(dev);

                try
                {
                    if(dev.scPush!=null)
                        dev.scPush.Disconnect(false);
                    dev = null;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    Debug.WriteLine(ex.Source);
                    Debug.WriteLine(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// A device qualifies when it has no entry yet (matched by device_id), has at least one
        /// iomapping source row, and its Login.cgi answer lists HttpPushVideo in the
        /// Properties-Option line. A qualifying device gets its own entry plus one channel entry
        /// per mapping. Any other outcome, including an entry already being present, adds its
        /// device_id to lstNotSupportDevice.
        /// </summary>
        private Boolean DoGetPushSupportByInfo(DataRow drTarget)
        {
            Boolean bIsSupport = false;

            DataRow dr = drTarget;
            if (lstCurrentIOPushDevice.Where(t => t.strDeviceId == dr["device_id"].ToString()).Count() == 0)
            {
                // Check if connect to 951
                if (FindifConnectTo951(dr["device_id"].ToString()))
                {
                    // Capibilities
                    string strCGIResult = GetResultFromConfigCGI(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), dr["SourceUserId"].ToString(), dr["SourceUserPw"].ToString(), "/cgi-bin/guest/Login.cgi", "", "");

                    // An empty answer means the request failed, since GetResultFromConfigCGI
                    // returns "" on any error, and the device then counts as unsupported.
                    if (strCGIResult != "")
                    {
                        string[] strAllProperty = strCGIResult.Split('\n');
                        string[] strPushVideo = null;
                        for (int j = 0; j < strAllProperty.Length; j++)
                        {
                            if (strAllProperty[j].Contains("Properties-Option="))
                            {
                                // Takes the text between the first and second '=' and splits it on
                                // commas. For example, "Properties-Option=Audio,HttpPushVideo"
                                // yields Audio and HttpPushVideo. Only the first line containing
                                // the marker is used.
                                strPushVideo = strAllProperty[j].Split('=')[1].Split(',');
                                break;
                            }
                        }

                        if (strPushVideo != null)
                        {
                            // Matches whole list items only, so an item such as HttpPushVideo2
                            // does not count.
                            if (strPushVideo.Contains("HttpPushVideo"))
                            {
                                // Both times are set to now, so the monitor gives the new reader
                                // more than 60 seconds before treating it as silent.
                                AddNewSupportDeviceToList(dr["DeviceId"].ToString(), null, DateTime.Now, DateTime.Now, eCurrentIOStatus.Initializing.ToString(), null, "", false, false);
                                AddALLMappingCamera(dr["device_id"].ToString());
                                bIsSupport = true;
                            }
                        }
                    }
                }
            }

            if (!bIsSupport)
                lstNotSupportDevice.Add(dr["device_id"].ToString());

            return bIsSupport;
        }

        /// <summary>
        /// Returns true when iomapping has any row with this device as its source. Only devices
        /// with mappings get a push connection.
        /// </summary>
        private Boolean FindifConnectTo951(string strDeviceId)
        {
            Boolean bResult = false;

            string strSQLCmd = string.Format("SELECT * FROM iomapping WHERE source_device_id ='{0}'", EscapeSqlValue(strDeviceId));

            DataTable dt = da.GetInfoData(strSQLCmd).Tables[0];

            if (dt.Rows.Count > 0)
                bResult = true;

            return bResult;
        }

        /// <summary>
        /// Adds a socket-less channel entry for each mapping target, keyed by target_device_id, so
        /// AddIOPushIntoDB can stamp that target's entry with the event time.
        /// </summary>
        private void AddALLMappingCamera(string strDeviceId)
        {
            string strSQLCmd = string.Format("SELECT * FROM iomapping WHERE source_device_id ='{0}'", EscapeSqlValue(strDeviceId));

            DataTable dt = da.GetInfoData(strSQLCmd).Tables[0];

            for(int i=0; i<dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                AddNewSupportDeviceToList(dr["target_device_id"].ToString(), null, DateTime.Now, DateTime.Now, eCurrentIOStatus.Initializing.ToString(), null, "", false, true);
            }
        }

        /// <summary>
        /// Returns every mapping row for the device and channel. An empty channel matches only rows
        /// whose mapping_channel is the empty string.
        /// </summary>
        private DataTable DoFindMappingCamera(string strDeviceId, string strCh)
        {
            string strSQLCmd = string.Format("SELECT * FROM iomapping WHERE source_device_id ='{0}' AND mapping_channel='{1}'", EscapeSqlValue(strDeviceId), EscapeSqlValue(strCh));
            DataTable dt = da.GetInfoData(strSQLCmd).Tables[0];

            return dt;
        }

        /// <summary>
        /// Logs a status row for the first mapping target of this source and channel, with no
        /// snapshot, channel or IO name. When there is no mapping row, nothing is logged.
        /// </summary>
        private void UpdateMappingCamera(string strDeviceId, string strCh, string strStatus, DateTime dtEventTime)
        {
            string strSQLCmd = string.Format("SELECT * FROM iomapping WHERE source_device_id ='{0}' AND mapping_channel='{1}'", EscapeSqlValue(strDeviceId), EscapeSqlValue(strCh));

            DataTable dt = da.GetInfoData(strSQLCmd).Tables[0];
            
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];

                AddIOPushIntoDB(dr["target_device_id"].ToString(), strStatus, dtEventTime, "", "", "");
            }
        }

        /// <summary>
        /// Returns the body of a GET to the device, or "" on any failure, including a non-success
        /// status, for which GetResponse throws. The action and the extra arguments are added only
        /// when an action is given. strCGIArgs is appended as is, so action "get" with args
        /// "&amp;x=1" gives "?action=get&amp;x=1".
        /// </summary>
        public string GetResultFromConfigCGI(string strIp, string strPort, string strUserId, string strUserPw, string strCGICategory, string strCGIAction, string strCGIArgs)
        {
            string strResult = "";

            try
            {
                string strCGIArg = "";
                if (strCGIAction != "")
                {
                    strCGIArg = string.Format("?action={0}", strCGIAction);
                    if (strCGIArgs != "")
                        strCGIArg += strCGIArgs;
                }

                // Get Cgi Result
                string strData = string.Format("http://{0}:{1}@{2}:{3}/{4}{5}", strUserId, strUserPw, strIp, strPort, strCGICategory, strCGIArg);

                // The logged address leaves out the user name and password that strData carries.
                Debug.WriteLine(string.Format("90X - CGIUri:{0}", string.Format("http://{0}:{1}/{2}{3}", strIp, strPort, strCGICategory, strCGIArg)));

                HttpWebRequest httpRequest = (HttpWebRequest)HttpWebRequest.Create(strData);
                httpRequest.Method = "GET";
                // Credentials are given both in the address and as a NetworkCredential.
                // HttpWebRequest answers an authentication challenge with the latter.
                httpRequest.Credentials = new NetworkCredential(strUserId, strUserPw);
                HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();

                StreamReader sr = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8);
                strResult = sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("===== {0}", ex.Message));
                Debug.WriteLine(string.Format("===== {0}", ex.Source));
                Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
            }            

            return strResult;
        }     

        // Region - Traced for Support Push Command
        private void DoStopReceiverService()
        {
            // Case1 -Socket Monitor


            if (tSocketMonitor != null) 
                tSocketMonitor.Stop();

            // Channel entries never own a socket, so only device entries are closed. If an entry
            // has no socket yet, Close throws. That exception is logged and the loop moves on.
            for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
            {
                if (!lstCurrentIOPushDevice[i].bIsChannel)
                {
                    try
                    {
                        lstCurrentIOPushDevice[i].scPush.Close();
                        lstCurrentIOPushDevice[i].scPush = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                        Debug.WriteLine(ex.Source);
                        Debug.WriteLine(ex.StackTrace);
                    }
                }
            }

            lstCurrentIOPushDevice.Clear();
            lstCurrentIOPushDevice = new List<SuppportPushDevice>();
        }

        /// <summary>
        /// Queues a reader for device entries only. Channel entries are targets that get status
        /// stamps but have no connection of their own.
        /// </summary>
        private void DoStartReceiverService()
        {
            for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
            {
                if(!lstCurrentIOPushDevice[i].bIsChannel) 
                    CreateSingleDeviceSocket(lstCurrentIOPushDevice[i]);
            }
        }

        /// <summary>
        /// System.Timers.Timer repeats by default, so MonitorCameraSocket runs every iMiSecs
        /// milliseconds until stopped. A tick can start while an earlier one is still running.
        /// </summary>
        private void DoStartSocketMonitor(int iMiSecs)
        {
            tSocketMonitor = new System.Timers.Timer(iMiSecs);         // Hook up the Elapsed event for the timer.
            tSocketMonitor.Elapsed += tSocketMonitor_Elapsed;
            tSocketMonitor.Start();
        }

        private void DoStopSocketMonitor()
        {
            try
            {
                tSocketMonitor.Stop();
                tSocketMonitor.Close();
                tSocketMonitor = null;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.Source);
                Debug.WriteLine(ex.StackTrace);
            }
        }
        
        // Region - Push Service        
        private void CreateSingleDeviceSocket(SuppportPushDevice sp)
        {
            // Get Device Information
            DataRow drDeviceInfo = dtCurrentDevice.Rows.Find(sp.strDeviceId);
            // Find must succeed. An entry whose DeviceId is not a row of dtCurrentDevice throws
            // here, before any reader is queued.
            Debug.WriteLine(string.Format("===== Device IP -> {0}, Device Port -> {1}, Device Type -> {2} =====", drDeviceInfo["SourceIp"].ToString(), drDeviceInfo["SourcePort"].ToString(), drDeviceInfo["device_group_info"].ToString()));

            // Clear Status Content Before Connect
            Hashtable htStatusContent = new Hashtable();
            // The overload ignores an empty source, so strStatusSource stays as it was. Only the
            // table and bStart are reset before connecting.
            Boolean bStatusStart = false;
            UpdateSupportDeviceInList(sp.strDeviceId, htStatusContent, "", bStatusStart);
           
            // GetStatusMsg blocks for the life of the connection, so it runs on a pool thread. The
            // row and the entry travel through the state object as a two-item array.
            ThreadPool.QueueUserWorkItem(state =>
            {
                object[] tempArray = (object[])state;
                GetStatusMsg((DataRow)tempArray[0], (SuppportPushDevice)tempArray[1]);
            }, new object[] { drDeviceInfo, sp });
        }

        private void tSocketMonitor_Elapsed(object sender, ElapsedEventArgs e)
        {
            MonitorCameraSocket();
        }

        private void DoReboot90x(DataRow dr)
        {
        }

        private void MonitorCameraSocket()
        {
            if (iCheckRebootStatus == 5)
            {
                for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
                {
                    DataRow dr = dtCurrentDevice.Rows.Find(lstCurrentIOPushDevice[i].strDeviceId);

                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        DataRow tempArray = (DataRow)state;
                        DoReboot90x(tempArray);
                    }, dr);
                }
                
            }

            // Monitor Count
            int iMaxDevice = lstCurrentIOPushDevice.Count;
            int iOnline = 0;
            int iOffline = 0;
            int iError = 0;

            for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
            {
                if (!lstCurrentIOPushDevice[i].bIsChannel)
                {
                    Boolean bIsOnline = true;
                    DataRow dr = dtCurrentDevice.Rows.Find(lstCurrentIOPushDevice[i].strDeviceId);

                    // A device entry that has received no line for over 60 seconds has its socket
                    // disconnected and closed, scPush cleared, and a new reader queued. With the
                    // 20-second timer, a device silent since second 0 passes the ticks at 20, 40
                    // and 60 (60 is not over 60). It is reconnected at the 80-second tick.
                    if ((DateTime.Now.Subtract(lstCurrentIOPushDevice[i].dtSocketTime)).TotalSeconds > 60)
                    {
                        // Update control UI
                        UpdateMappingCamera(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), eCurrentIOStatus.Disconnected.ToString(), DateTime.Now);

                        bIsOnline = false;
                        iMaxDevice--;
                        iOffline++;

                        try
                        {
                            try
                            {
                                // Case1 -- Remote Connection
                                lstCurrentIOPushDevice[i].scPush.Disconnect(false);
                                lstCurrentIOPushDevice[i].scPush.Close();
                            }
                            catch (Exception)
                            {
                                // Case2 -- Local Window (DORSAZA - Remote)
                                bIsOnline = false;
                                UpdateMappingCamera(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), eCurrentIOStatus.Error.ToString(), DateTime.Now);
                                Debug.WriteLine(string.Format("90X Offline Status ===== Device Id -> {0}, Socket Close Error", dr["DeviceId"].ToString()));
                                iError++;
                                iOffline--;
                            }
                        }
                        finally
                        {
                            // scPush is cleared whether or not closing succeeded, so a later pass
                            // or Stop never touches the old socket again. The new reader sets it
                            // when it connects.
                            lstCurrentIOPushDevice[i].scPush = null;
                        }

                        if (lstCurrentIOPushDevice[i].scPush == null)
                        {
                            // Reconnects through GetStatusMsg directly, so unlike
                            // CreateSingleDeviceSocket it leaves htStatusContent and bStart as
                            // they were.
                            ThreadPool.QueueUserWorkItem(state =>
                            {
                                object[] tempArray = (object[])state;
                                GetStatusMsg((DataRow)tempArray[0], (SuppportPushDevice)tempArray[1]);
                            }, new object[] { dr, lstCurrentIOPushDevice[i] });
                        }
                    }
                    else
                    {
                        // Update control UI
                        UpdateMappingCamera(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), eCurrentIOStatus.Idle.ToString(), DateTime.Now);
                    }

                    if (!bIsOnline)
                        Debug.WriteLine(string.Format("===== Device Id -> {0} Status -> {1}", dr["DeviceId"].ToString(), bIsOnline));
                }
            }

            // Reboot count = 5
            iCheckRebootStatus += 1;                
        }

        /// <summary>
        /// Runs on a pool thread for one device. It connects to SourceIp and SourcePort and sends a
        /// PushVideoOn GET with Basic authentication. It then skips the status line and headers and
        /// hands each pushed line to StatusDataProcessor until the stream ends or an error occurs.
        /// The socket is disposed when the method returns, and reconnecting is left to
        /// MonitorCameraSocket.
        /// </summary>
        public void GetStatusMsg(DataRow dr, SuppportPushDevice sp)
        {               
            string ServerIP = dr["SourceIP"].ToString();
                                    
            // Handling Special Character
            string strTokenId = string.Format("{0}-{1}", dr["device_name"].ToString(), dr["DeviceId"].ToString());

            // The token is device_name, a dash and DeviceId, escaped for a query string so spaces
            // or & in a name cannot split the request. For example, name "Gate 1" with id 7 gives
            // TokenID=Gate%201-7.
            string strRequest = string.Format("/cgi-bin/user/HttpPushVideo.cgi?action=PushVideoOn&TokenID={0}", Uri.EscapeDataString(strTokenId));                 
            
            bool bIsResolveAddress = true;
            IPAddress[] ips = Dns.GetHostAddresses(dr["SourceIp"].ToString());
            // Only the first resolved address is used. A literal IP resolves to itself.
            IPAddress ip = ips[0];
            if(bIsResolveAddress)
            {
                // Get client IP Enpoint
                IPEndPoint ep = new IPEndPoint(ip, Convert.ToInt32(dr["SourcePort"].ToString()));

                // Create Socket
                using (Socket socket = new Socket(ep.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {                                 
                    try
                    {
                        // Connect to server position
                        sp.scPush = socket;
                        // scPush is set before connecting, so the monitor and StopReceiveIOTrigger
                        // can close this socket even while Connect or a read is blocked. A connect
                        // failure lands in the SocketException handler below.
                        socket.Connect(ep);

                        //# Send Request 
                        using (NetworkStream networkStream = new NetworkStream(socket))
                        {    
                            try
                            {
                                // The headers ask the device to close the connection when done.
                                // They carry user:password in Base64, encoded with the system
                                // default encoding. SendRequest also consumes the response status
                                // line.
                                SendRequest(networkStream, new List<string>                                 
                                {                                     
                                    "GET " + strRequest + " HTTP/1.1",                                     
                                    "Host: " + ServerIP,                                    
                                    "Authorization: Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(string.Format("{0}:{1}", dr["SourceUserId"].ToString(), dr["SourceUserPw"].ToString()))),                                 
                                    "Connection: Close",                                 
                                    "Accept-Encoding: gzip",                             
                                });                          
                
                                // Get Response Header
                                Dictionary<string, string> headers = new Dictionary<string, string>();                                 
                                // A suffix counter for repeated header names. A second Set-Cookie
                                // is stored as Set-Cookie1 and a third as Set-Cookie2, so
                                // Dictionary.Add never meets a duplicate key.
                                int iTemp=1;

                                while (true)                                
                                {                                    
                                    string tempData = ReadLine(networkStream);                                    
                                    if (tempData.Length == 0)
                                    {                                        
                                        break;                                    
                                    }                                     

                                    int colon = tempData.IndexOf(':');     
                                    // Each header is split at its first colon, and the value
                                    // starts two characters later to skip the colon and the space
                                    // after it. An empty line ends the header block.
                                    if(!headers.ContainsKey(tempData.Substring(0, colon)))
                                        headers.Add(tempData.Substring(0, colon), tempData.Substring(colon + 2));                                    
                                    else
                                    {
                                        headers.Add(tempData.Substring(0, colon)+iTemp.ToString(), tempData.Substring(colon + 2));
                                        iTemp = iTemp + 1;
                                    }
                                }

                                // Get Response Body data     
                                while (true)
                                {
                                    // Each line after the headers is one push message, such as
                                    // key=value. A null from ReadLine means the device closed the
                                    // stream.
                                    string tempData = ReadLine(networkStream);
                                    {
                                        if (tempData == null)
                                            break;

                                        Debug.WriteLine(string.Format("Receive 90X push Msg ==> {0} Time : {1}", tempData, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                                        StatusDataProcessor(tempData, dr);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine(string.Format("===== {0}", ex.Message));
                                Debug.WriteLine(string.Format("===== {0}", ex.Source));
                                Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
                            }
                        } 
                    }
                    catch (SocketException ex)
                    {
                        Debug.WriteLine(string.Format("===== {0}", ex.Message));
                        Debug.WriteLine(string.Format("===== {0}", ex.Source));
                        Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
                    }
                }                
            }
        }

        /// <summary>
        /// Writes each request line followed by the two-byte line end, then one more line end to
        /// close the header block as HTTP requires. It then reads one response line, the status
        /// line, and discards it, so the caller's header loop starts at the first header.
        /// </summary>
        static void SendRequest(Stream stream, IEnumerable<string> request)     
        {         
            // Send Cmd          
            var eol = new byte[] { 13, 10 };      
            foreach(var line in request)     
            {         
                var lineBytes = Encoding.ASCII.GetBytes(line);
                stream.Write(lineBytes, 0, lineBytes.Length);
                stream.Write(eol, 0, 2);     
            }      
            stream.Write(eol, 0, 2);

            // Get Response            
            string tempData = ReadLine(stream);
        }

        /// <summary>
        /// Reads one byte at a time until byte 10, drops every byte 13, and decodes the rest as
        /// ASCII. For example, the bytes for "ab" followed by 13 and 10 give "ab". A bare 13, 10
        /// gives "", which the caller treats as the end of the headers. At end of stream it returns
        /// null, and any bytes already read for an unfinished line are discarded.
        /// </summary>
        static string ReadLine(Stream stream)     
        {         
            var data = new List<byte>();         
            while(true)         
            {             
                var ic = stream.ReadByte();             
                if(ic == -1)             
                {                 
                    return null;             
                }             
                if(ic == 10)             
                {                 
                    break;             
                }             
                if(ic == 13)             
                    continue;

                data.Add((byte)ic);         
            }         
            return Encoding.ASCII.GetString(data.ToArray());     
        }

        /// <summary>
        /// Handles one pushed line for the device whose row is drInfo, and every line refreshes
        /// dtSocketTime. A key=value line whose key is already in the entry's table first triggers
        /// SaveRegularStatusDataToDB on what was collected. While bStart is set, the pair is then
        /// stored, and a table holding data.registerid is saved after each stored line. Exceptions,
        /// including a device id with no entry, are only logged.
        /// </summary>
        private void StatusDataProcessor(string strData, DataRow drInfo)
        {
            try
            {
                SuppportPushDevice device = lstCurrentIOPushDevice.Find(p => p.strDeviceId == drInfo["DeviceId"].ToString());
                
                // Update Total Socket Time
                UpdateSupportDeviceInList(drInfo["DeviceId"].ToString(), DateTime.Now);

                // The stamp is appended to a Start value, so "HttpPushVideo=Start" is stored as
                // Start plus a yyyy-MM-dd-HH-mm-ss-ffff stamp and differs on each message.
                // SaveRegularStatusDataToDB removes the Start text again.
                string strDateTimeTag = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff");

                // Check if start receiving data
                if (strData == strStatusStartMsg)                
                {
                    // The Start line also goes through the split below and is stored under
                    // HttpPushVideo, since bStart is now set.
                    device.bStart = true;                    
                }
                
                // Check if it's keep alive msg before start                
                if (strData == strStatusKeepLiveMsg)                
                {
                    // Collection stops on Alive, so the Alive line itself is not stored, and
                    // neither is any field that arrives before the next Start.
                    device.bStart = false;
                }

                // Start to store data
                string[] strEventArray = strData.Split('=');
                // Only the text between the first and second '=' is kept as the value. Lines
                // without '=' only refresh the socket time.
                if (strEventArray.Length > 1)
                {
                    // Add Date time Tag

                    if (strEventArray[1] == "Start")
                        strEventArray[1] = strEventArray[1] + strDateTimeTag;

                    // Check if current msg equal status key
                    if (device.htStatusContent.ContainsKey(strEventArray[0]))
                    {
                        // Execute --> Save to DB               
                        SaveRegularStatusDataToDB(drInfo);
                    }

                    // Save data to list
                    if (device.bStart)
                    {
                        // Device Information                                                                                                       

                        if (strEventArray.Length > 1)
                        {
                            // The raw lines are also kept in strStatusSource, one per line.
                            device.strStatusSource = device.strStatusSource + strData + Environment.NewLine;

                            // A trailing & is dropped, so "data.channel=2&" stores data.channel as
                            // "2".
                            if (strEventArray[1].EndsWith("&"))
                                strEventArray[1] = strEventArray[1].Remove(strEventArray[1].Length - 1, 1);

                            // A later line with the same key overwrites the earlier value.
                            if (!device.htStatusContent.ContainsKey(strEventArray[0]))
                                device.htStatusContent.Add(strEventArray[0], strEventArray[1]);
                            else
                            {
                                device.htStatusContent[strEventArray[0]] = strEventArray[1];
                            }

                            // Check if DI
                            if (device.htStatusContent.ContainsKey("data.registerid"))
                                SaveRegularStatusDataToDB(drInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string.Format("===== {0}", ex.Message));
                Debug.WriteLine(string.Format("===== {0}", ex.Source));
                Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
            }  
        }

        /// <summary>
        /// Sends two commands for the row: first "34", then the preset number minus one, so
        /// preset_id "3" sends "2". A null row does nothing, and any exception is only logged.
        /// </summary>
        private string DoTriggerPTZPreset(DataRow dr, string strPresetId)
        {
            string strSnap = "";

            try
            {
                if (dr != null)
                {
                    Debug.WriteLine(string.Format("===== Control 90X push Msg PTZ Stop : IP -> {0}, Port -> {1}, Time -> {2} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                    opl.ExecDeviceCmd(dr, "34");
                    // A non-numeric preset id throws here, after the first command was already
                    // sent.
                    strPresetId = (System.Convert.ToInt32(strPresetId) - 1).ToString();
                    Debug.WriteLine(string.Format("===== Control 90X push Msg PTZ Preset : IP -> {0}, Port -> {1}, Preset -> {2}, Time -> {3} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), strPresetId, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                    opl.ExecDeviceCmd(dr, strPresetId);
                    Debug.WriteLine(string.Format("===== Control 90X push Msg PTZ End : IP -> {0}, Port -> {1}, Time -> {2} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.Source);
                Debug.WriteLine(ex.StackTrace);
            }

            return strSnap;
        }

        /// <summary>
        /// Acts only once the collected table holds data.registerid and data.trigger_type "DI".
        /// Anything else is left in place for later lines. For a DI message it decodes the title
        /// and body and finds the first iomapping row for the source device and channel. It then
        /// snapshots the target, moves it to the mapped preset, logs the event under the target,
        /// and empties the entry's buffers.
        /// </summary>
        private void SaveRegularStatusDataToDB(DataRow dr)
        {                                   
            // Save to DB
            // Case 1 -- DI
            SuppportPushDevice device = lstCurrentIOPushDevice.Find(p => p.strDeviceId == dr["DeviceId"].ToString());
                       
            if (device.htStatusContent.ContainsKey("data.registerid"))
            {                
                if (device.htStatusContent.ContainsKey("data.trigger_type"))
                {
                    if (device.htStatusContent["data.trigger_type"].ToString() == "DI")
                    {
                        string strEvent = device.htStatusContent["HttpPushVideo"].ToString().Replace("Start", "");

                        string strMsg = "IO Trigger";
                        if (device.htStatusContent.ContainsKey("data.title"))
                        {
                            // The value holds '_' where Base64 has '=', because a real '=' would
                            // have been cut off by the split in StatusDataProcessor. The '=' is
                            // put back before decoding, so "QQ__" becomes "QQ==" and decodes to
                            // "A".
                            string strBase64 = device.htStatusContent["data.title"].ToString().Replace('_', '=');
                            try
                            {
                                // The decoded bytes are read with Encoding.Default, so non-ASCII
                                // text depends on the runtime's default encoding. Invalid Base64
                                // falls back to a fixed message.
                                strMsg = Encoding.Default.GetString(Convert.FromBase64String(strBase64));
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine(ex.Message);
                                Debug.WriteLine(ex.Source);
                                Debug.WriteLine(ex.StackTrace);
                                strMsg = "Status Changed Message";
                            }
                        }

                        string strMsgBody = "Msg Body";
                        if (device.htStatusContent.ContainsKey("data.msg_body"))
                        {
                            string strBase64 = device.htStatusContent["data.msg_body"].ToString().Replace('_', '=');
                            try
                            {
                                strMsgBody = Encoding.Default.GetString(Convert.FromBase64String(strBase64));
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine(ex.Message);
                                Debug.WriteLine(ex.Source);
                                Debug.WriteLine(ex.StackTrace);
                                strMsgBody = "Msg Body Changed Message";
                            }
                        }


                        // An empty decoded title skips the lookup and logging, and the buffers
                        // below are still cleared.
                        if (strMsg != "")
                        {
                            // Get Sokcet Channel
                            string strCh = "";
                            // Without data.channel, the lookup uses an empty channel.
                            if(device.htStatusContent.ContainsKey("data.channel"))
                                strCh = device.htStatusContent["data.channel"].ToString();

                            Debug.WriteLine(string.Format("===== Start 90X push Msg Processor : IP -> {0}, Port -> {1}, Channel -> {2}, Time -> {3} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), strCh, DateTime.Now));
                            Debug.WriteLine(string.Format("===== Start 90X push Msg Processor : Msg Body -> {0} =====", strMsgBody));

                            // Query Control Command
                            DataTable dt = DoFindMappingCamera(dr["device_id"].ToString(), strCh);
                            // Only the first iomapping row for this device and channel is used. A
                            // channel without one logs nothing, and its message is cleared for the
                            // next.
                            if (dt.Rows.Count == 0)
                            {
                                device.bStart = false;
                                device.strStatusSource = "";
                                device.htStatusContent = new Hashtable();
                                return;
                            }
                            string strPresetId = dt.Rows[0]["preset_id"].ToString();
                            string strAlarmOut = dt.Rows[0]["alarm_out"].ToString();
                            string strDigitalOut = dt.Rows[0]["digital_out"].ToString();
                            string strTargetDeviceId = dt.Rows[0]["target_device_id"].ToString();
                            string strTargetIOId = dt.Rows[0]["target_io_device_id"].ToString();
                            string strSoucreDeviceId = dt.Rows[0]["source_device_id"].ToString();

                            string strIOName = dt.Rows[0]["io_name"].ToString();

                            // Collection stops here, so later lines are not mixed into this
                            // message. The table is still read for fire_time below.
                            device.bStart = false;

                            DateTime dtTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                            // data.fire_time is read as seconds after the Unix epoch, with no
                            // time-zone conversion, so "90" gives the epoch plus 90 seconds. A
                            // missing or non-numeric value throws, and StatusDataProcessor logs
                            // it.
                            DateTime dtSystime = dtTime.AddSeconds( Convert.ToDouble(device.htStatusContent["data.fire_time"].ToString()));

                            // A target id of "0" skips the snapshot, the preset and the logging.
                            if (strTargetDeviceId != "0")
                            {
                                DataRow drTarget =null;
                                string strSnap = "";

                                // The direct camera table wins when an id is in both tables. If
                                // neither has it, drTarget stays null and DoTriggerPTZPreset does
                                // nothing with it.
                                if(dtDirectPTZDevice.Rows.Contains(strTargetDeviceId))
                                    drTarget = dtDirectPTZDevice.Rows.Find(strTargetDeviceId);

                                if (drTarget == null)
                                {
                                    if (dtPTZDevice.Rows.Contains(strTargetDeviceId))
                                        drTarget = dtPTZDevice.Rows.Find(strTargetDeviceId);
                                }

                                Debug.WriteLine(string.Format("===== Snapshot 90X push Msg Start : IP -> {0}, Port -> {1}, Time -> {2} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                                strSnap = sl.GetSnapshotDataFromConfigCGI(drTarget, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff"));
                                // A mapped preset (preset_id 0 is none) turns the camera to it.
                                if (strPresetId != "0")
                                    DoTriggerPTZPreset(drTarget, strPresetId);
                                Debug.WriteLine(string.Format("===== Snapshot 90X push Msg End : IP -> {0}, Port -> {1}, Time -> {2} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                                Debug.WriteLine(string.Format("===== Start 90X push Msg Save to DB : IP -> {0}, Port -> {1}, Channel -> {2} Time-> {3} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), strCh, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                                
                                // The event is logged under the target camera's id.
                                // AddIOPushIntoDB reads name and location from dtCurrentDevice, so
                                // a target that is not a row there is not logged.
                                AddIOPushIntoDB(strTargetDeviceId, strMsg, dtSystime, strSnap, strCh, strIOName);

                                Debug.WriteLine(string.Format("===== End 90X push Msg Save to DB : IP -> {0}, Port -> {1}, Channel -> {2} Time -> {3} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), strCh, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
                            }
                        }

                        // Pure Receive IO Msg
                        device.strStatusSource = "";
                        // The raw text and the table are emptied after every DI message, whether
                        // or not a target was found.
                        device.htStatusContent.Clear();
                        device.htStatusContent = new Hashtable();
                    }
                }
            }
        }        
    }
}
