/*
 * Watches video recorders that push status messages over HTTP and records their state changes in
 * privilege_push_device_status. StartHealthyCheck loads the enabled devices from the database and
 * probes each recorder's Login.cgi for HTTP-PUSH=YES. Supported recorders and their channel rows
 * go into lstCurrentPushDevice. One thread-pool reader per recorder then sends a GET to
 * HttpPushVideo.cgi and passes every body line to StatusDataProcessor, which gathers the lines
 * from a Start marker to data.registerid and stores them as one mapped event row. A 20-second
 * timer records Online, Offline or Error for each recorder and its channels, reconnects recorders
 * silent for over 60 seconds, and rereads the device list to probe new devices and drop removed
 * ones.
 */
#define DEBUG

using DataAccessLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using System.Globalization;
using System.Threading;
using System.Text;

namespace CMS.Utility
{
    public class HealthyCheck
    {
        #region Variable - Common
        /// <summary>
        /// Set to true at the end of StartHealthyCheck, once the probe, the readers and the timer
        /// have been started; nothing shown sets it back to false.
        /// </summary>
        public bool bIsReady = false;
        /// <summary>
        /// Database helper used for every query and insert; results of GetInfoData are read through
        /// Tables[0].
        /// </summary>
        private MySQL_DataAccess da = new MySQL_DataAccess();
        /// <summary>
        /// Positions match the eDeviceStatus values. CheckStatusMapping reads the entries from
        /// Video_Loss on through those values, so reordering either list changes which event a
        /// phrase maps to.
        /// </summary>
        string[] arrNVRStatus = {   "Initializing",
                                    "ONLINE",
                                    "OFFLINE",
                                    "LOST !!",
                                    "CONNECTED",
                                    "YOUR MACHINE OCCUR KEY UNLOCK",
                                    "YOUR MACHINE OCCUR KEY LOCK",
                                    "YOUR MACHINE OCCUR HDD FULL",
                                    "YOUR MACHINE OCCUR HDD ERROR",
                                    "LOGIN FROM NETWORK",
                                    "LAN PORT LOST SIGNAL",
                                    "LAN PORT PLUGIN",
                                    "WAN PORT LOST SIGNAL",
                                    "WAN PORT PLUGIN",
                                    "UPS",
                                    "YOUR MACHINE OCCUR SYSTEM ERROR"};
        /// <summary>
        /// The names double as stored status text once ToString() underscores become spaces, e.g.
        /// HDD_Full is written as "HDD Full"; Initializing also serves CheckStatusMapping as its
        /// no-match marker.
        /// </summary>
        public enum eDeviceStatus
        {
            Initializing,
            Online,
            Offline,
            Video_Loss,
            Video_Recover,
            Key_Uulock,
            Key_Lock,
            HDD_Full,
            HDD_Issue,
            NET_Login,
            LAN_Port_Loss,
            LAN_Port_Plugin,
            WAN_Port_Loss,
            WAN_Port_Plugin,
            Power_Loss,
            Error
        }

        /// <summary>
        /// Exact body lines a recorder pushes: the Start line makes StatusDataProcessor begin
        /// gathering fields, and the Alive line stops gathering without adding anything.
        /// </summary>
        private static string strStatusStartMsg = "HttpPushVideo=Start";
        private static string strStatusKeepLiveMsg = "HttpPushVideo=Alive";
        /// <summary>
        /// Guards MonitorCameraList so that a timer tick firing while the previous refresh is still
        /// running skips the refresh instead of running a second one alongside it.
        /// </summary>
        private bool bIsChecking = false;
        #endregion

        #region Variable - Push Device
        /// <summary>
        /// Last device list read from the database, keyed on DeviceId so that Rows.Find and
        /// Rows.Contains work; every lookup of a device's address, port or type goes through it.
        /// </summary>
        private DataTable dtCurrentDevice;
	    /// <summary>
	    /// Holds one entry per push-capable recorder (bIsChannel false, owns scPush) plus one entry
	    /// per other channel row of that recorder (bIsChannel true, never given a socket).
	    /// </summary>
	    private List<SuppportPushDevice> lstCurrentPushDevice;
	    private System.Timers.Timer tSocketMonitor;
	    /// <summary>
	    /// Ids that were probed and found not to push; GetDiffRecords counts them as known so they
	    /// are not probed again on every tick. Entries are only ever added.
	    /// </summary>
	    private List<string> lstNotSupportDevice;
        #endregion

        #region Public Method

        /// <summary>
        /// Order matters: the table must be loaded before probing, because probing and
        /// CreateSingleDeviceSocket look rows up in it, and the list must be filled before
        /// DoStartReceiverService walks it to start readers.
        /// </summary>
        public void StartHealthyCheck()
        {
            lstCurrentPushDevice = new List<SuppportPushDevice>();
            lstNotSupportDevice = new List<string>();
            dtCurrentDevice = GetSupportPushDevice();
            this.ResetTableDeviceInfo();

            this.GetPushSupportCamera();
            this.DoStartReceiverService();
            // 20000 ms between checks; combined with the 60 s silence limit in
            // MonitorCameraSocket, a silent recorder is marked Offline on the first tick that
            // comes more than 60 s after its last line.
            this.DoStartSocketMonitor(20000);

            bIsReady = true;
        }

        /// <summary>
        /// Reads every enabled avmediaserver row together with its device, group and location
        /// details; the LEFT JOINs keep rows that lack a mapping, and IFNULL turns a missing area,
        /// floor or building into 0 and an empty name.
        /// </summary>
        private DataTable GetSupportPushDevice() {
            DataTable dt = new DataTable();
            // INET_ATON sorts rows by numeric address, so an address ending in .9 comes before one
            // ending in .10, and rows at the same address follow SysId.
            string strSql = string.Format(@"SELECT A.DeviceId, A.SourceIp, A.SourcePort, A.SourceUserId, A.SourceUserPw, A.SourceCh, A.ScaledSourceCh, " +
                                                    @"B.device_id, B.device_name, B.device_group_id, D.device_group_info, D.is_NVR, D.is_DVR, " +
                                                    @"IFNULL(F.area_id, 0) AS area_id, IFNULL(F.area_name, '') AS area_name, " +
                                                    @"IFNULL(G.floor_id, 0) AS floor_id, IFNULL(G.floor_name, '') AS floor_name, " +
                                                    @"IFNULL(H.building_id, 0) AS building_id, IFNULL(H.building_name, '') AS building_name " +
                                            @"FROM avmediaserver AS A " +
                                            @"LEFT JOIN privilege_device AS B ON A.DeviceId = B.device_id " +
                                            @"LEFT JOIN privilege_device_additional AS C ON A.DeviceId = C.device_id " +
                                            @"LEFT JOIN privilege_device_group AS D ON B.device_group_id = D.device_group_id " +
                                            @"LEFT JOIN privilege_device_area_mapping AS E ON E.device_id = A.DeviceId " +
                                            @"LEFT JOIN privilege_area AS F ON F.area_id = E.area_id " +
                                            @"LEFT JOIN privilege_floor AS G ON G.floor_id = F.floor_id " +
                                            @"LEFT JOIN privilege_building AS H ON G.building_id = H.building_id " +
                                            @"WHERE A.FlagEnabled='1' " +
                                            @"ORDER BY INET_ATON(A.SourceIp), A.SysId ASC ");
            dt = da.GetInfoData(strSql).Tables[0];
            // Rows.Find and Rows.Contains need this key; setting it throws ArgumentException if
            // the joins yield two rows with the same DeviceId, for example a device mapped to two
            // areas.
            dt.PrimaryKey = new DataColumn[] { dt.Columns["DeviceId"] };
            return dt;
        }

        /// <summary>
        /// Stops the timer, closes the recorder sockets and empties the list; dtCurrentDevice and
        /// lstNotSupportDevice are left as they are.
        /// </summary>
        public void StopHealthyCheck() {
            this.DoStopReceiverService();
        }

        private void ResetTableDeviceInfo()
        {
        }

        /// <summary>
        /// Doubles backslashes and single quotes so a value stays inside its quoted MySQL literal,
        /// e.g. it's becomes it''s; null is returned as is, and string.Format then writes it as an
        /// empty string.
        /// </summary>
        private static string EscapeSql(string strValue)
        {
            if (strValue == null) return strValue;
            return strValue.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// With bNeedCheckifExist, the insert is skipped when the device's latest row has the same
        /// status and user_name "none", so periodic reports add a row only on change; the list takes
        /// the status either way. The time uses
        /// the invariant "yyyy/MM/dd HH:mm:ss" form, so regional settings cannot change its
        /// separators.
        /// </summary>
        private void AddPushStatusIntoDB(string strDeviceId, string strStatus, DateTime dtEventTime, bool bNeedCheckifExist, string strUserName)
        {
            bool bIsAdd = true;
            string strSql = "";

            if (bNeedCheckifExist)
            {
                // Newest row for the device by status_time; when the device has no row yet, the
                // insert goes ahead.
                strSql = string.Format("SELECT status, user_name FROM privilege_push_device_status WHERE device_id='{0}' ORDER BY status_time DESC LIMIT 0, 1", EscapeSql(strDeviceId));
                DataTable dt = da.GetInfoData(strSql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    // A latest row carrying a real user name never suppresses the next insert. The
                    // periodic callers pass Online, Offline, Error and Initializing, which contain
                    // no underscore, so the stored text equals strStatus and this comparison can
                    // match.
                    if ((dr["status"].ToString() == strStatus) && (dr["user_name"].ToString() == "none"))
                        bIsAdd = false;
                }
            }

            //insert into db
            if (bIsAdd)
            {
                // Underscores in the status become spaces in the stored text; periodic reports
                // pass the user name none, and events pass the name taken from their title.
                strSql = string.Format(@"INSERT INTO privilege_push_device_status (device_id, status, status_time, user_name)
                                            VALUES ('{0}', '{1}', '{2}', '{3}')", EscapeSql(strDeviceId), EscapeSql(strStatus.Replace('_', ' ')), dtEventTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo), EscapeSql(strUserName));
                da.AddInfoData(strSql);
            }

            //Update Device Status
            if (lstCurrentPushDevice.Where(t => t.strDeviceId == strDeviceId).Count() > 0)
            {
                this.UpdateSupportDeviceInList(strDeviceId, dtEventTime, strStatus);
            }
        }

        /// <summary>
        /// Appends without looking for an existing id: DoGetPushSupportByInfo checks the recorder
        /// id before calling, while channel rows are added without a check.
        /// </summary>
        private void AddNewSupportDeviceToList(string strDeviceId, Socket scPush, DateTime dtSocket, DateTime dtStatus, string strStatus, Hashtable htStatusContent, string strStatusSource, bool bStatusStart, bool bIsChannel)
        {
            SuppportPushDevice spd = new SuppportPushDevice();
            spd.strDeviceId = strDeviceId;
            spd.scPush = scPush;
            spd.dtSocketTime = dtSocket;
            spd.dtEventTime = dtStatus;
            spd.strStatus = strStatus;
            spd.htStatusContent = htStatusContent;
            spd.strStatusSource = strStatusSource;
            spd.bStart = bStatusStart;
            spd.bIsChannel = bIsChannel;
            
            this.lstCurrentPushDevice.Add(spd);
        }

        /// <summary>
        /// When the id is absent, Find returns null and Remove(null) finds nothing to remove, so
        /// the call has no effect.
        /// </summary>
        private void DeleteSupportDeviceFromList(string strDeviceId) {
            var deviceToRemove = lstCurrentPushDevice.Find(p => p.strDeviceId == strDeviceId);
            lstCurrentPushDevice.Remove(deviceToRemove);
        }

        /// <summary>
        /// Sets the event time and, unless strStatus is empty, the status. The id must be in the
        /// list, because a null result from Find makes the assignment throw NullReferenceException;
        /// the other overloads share this precondition.
        /// </summary>
        private void UpdateSupportDeviceInList(string strDeviceId, DateTime dtStatus, string strStatus)
        {
            SuppportPushDevice spd = this.lstCurrentPushDevice.Find(p => p.strDeviceId == strDeviceId);
                spd.dtEventTime = dtStatus;
                if (strStatus != "") spd.strStatus = strStatus;
        }

        /// <summary>
        /// Refreshes dtSocketTime, the timestamp that MonitorCameraSocket ages against its 60 s
        /// limit; StatusDataProcessor calls this for every received line.
        /// </summary>
        private void UpdateSupportDeviceInList(string strDeviceId, DateTime dtSocket)
        {
            SuppportPushDevice spd = this.lstCurrentPushDevice.Find(p => p.strDeviceId == strDeviceId);
                spd.dtSocketTime = dtSocket;
        }

        /// <summary>
        /// Copies only the given fields, skipping a null socket or table and empty strings; in this
        /// overload dtStatus goes into dtSocketTime rather than dtEventTime.
        /// </summary>
        private void UpdateSupportDeviceInList(string strDeviceId, Socket scPush, DateTime dtStatus, string strStatus, Hashtable htStatusContent, string strStatusSource, bool bStatusStart)
        {
            SuppportPushDevice spd = this.lstCurrentPushDevice.Find(p => p.strDeviceId == strDeviceId);
            if (scPush != null) spd.scPush = scPush;

                spd.dtSocketTime = dtStatus;
                if (strStatus != "") spd.strStatus = strStatus;
                if (htStatusContent != null) spd.htStatusContent = htStatusContent;
                if (strStatusSource != "") spd.strStatusSource = strStatusSource;
                spd.bStart = bStatusStart;
        }

        /// <summary>
        /// Called before each connect to give the entry a fresh, empty field table and to clear
        /// bStart, so a new stream does not continue a half-read message; an empty source string
        /// leaves strStatusSource unchanged.
        /// </summary>
        private void UpdateSupportDeviceInList(string strDeviceId, Hashtable htStatusContent, string strStatusSource, bool bStatusStart)
        {
            SuppportPushDevice spd = this.lstCurrentPushDevice.Find(p => p.strDeviceId == strDeviceId);
            if (htStatusContent != null) spd.htStatusContent = htStatusContent;
            if (strStatusSource != "") spd.strStatusSource = strStatusSource;
            spd.bStart = bStatusStart;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers see later changes made by the timer
        /// and the readers; after StopHealthyCheck the class holds a new list, and a reference
        /// taken earlier keeps the cleared old one.
        /// </summary>
        public List<SuppportPushDevice> GetCurrentStatus()
        {
            return this.lstCurrentPushDevice;
        }

        /// <summary>
        /// The table must have a primary key on DeviceId, as GetSupportPushDevice gives it, because
        /// the device is found with Rows.Find. The timer is stopped first so no tick swaps the
        /// table or list during the probe, and a new 20 s timer is started afterwards.
        /// </summary>
        public void AddNewDeviceToHC(DataTable dt, string strDeviceId)
        {
            this.DoStopSocketMonitor();

            this.ReplaceCurrentDBInHCList(dt);

            // The device has to probe as push-capable; otherwise the Find below returns null and
            // CreateSingleDeviceSocket fails on it.
            this.DoGetPushSupportByInfo(dtCurrentDevice.Rows.Find(strDeviceId));
            this.CreateSingleDeviceSocket(lstCurrentPushDevice.Find(p => p.strDeviceId == strDeviceId));

            this.DoStartSocketMonitor(20000); 
        }

        /// <summary>
        /// Only swaps the table. MonitorCameraSocket then skips the device because Find finds no
        /// row, and its list entry and socket stay until a tick's MonitorCameraList no longer finds
        /// the id in the database and calls RemoveDeviceFromList.
        /// </summary>
        public void RemoveDeviceFromHC(DataTable dt, string strDeviceId)
        {
            this.ReplaceCurrentDBInHCList(dt);
        }

        /// <summary>
        /// Replaces the reference only; later Rows.Find calls depend on the new table having its
        /// DeviceId primary key.
        /// </summary>
        private void ReplaceCurrentDBInHCList(DataTable dt)
        {
            dtCurrentDevice = dt;
        }
        #endregion

        #region Private Method
        // Check if support push.
        private void GetPushSupportCamera()
        {
            // Clearing first makes a repeated call start from an empty list, because
            // DoGetPushSupportByInfo skips ids that are already present.
            this.lstCurrentPushDevice.Clear();
            for (int i = 0; i < dtCurrentDevice.Rows.Count; i++)
            {
                // A failure on one row is logged and the loop moves on, so one bad device does not
                // stop the remaining devices from being probed.
                try
                {
                    DataRow drTarget = dtCurrentDevice.Rows[i];
                    this.DoGetPushSupportByInfo(drTarget);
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
        /// Returns true only for an NVR or DVR row whose scaled channel is /ch0 and whose Login.cgi
        /// reply has an HTTP-PUSH= line with the value YES. That row becomes a recorder entry and
        /// its other channel rows become channel entries. Every other outcome, including an id
        /// already in the list, returns false and adds the id to lstNotSupportDevice.
        /// </summary>
        private bool DoGetPushSupportByInfo(DataRow drTarget)
        {
            bool bIsSupport = false;
            DataRow dr = drTarget;
            // The lookup uses device_id, while the entry is stored under DeviceId; both hold the
            // same value when the privilege_device join matched.
            if (lstCurrentPushDevice.Where(t => t.strDeviceId == dr["device_id"].ToString()).Count() == 0)
            {
                bool bNeedTrace = true;
                if (dr["is_NVR"].ToString() == "1" || dr["is_DVR"].ToString() == "1")
                {
                    // Each channel of a recorder is its own row, and only the /ch0 row is probed,
                    // so a recorder is asked once rather than once per channel.
                    if (dr["scaledSourceCh"].ToString() != "/ch0") bNeedTrace = false;
                }

                if (bNeedTrace)
                {
                    string strResult = GetResultFromConfigCGI(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), dr["SourceUserId"].ToString(), dr["SourceUserPw"].ToString(), "/cgi-bin/guest/Login.cgi", "", "");
                    if (strResult != "")
                    {
                        // The reply is scanned line by line, and the first line containing
                        // HTTP-PUSH= decides and ends the search; e.g. HTTP-PUSH=YES adds the
                        // recorder, while HTTP-PUSH=NO only breaks out.
                        string[] arrResult = strResult.Split('\n');
                        if (dr["is_NVR"].ToString() == "1" || dr["is_DVR"].ToString() == "1")
                        {
                            for (int i = 0; i < arrResult.Length; i++)
                            {
                                if (arrResult[i].Contains("HTTP-PUSH="))
                                {
                                    string strIsSupport = arrResult[i].Split('=')[1];
                                    if (strIsSupport == "YES")
                                    {
                                        this.AddNewSupportDeviceToList(dr["DeviceId"].ToString(), null, DateTime.Now, DateTime.Now, eDeviceStatus.Initializing.ToString(), null, "", false, false);
                                        AddALLChannelInfoByNVRInfo(dr["SourceIp"].ToString(), dr["SourcePort"].ToString());
                                        bIsSupport = true;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (!bIsSupport) lstNotSupportDevice.Add(dr["device_id"].ToString());
            return bIsSupport;
        }

        /// <summary>
        /// Adds a channel entry for every other channel row (SourceCh not /ch0) at the same address
        /// and port, in SysId order, and records Initializing for each channel unless that is
        /// already its latest status.
        /// </summary>
        private void AddALLChannelInfoByNVRInfo(string strIP, string strPort)
        {
            string strSql = string.Format(@"SELECT DeviceId FROM avmediaserver WHERE SourceIp ='{0}' AND SourcePort='{1}' AND SourceCh !='/ch0' ORDER BY Sysid ASC", EscapeSql(strIP), EscapeSql(strPort));
            DataTable dt = da.GetInfoData(strSql).Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                this.AddNewSupportDeviceToList(dr["DeviceId"].ToString(), null, DateTime.Now, DateTime.Now, eDeviceStatus.Initializing.ToString(), null, "", false, true);
                this.AddPushStatusIntoDB(dr["DeviceId"].ToString(), eDeviceStatus.Initializing.ToString(), DateTime.Now, true, "none");
            }
        }

        /// <summary>
        /// Copies a recorder's status to each of its channel rows in the database;
        /// AddPushStatusIntoDB also updates those channel entries in the list, and an unchanged
        /// latest status adds no row.
        /// </summary>
        private void UpdateALLChannelInfoByNVRInfo(string strIP, string strPort, string strStatus, DateTime dtEventTime)
        {
            string strSql = string.Format(@"SELECT DeviceId FROM avmediaserver WHERE SourceIp ='{0}' AND SourcePort='{1}' AND SourceCh !='/ch0'", EscapeSql(strIP), EscapeSql(strPort));
            DataTable dt = da.GetInfoData(strSql).Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                this.AddPushStatusIntoDB(dr["DeviceId"].ToString(), strStatus, dtEventTime, true, "none");
            }
        }

        /// <summary>
        /// Sends a GET to the category path plus an optional ?action=...&amp;args suffix and
        /// returns the whole body read as UTF-8. Any failure, such as a refused connection or an
        /// error status thrown by GetResponse, is logged and gives an empty string, which callers
        /// treat as no answer.
        /// </summary>
        public string GetResultFromConfigCGI(string strIp, string strPort,
                                                 string strUserId, string strUserPw,
                                                 string strCGICategory,
                                                 string strCGIAction, string strCGIArgs)
        {
            string strResult = "";
            try
            {
                string strCGIAll = "";
                // With an empty action the args are ignored and nothing is appended; e.g. action
                // Get with args x=1 appends ?action=Get&x=1.
                if (strCGIAction != "")
                    strCGIAll = String.Format("?action={0}&{1}", strCGIAction, strCGIArgs);

                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(String.Format("http://{0}:{1}@{2}:{3}{4}{5}", strUserId, strUserPw, strIp, strPort, strCGICategory, strCGIAll));
                request.Method = "GET";
                request.Credentials = new NetworkCredential(strUserId, strUserPw);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8);
                strResult = sr.ReadToEnd();
            }
            catch(Exception ex)
            {
                Debug.WriteLine(String.Format("===== {0}", ex.Message));
                Debug.WriteLine(string.Format("===== {0}", ex.Source));
                Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
            }
            return strResult;
        }

        /// <summary>
        /// Stops the timer, closes the socket of each recorder entry (channel entries have none)
        /// and starts over with a new, empty list; a null socket throws inside the try and is only
        /// logged.
        /// </summary>
        private void DoStopReceiverService()
        {
            if (this.tSocketMonitor != null) this.tSocketMonitor.Stop();
            for (int i = 0; i < this.lstCurrentPushDevice.Count; i++)
            {
                if (!this.lstCurrentPushDevice[i].bIsChannel)
                {
                    try
                    {
                        this.lstCurrentPushDevice[i].scPush.Close();
                        this.lstCurrentPushDevice[i].scPush = null;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                        Debug.WriteLine(ex.Source);
                        Debug.WriteLine(ex.StackTrace);
                    }
                }
            }
            this.lstCurrentPushDevice.Clear();
            this.lstCurrentPushDevice = new List<SuppportPushDevice>();
        }

        /// <summary>
        /// Starts one reader per recorder entry; channel entries receive their status through
        /// UpdateALLChannelInfoByNVRInfo instead of a socket of their own.
        /// </summary>
        private void DoStartReceiverService()
        {
            for (int i = 0; i < this.lstCurrentPushDevice.Count; i++)
            {
                if (!this.lstCurrentPushDevice[i].bIsChannel)
                    this.CreateSingleDeviceSocket(this.lstCurrentPushDevice[i]);
            }
        }

        /// <summary>
        /// Creates a new timer on each call; Elapsed runs on a thread-pool thread and, with
        /// AutoReset left at its default, repeats every iMiSecs milliseconds. AddNewDeviceToHC
        /// stops the running timer before calling this.
        /// </summary>
        private void DoStartSocketMonitor(int iMiSecs)
        {
            this.tSocketMonitor = new System.Timers.Timer(iMiSecs);
            this.tSocketMonitor.Elapsed += new ElapsedEventHandler(tSocketMonitor_Elapsed);
            this.tSocketMonitor.Start();
        }

        /// <summary>
        /// Stops, disposes and drops the timer; when there is no timer, the NullReferenceException
        /// is logged and ignored.
        /// </summary>
        private void DoStopSocketMonitor()
        {
            try
            {
                this.tSocketMonitor.Stop();
                this.tSocketMonitor.Close();
                this.tSocketMonitor = null;
            }
            catch(Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.Source);
                Debug.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Looks up the recorder's row, resets its field table and bStart, and queues GetStatusMsg
        /// on the thread pool, so the call returns before any connection is made. The entry's id
        /// must be in dtCurrentDevice; otherwise dr1 is null and the debug line throws.
        /// </summary>
        private void CreateSingleDeviceSocket(SuppportPushDevice sp)
        {
            DataRow dr1 = dtCurrentDevice.Rows.Find(sp.strDeviceId);
            Debug.WriteLine(string.Format("===== Device IP -> {0}, Device Port -> {1}, Device Type -> {2} =====", dr1["SourceIp"].ToString(), dr1["SourcePort"].ToString(), dr1["device_group_info"].ToString()));
            Hashtable htStatusContent = new Hashtable();
            bool bStatusStart = false;
            this.UpdateSupportDeviceInList(sp.strDeviceId, htStatusContent, "", bStatusStart);
            // The row and the entry travel in the state array and are cast back inside the
            // callback.
            ThreadPool.QueueUserWorkItem(delegate(object state) {
                object[] args = (object[])state;
                GetStatusMsg((DataRow)args[0], (SuppportPushDevice)args[1]);
            }, new object[] { dr1, sp });
        }

        /// <summary>
        /// Checks socket ages against the current table first, and only then lets MonitorCameraList
        /// reread the device list and possibly replace that table.
        /// </summary>
        private void tSocketMonitor_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.MonitorCameraSocket();
            this.MonitorCameraList();
        }

        /// <summary>
        /// Known ids are the not-supported ids plus the list ids still present in dtNow. A list id
        /// missing from dtNow is to be removed, and a dtNow device_id that is not known is to be
        /// added. Example: not-supported {5}, list {3, 7} and dtNow rows {3, 5, 9} give lstRemove
        /// {7} and lstAdd {9}, and the result is true.
        /// </summary>
        private bool GetDiffRecords(DataTable dtNow, out List<string> lstAdd, out List<string> lstRemove)
        {
            bool bDiff = false;
            lstAdd = new List<string>();
            lstRemove = new List<string>();
            List<string> lstID = new List<string>();
            for (int i = 0; i < this.lstNotSupportDevice.Count; i++) lstID.Add(this.lstNotSupportDevice[i]);
            for (int i = 0; i < this.lstCurrentPushDevice.Count; i++)
            {
                // Contains uses dtNow's DeviceId primary key, while the ids to add below are read
                // from the device_id column.
                if (!dtNow.Rows.Contains(this.lstCurrentPushDevice[i].strDeviceId))
                    lstRemove.Add(this.lstCurrentPushDevice[i].strDeviceId);
                else
                {
                    if (!lstID.Contains(this.lstCurrentPushDevice[i].strDeviceId))
                        lstID.Add(this.lstCurrentPushDevice[i].strDeviceId);
                }
            }
            for (int i = 0; i < dtNow.Rows.Count; i++)
            {
                if (!lstID.Contains(dtNow.Rows[i]["device_id"].ToString()))
                {
                    lstAdd.Add(dtNow.Rows[i]["device_id"].ToString());
                }
            }

            if ((lstAdd.Count > 0) || (lstRemove.Count > 0)) bDiff = true;

            return bDiff;
        }

        /// <summary>
        /// Same as ReplaceCurrentDBInHCList, used on the timer path.
        /// </summary>
        private void ReplaceCurrentDBInIOList(DataTable dt)
        {
            dtCurrentDevice = dt;
        }

        /// <summary>
        /// The table is swapped before any adds so that AddNewDeviceToList can find the new rows in
        /// it; adds are processed before removals.
        /// </summary>
        private void MonitorCameraList()
        {
            if (!bIsChecking)
            {
                bIsChecking = true;
                try
                {
                    DataTable dtNow = GetSupportPushDevice();
                    List<string> lstAdd;
                    List<string> lstRemove;
                    if (this.GetDiffRecords(dtNow, out lstAdd, out lstRemove))
                    {
                        this.ReplaceCurrentDBInIOList(dtNow);
                        for (int i = 0; i < lstAdd.Count; i++)
                        {
                            this.AddNewDeviceToList(lstAdd[i]);
                        }
                        for (int i = 0; i < lstRemove.Count; i++)
                        {
                            this.RemoveDeviceFromList(lstRemove[i]);
                        }
                    }
                }
                finally
                {
                    bIsChecking = false;
                }
            }
        }

        /// <summary>
        /// Takes the entry out of the list before disconnecting, so later ticks no longer see it,
        /// and Disconnect errors are only logged. Channel entries of the same recorder carry their
        /// own ids and stay until those ids are removed.
        /// </summary>
        private void DoRemovePushSupport(string strDeviceId)
        {
            if (lstCurrentPushDevice.Where(t => t.strDeviceId == strDeviceId).Count() > 0)
            {
                SuppportPushDevice spd = this.lstCurrentPushDevice.Find(p => p.strDeviceId == strDeviceId);
                this.lstCurrentPushDevice.Remove(spd);
                //kill socket
                try
                {
                    if (spd.scPush != null) spd.scPush.Disconnect(false);
                    spd = null;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    Debug.WriteLine(ex.Source);
                    Debug.WriteLine(ex.StackTrace);
                }
            }
        }

        public void RemoveDeviceFromList(string strDeviceId)
        {
            this.DoRemovePushSupport(strDeviceId);
        }

        /// <summary>
        /// The id must have a row in dtCurrentDevice, which MonitorCameraList ensures by swapping
        /// the table first; a reader is started only when the probe succeeds.
        /// </summary>
        public void AddNewDeviceToList(string strDeviceId)
        {
            if (this.DoGetPushSupportByInfo(dtCurrentDevice.Rows.Find(strDeviceId)))
                this.CreateSingleDeviceSocket(lstCurrentPushDevice.Find(p => p.strDeviceId == strDeviceId));
        }

        /// <summary>
        /// For each recorder entry that has a row in the table, more than 60 s since the last
        /// received line means Offline. The status is recorded for the recorder and its channels,
        /// the socket is shut and a new reader is queued; otherwise Online is recorded. Example:
        /// last line at t=0 s and ticks at t=60 s (not over 60) and t=80 s, so the device goes
        /// Offline at t=80 s.
        /// </summary>
        private void MonitorCameraSocket()
        {
            int iOnLine = lstCurrentPushDevice.Count;
            int iOffLine = 0;
            int iError = 0;
            for (int i = 0; i < lstCurrentPushDevice.Count; i++)
            {
                if (!lstCurrentPushDevice[i].bIsChannel)
                {
                    bool bIsSuccess = true;
                    DataRow dr = dtCurrentDevice.Rows.Find(lstCurrentPushDevice[i].strDeviceId);
                    if (dr == null) continue;
                    if (DateTime.Now.Subtract(lstCurrentPushDevice[i].dtSocketTime).TotalSeconds > 60)
                    {
                        this.AddPushStatusIntoDB(dr["DeviceId"].ToString(), eDeviceStatus.Offline.ToString(), DateTime.Now, true, "none");
                        this.UpdateALLChannelInfoByNVRInfo(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), eDeviceStatus.Offline.ToString(), DateTime.Now);
                        bIsSuccess = false;
                        iOnLine--;
                        iOffLine++;

                        //kill socket
                        try
                        {
                            // A reader whose stream ended has already disposed this socket in its
                            // using block, so ObjectDisposedException is expected and ignored; any
                            // other failure records Error for the recorder and its channels.
                            lstCurrentPushDevice[i].scPush.Disconnect(false);
                            lstCurrentPushDevice[i].scPush.Close();
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                        catch (Exception)
                        {
                            bIsSuccess = false;
                            this.AddPushStatusIntoDB(dr["DeviceId"].ToString(), eDeviceStatus.Error.ToString(), DateTime.Now, true, "none");
                            this.UpdateALLChannelInfoByNVRInfo(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), eDeviceStatus.Error.ToString(), DateTime.Now);
                            Debug.WriteLine(String.Format("===== Device Id -> {0}, Socket Close Error", dr["DeviceId"].ToString()));
                            iError++;
                            iOffLine--;
                        }
                        finally
                        {
                            // Nulling the socket is what the check below tests, so every stale
                            // recorder gets a new reader queued.
                            lstCurrentPushDevice[i].scPush = null;
                        }
                        
                        if (lstCurrentPushDevice[i].scPush == null)
                        {
                            // dtSocketTime is not reset here, so until the new reader receives a
                            // line, each later tick finds the entry still stale and queues another
                            // attempt.
                            ThreadPool.QueueUserWorkItem(delegate(object state) {
                                object[] args = (object[])state;
                                GetStatusMsg((DataRow)args[0], (SuppportPushDevice)args[1]);
                            }, new object[] { dr, lstCurrentPushDevice[i] });
                        }
                    }
                    else
                    {
                        // Online is written on every tick but stored only when it differs from the
                        // device's latest row.
                        this.AddPushStatusIntoDB(dr["DeviceId"].ToString(), eDeviceStatus.Online.ToString(), DateTime.Now, true, "none");
                        this.UpdateALLChannelInfoByNVRInfo(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), eDeviceStatus.Online.ToString(), DateTime.Now);
                    }

                    if (!bIsSuccess)
                        Debug.WriteLine(string.Format("===== Device Id -> {0} Status -> {1}", dr["DeviceId"].ToString(), bIsSuccess));
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread for one recorder. It connects over raw TCP, sends a GET for
        /// HttpPushVideo.cgi with PushMessageOn, skips the response headers and passes each body
        /// line to StatusDataProcessor until the stream ends or a read fails. The socket and stream
        /// are disposed on return, which is why MonitorCameraSocket later meets
        /// ObjectDisposedException.
        /// </summary>
        public void GetStatusMsg(DataRow dr, SuppportPushDevice sp)
        {
            string strSourceIP = dr["SourceIp"].ToString();
            // TokenID joins device_name and DeviceId, e.g. name Lobby and id 12 give Lobby-12, and
            // is escaped for the query string.
            string strTokenId = string.Format("{0}-{1}", dr["device_name"].ToString(), dr["DeviceId"].ToString());
            string strSourceCGIPath = string.Format("/cgi-bin/user/HttpPushVideo.cgi?action=PushMessageOn&TokenID={0}", Uri.EscapeDataString(strTokenId));
            bool bIsValidIp = true;
            // SourceIp may hold an address or a host name; only the first resolved address is
            // used.
            IPAddress[] hostAddresses = Dns.GetHostAddresses(dr["SourceIp"].ToString());
            IPAddress ipAddress = hostAddresses[0];
            if (bIsValidIp)
            {
                IPEndPoint ipe = new IPEndPoint(ipAddress, Convert.ToInt32(dr["SourcePort"].ToString()));
                using (Socket socket = new Socket(ipe.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {
                    try
                    {
                        // Stored before Connect so that MonitorCameraSocket and
                        // DoStopReceiverService can reach a socket that is still connecting or
                        // reading.
                        sp.scPush = socket;
                        socket.Connect(ipe);
                        using (NetworkStream stream = new NetworkStream(socket))
                        {
                            try
                            {
                                // A hand-built HTTP/1.1 request with Basic credentials
                                // (user:password in Base64, encoded with the system default
                                // encoding) and Connection: Close; the body is then read line by
                                // line until the device closes the connection.
                                string[] arr = new string[] {"GET " + strSourceCGIPath + " HTTP/1.1",
                                                             "Host: " + strSourceIP,
                                                             "Authorization: Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(String.Format("{0}:{1}", dr["SourceUserId"].ToString(), dr["SourceUserPw"].ToString()))),
                                                             "Connection: Close",
                                                             "Accept-Encoding: gzip"
                                                            };
                                SendRequest(stream, arr);
                                Dictionary<string, string> dicHead = new Dictionary<string, string>();
                                // A header name seen before gets a counter suffix, e.g. a second
                                // and a third Set-Cookie become Set-Cookie1 and Set-Cookie2; the
                                // value starts two characters after the colon, which assumes a ":
                                // " separator.
                                var id = 1;
                                do
                                {
                                    var line01 = ReadLine(stream);
                                    // The empty line after the headers ends this loop.
                                    if (line01.Length == 0)
                                        break;
                                    var i = line01.IndexOf(':');
                                    if (!dicHead.ContainsKey(line01.Substring(0, i)))
                                        dicHead.Add(line01.Substring(0, i), line01.Substring(i + 2));
                                    else
                                    {
                                        dicHead.Add(line01.Substring(0, i) + id.ToString(), line01.Substring(i + 2));
                                        id++;
                                    }
                                }
                                while (true);

                                String line;
                                // ReadLine returns null at the end of the stream, which ends the
                                // reader; each line is processed before it is logged.
                                while ((line = ReadLine(stream)) != null)
                                {
                                    StatusDataProcessor(line, dr);
                                    Debug.WriteLine(String.Format("Source StatusMsg ==> {0}", line));
                                }
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine(String.Format("===== {0}", ex.Message));
                                Debug.WriteLine(string.Format("===== {0}", ex.Source));
                                Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
                            }
                        } //end using (NetworkStream stream = new NetworkStream(socket))
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        Debug.WriteLine(String.Format("===== {0}", ex.Message));
                        Debug.WriteLine(string.Format("===== {0}", ex.Source));
                        Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
                    }
                } //end using (Socket socket = new Socket(ipe.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
            } //end if (bIsValidIp)
        }

        /// <summary>
        /// Writes each line with CR LF, then an empty line to end the headers, then reads and
        /// discards the status line (for example HTTP/1.1 200 OK), so the caller's header loop
        /// starts at the first header.
        /// </summary>
        private static void SendRequest(Stream stream, IEnumerable<string> request)
        {
            var lineTerminator = new byte[] { 13, 10 };
            foreach (var requestLine in request)
            {
                var encoded = Encoding.ASCII.GetBytes(requestLine);
                stream.Write(encoded, 0, encoded.Length);
                stream.Write(lineTerminator, 0, 2);
            }
            stream.Write(lineTerminator, 0, 2);

            var response = ReadLine(stream);
        }

        /// <summary>
        /// Reads one byte at a time up to LF and drops every CR, e.g. HttpPushVideo=Alive followed
        /// by CR LF gives "HttpPushVideo=Alive". Single-byte reads leave anything after the line in
        /// the stream for the next call. Bytes are decoded as ASCII, so any above 127 become '?'.
        /// Returns null when the stream ends, discarding any bytes of an unfinished last line.
        /// </summary>
        private static string ReadLine(Stream stream)
        {
            var lineBuffer = new List<byte>();
            while (true)
            {
                var nextChar = stream.ReadByte();
                if (nextChar == -1)
                {
                    return null;
                }
                if (nextChar == 10)
                {
                    break;
                }
                if (nextChar != 13)
                {
                    lineBuffer.Add((byte)nextChar);
                }
            }
            return Encoding.ASCII.GetString(lineBuffer.ToArray());
        }

        /// <summary>
        /// Called once per pushed line, and refreshes dtSocketTime first, so any line, keep-alives
        /// included, counts as the recorder being alive. Key=value lines are gathered into
        /// htStatusContent only while bStart is set, from a Start line until
        /// SaveRegularStatusDataToDB stores them. Example: HttpPushVideo=Start, data.title=...,
        /// data.fire_time=... and then data.registerid=... store one event on the last line, and
        /// fields sent after it are dropped because a successful save clears bStart.
        /// </summary>
        private void StatusDataProcessor(string strData, DataRow drInfo)
        {
            SuppportPushDevice sp = this.lstCurrentPushDevice.Find(p => p.strDeviceId == drInfo["DeviceId"].ToString());
            UpdateSupportDeviceInList(drInfo["DeviceId"].ToString(), DateTime.Now);
            try
            {
                // The stamp makes each stored Start value unique (Start followed by the
                // yyyy-MM-dd-HH-mm-ss-ffff time of arrival).
                String strDateTime = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff");
                if (strData == strStatusStartMsg) sp.bStart = true;
                if (strData == strStatusKeepLiveMsg)
                {
                    sp.bStart = false;
                }

                // Only the text between the first and second '=' is kept as the value, e.g. a=b=c
                // gives key a and value b.
                string[] arr = strData.Split('=');
                if (arr.Length > 1)
                {
                    if (arr[1] == "Start") arr[1] = arr[1] + strDateTime;
                    // A repeated key flushes the gathered set before it is overwritten; the flush
                    // stores anything only when the set holds data.registerid.
                    if (sp.htStatusContent.ContainsKey(arr[0]))
                    {
                        SaveRegularStatusDataToDB(drInfo);
                    }

                    if (sp.bStart)
                    {
                        if (arr.Length > 1)
                        {
                            sp.strStatusSource = sp.strStatusSource + strData + Environment.NewLine;
                            // A trailing '&' is cut from the value, e.g. 3& becomes 3.
                            if (arr[1].EndsWith("&")) arr[1] = arr[1].Remove(arr[1].Length - 1, 1);
                            if (!sp.htStatusContent.ContainsKey(arr[0]))
                                sp.htStatusContent.Add(arr[0], arr[1]);
                            else
                            {
                                sp.htStatusContent[arr[0]] = arr[1];
                            }

                            if (sp.htStatusContent.ContainsKey("data.registerid")) SaveRegularStatusDataToDB(drInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(String.Format("===== {0}", ex.Message));
                Debug.WriteLine(string.Format("===== {0}", ex.Source));
                Debug.WriteLine(string.Format("===== {0}", ex.StackTrace));
            }
        }

        /// <summary>
        /// Maps a decoded event title to a stored status name and pulls out a user name or channel
        /// number; strUserName defaults to none and strDeviceId to 0. A title that matches no
        /// phrase is returned unchanged, e.g. Status Changed Message stays as it is.
        /// </summary>
        private string CheckStatusMapping(string strPushStatus, out string strUserName, out string strDeviceId)
        {
            strUserName = "none";
            strDeviceId = "0";
            string strResultStatus = strPushStatus;
            eDeviceStatus deviceStatue = eDeviceStatus.Initializing;
            // Every pass runs the same tests, so the first matching test decides and breaks out; a
            // title that matches nothing just repeats them until the loop ends.
            for (int i = (int)eDeviceStatus.Video_Loss; i < arrNVRStatus.Length; i++)
            {
                // Example: "CHANNEL 3 LOST !!" gives Video_Loss with strDeviceId "3", and "admin
                // LOGIN FROM NETWORK" gives NET_Login with user "admin". Video_Loss, Video_Recover
                // and NET_Login are matched as suffixes, the rest as prefixes.
                if (strPushStatus.EndsWith(arrNVRStatus[(int)eDeviceStatus.Video_Loss]))
                {
                    deviceStatue = eDeviceStatus.Video_Loss;
                    strPushStatus = strPushStatus.Replace("CHANNEL ", "");
                    strPushStatus = strPushStatus.Replace(" LOST !!", "");
                    strDeviceId = strPushStatus;
                    break;
                }
                else if (strPushStatus.EndsWith(arrNVRStatus[(int)eDeviceStatus.Video_Recover]))
                {
                    deviceStatue = eDeviceStatus.Video_Recover;
                    strPushStatus = strPushStatus.Replace("CHANNEL ", "");
                    strPushStatus = strPushStatus.Replace(" CONNECTED", "");
                    strDeviceId = strPushStatus;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.Key_Uulock]))
                {
                    deviceStatue = eDeviceStatus.Key_Uulock;
                    // Example: YOUR MACHINE OCCUR KEY UNLOCK BY admin gives the user admin;
                    // without the BY part, the whole title becomes the user name.
                    strPushStatus = strPushStatus.Replace("YOUR MACHINE OCCUR KEY UNLOCK BY ", "");
                    strUserName = strPushStatus;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.Key_Lock]))
                {
                    deviceStatue = eDeviceStatus.Key_Lock;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.HDD_Full]))
                {
                    deviceStatue = eDeviceStatus.HDD_Full;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.HDD_Issue]))
                {
                    deviceStatue = eDeviceStatus.HDD_Issue;
                    break;
                }
                else if (strPushStatus.EndsWith(arrNVRStatus[(int)eDeviceStatus.NET_Login]))
                {
                    deviceStatue = eDeviceStatus.NET_Login;
                    strPushStatus = strPushStatus.Replace(" LOGIN FROM NETWORK", "");
                    strUserName = strPushStatus;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.LAN_Port_Loss]))
                {
                    deviceStatue = eDeviceStatus.LAN_Port_Loss;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.LAN_Port_Plugin]))
                {
                    deviceStatue = eDeviceStatus.LAN_Port_Plugin;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.WAN_Port_Loss]))
                {
                    deviceStatue = eDeviceStatus.WAN_Port_Loss;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.WAN_Port_Plugin]))
                {
                    deviceStatue = eDeviceStatus.WAN_Port_Plugin;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.Power_Loss]))
                {
                    deviceStatue = eDeviceStatus.Power_Loss;
                    break;
                }
                else if (strPushStatus.StartsWith(arrNVRStatus[(int)eDeviceStatus.Error]))
                {
                    deviceStatue = eDeviceStatus.Error;
                    break;
                }
            }

            // Mapped results have their underscores replaced by spaces, e.g. Key_Uulock becomes
            // Key Uulock and WAN_Port_Loss becomes WAN Port Loss.
            if (deviceStatue != eDeviceStatus.Initializing) strResultStatus = deviceStatue.ToString().Replace('_', ' ');
            return strResultStatus;
        }

        /// <summary>
        /// Turns a gathered message into one event row and clears it; nothing happens until
        /// data.registerid is present. Each event is inserted without the latest-row check,
        /// together with the user name from CheckStatusMapping.
        /// </summary>
        private void SaveRegularStatusDataToDB(DataRow dr)
        {
            DataRow drNew = dr;
            SuppportPushDevice sp = this.lstCurrentPushDevice.Find(p => p.strDeviceId == dr["DeviceId"].ToString());
            if (sp.htStatusContent.ContainsKey("data.registerid"))
            {
                string strEventDate = sp.htStatusContent["HttpPushVideo"].ToString().Replace("Start", "");
                string strStatus = "Status Changed Message";
                if (sp.htStatusContent.ContainsKey("data.title")) 
                {
                    // Values are cut at '=' when a line is split, so Base64 padding has to arrive
                    // as '_' and is turned back into '=' here before decoding.
                    string strStatusTmp = sp.htStatusContent["data.title"].ToString().Replace('_', '=');
                    try
                    {
                        // Decoded with the system default encoding; invalid Base64 falls back to
                        // the generic message.
                        strStatus = System.Text.Encoding.Default.GetString(System.Convert.FromBase64String(strStatusTmp));
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                        Debug.WriteLine(ex.Source);
                        Debug.WriteLine(ex.StackTrace);
                        strStatus = "Status Changed Message";
                    }
                }
                string strDeviceId = dr["DeviceId"].ToString();
                string strUserName = "none";
                // strDeviceId is overwritten with the channel number from the title, or 0; the row
                // for the event is chosen from data.channel below instead.
                strStatus = CheckStatusMapping(strStatus, out strUserName, out strDeviceId);
                if (strStatus != "")
                {
                    string strCh = "";
                    // Without data.channel, strCh stays empty, so DoGetNVRChannel finds a row only
                    // if one has SourceCh exactly /ch, and the recorder row is used otherwise.
                    if (sp.htStatusContent.ContainsKey("data.channel")) strCh = sp.htStatusContent["data.channel"].ToString();
                    // Example: channel 16 becomes 1, while channel 4 stays 4.
                    if (strCh != "" && Convert.ToInt32(strCh) > 12) strCh = "1";   //if DVR/NVR, set to first channel
                    Debug.WriteLine(string.Format("===== Get Event Trigger IP -> {0}, Port -> {1}, Channel -> {2} =====", dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), strCh));
                    // For an NVR, the event is stored against the matching "/chN" row of the
                    // current table, or against the recorder when no such row exists.
                    if (drNew["is_NVR"].ToString() == "1") drNew = this.DoGetNVRChannel(dr["SourceIp"].ToString(), dr["SourcePort"].ToString(), strCh);
                    // A DVR row, or an NVR with no matching channel row, keeps the event on the
                    // row the reader was started for.
                    if (drNew == null) drNew = dr;
                    sp.bStart = false;
                        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                        // data.fire_time counts seconds after 1970-01-01 00:00:00 and is added
                        // without time-zone conversion, e.g. 90 gives one minute thirty seconds
                        // past that base.
                        DateTime dtNow = dt.AddSeconds(Convert.ToDouble(sp.htStatusContent["data.fire_time"].ToString()));
                        AddPushStatusIntoDB(drNew["DeviceId"].ToString(), strStatus, dtNow, false, strUserName);
                }

                // Clearing runs whenever data.registerid was present, even when the mapped status
                // was empty, so the next Start begins with an empty set.
                sp.strStatusSource = "";
                sp.htStatusContent.Clear();
                sp.htStatusContent = new Hashtable();
            }
        }

        /// <summary>
        /// Returns the first row in the current table with the same address and port whose SourceCh
        /// is /ch followed by strCh, e.g. strCh 4 matches /ch4; returns null when no row matches.
        /// </summary>
        private DataRow DoGetNVRChannel(string strIP, string strPort, string strCh)
        {
            DataRow dr = null;
            for (int i = 0; i < this.dtCurrentDevice.Rows.Count; i++)
            {
                DataRow drTmp = dtCurrentDevice.Rows[i];
                if (drTmp["SourceIp"].ToString() == strIP && drTmp["SourcePort"].ToString() == strPort && drTmp["SourceCh"].ToString() == String.Format("/ch{0}", strCh))
                {
                    dr = drTmp;
                    break;
                }
            }
            return dr;
        }
        #endregion
    }
}
