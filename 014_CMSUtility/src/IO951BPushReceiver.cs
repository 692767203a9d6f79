/*
 * Keeps a long-lived HTTP event connection open to each IO controller listed in io_controllers,
 * turns the port lines they push into database rows, and reconnects or re-syncs on a 20-second
 * timer. StartIO951BPushService clears io_push_status, loads the controllers and device lookup
 * tables, then seeds one status row and one thread-pool reader per controller before starting the
 * timer. Each reader runs GetResponseMessage, which logs in and hands each line to
 * ProcessIOMessage, or to ProcessIOMessageBankProject when the IO951BBankProject setting is
 * "true". Both handlers run under one lock over per-controller port arrays, and a fall from 1 to 0
 * on an input queues SaveRegularStatusDataToDB to write av_status_log rows for the mapped targets.
 * The timer drops and re-opens connections silent for over 60 seconds and adds or removes
 * controllers when the set of io_controllers ids changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DataAccessLibrary;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Data;
using System.Timers;

namespace CMS.Utility
{
    /// <summary>
    /// One instance serves all controllers: lstCurrentIOPushDevice holds one SuppportPushDevice
    /// entry per controller id, and the reader threads, the timer handler and the start and stop
    /// methods all reach the same entries, matched by strDeviceId.
    /// </summary>
    public class IO951BPushReceiver
    {
        /// <summary>
        /// Stored as text through ToString, so strStatus holds names such as "Trigger"; entries
        /// start as Initializing, the monitor sets Idle, Disconnected or Error, and a logged
        /// trigger sets Trigger.
        /// </summary>
        public enum eCurrentIOStatus
        {
            Initializing = 0,
            Idle = 1,
            Trigger = 2,
            Connected = 3,
            Disconnected = 4,
            Error = 5,
        }

        /// <summary>
        /// One data-access object shared by the reader threads, the snapshot work items and the
        /// timer handler.
        /// </summary>
        private MySQL_DataAccess mDA = new MySQL_DataAccess();
        private SnapshotLib sl = new SnapshotLib();
        /// <summary>
        /// Switches a controller's four digital outputs; only the bank-project handler calls it.
        /// </summary>
        private TriggerAlarmDigitalOutLib tadoLib = new TriggerAlarmDigitalOutLib();

        //globals
        private static readonly Encoding DefaultEncoding = Encoding.ASCII;
        /// <summary>
        /// Written by SendRequest after each request line and once more at the end of the request.
        /// </summary>
        private static readonly byte[] LineTerminator = new byte[] { (byte)'\r', (byte)'\n' };

        //Set up data
        private DataTable dtPTZDevice;
        private DataTable dtDirectPTZDevice;
        /// <summary>
        /// Rows of io_controllers keyed on device_id; Rows.Find on this table gives each
        /// controller's address, port, credentials and name, and MonitorIODeviceList swaps in a new
        /// table when the id set changes.
        /// </summary>
        private DataTable dtCurrentIODevices;
        /// <summary>
        /// Devices from avmediaserver joined with their group, area, floor and building, keyed on
        /// DeviceId so a mapping's target_device_id can be found with Rows.Find.
        /// </summary>
        private DataTable dtAllDevices;

        //variables
        private List<SuppportPushDevice> lstCurrentIOPushDevice;
        /// <summary>
        /// Runs MonitorIOSocket and MonitorIODeviceList on each elapsed tick; created only when
        /// controllers existed at start.
        /// </summary>
        private System.Timers.Timer tSocketMonitor;
        // Port states per controller (device_id -> int[4]), so controllers do not share them.
        private Hashtable htStatusInPort = new Hashtable();
        private Hashtable htStatusOutPort = new Hashtable();
        /// <summary>
        /// Set only after controllers were found and started; it stays false when io_controllers
        /// was empty at start, in which case no timer runs either.
        /// </summary>
        public bool bIsReady = false;
        /// <summary>
        /// Read once per instance; only the exact text "true" selects the bank-project handler, so
        /// a missing key or "True" selects ProcessIOMessage.
        /// </summary>
        private bool isBankProject = System.Configuration.ConfigurationManager.AppSettings["IO951BBankProject"] == "true";
        /// <summary>
        /// A single lock for all controllers, so lines from different reader threads are handled
        /// one at a time across the whole receiver.
        /// </summary>
        private object objSyncIOMsg = new object();
        /// <summary>
        /// Color of the output last switched on by the bank-project handler, one value for all
        /// controllers and empty at start; while it is "yellow" input triggers switch no outputs,
        /// and the all-inputs-high case sets it to "green".
        /// </summary>
        private string strTriggeredPortColor = "";
        /// <summary>
        /// Counts monitor passes; MonitorIOSocket increments it at the end of each pass and nothing
        /// resets it.
        /// </summary>
        private int iCheckRebootStatus = 0;

        /// <summary>
        /// Start Service
        /// </summary>
        public void StartIO951BPushService()
        {
            // A new list on each start, so entries from before a stop are not reused.
            lstCurrentIOPushDevice = new List<SuppportPushDevice>();
            // Clears every status row first, so each controller found below gets a fresh default
            // row from DoProcessInitStatus.
            TruncateStatusTable();

            dtCurrentIODevices = GetIODeviceData();
            // With no controllers nothing is started and no timer is created, so controllers added
            // to the table later are not picked up by this instance.
            if (dtCurrentIODevices.Rows.Count > 0)
            {
                // Entries must exist before DoStartReceiverService, which walks the list, and the
                // timer starts last so its first pass finds them in place.
                AddAllIO951DevicetoList();
                DoStartReceiverService();
                // A 20 000 ms interval; together with the 60-second silence limit in
                // MonitorIOSocket a dead connection is noticed between 60 and 80 seconds after its
                // last line.
                DoStartSocketMonitor(20 * 1000);
                bIsReady = true;
            }

        }
        public DataTable GetIODeviceData()
        {
            #region SQL
            // Also called from the timer on each tick, so each call reloads the controllers and,
            // when any exist, the three device lookup tables.
            string strSQL = @"SELECT * FROM io_controllers";
            DataTable dt = this.mDA.GetInfoData(strSQL).Tables[0];
            // Keyed even when no controller is left (a failed query has no columns), so the
            // monitor can find the removed ones.
            if (dt.Columns.Contains("device_id"))
                dt.PrimaryKey = new DataColumn[] { dt.Columns["device_id"] };
            // The lookup tables are reloaded only when controllers exist; otherwise the tables
            // from the previous load stay in place.
            if (dt.Rows.Count > 0)
            {
                GetAllDevice();
                GetDirectPTZDevice();
                GetPTZDevice();
            }
            #endregion
            return dt;
        }
        private void GetDirectPTZDevice()
        {
            #region SQL
            string strSQL = String.Format(@"SELECT A.*, E.*, C.*, D.* FROM privilege_device_camera_direct AS A LEFT JOIN privilege_device_additional AS C ON A.DeviceId = C.device_id LEFT JOIN privilege_device_group AS E ON A.device_group_id = E.device_group_id LEFT JOIN avmediaserver AS D ON A.DeviceId = D.DeviceId"
                , new object[] { });
            dtDirectPTZDevice = this.mDA.GetInfoData(strSQL).Tables[0];
            // Keyed on DeviceId even when the query returns no rows.
            dtDirectPTZDevice.PrimaryKey = new DataColumn[] { dtDirectPTZDevice.Columns["DeviceId"] };
            #endregion
        }
        private void GetPTZDevice()
        {
            #region SQL
            string strSQL = String.Format(@"SELECT A.*, B.*, C.*, E.* FROM privilege_device AS A LEFT JOIN avmediaserver AS B ON A.device_id = B.DeviceId LEFT JOIN privilege_device_additional AS C ON A.device_id = C.device_id LEFT JOIN privilege_device_group AS E ON A.device_group_id = E.device_group_id "
                , new object[] { });
            dtPTZDevice = this.mDA.GetInfoData(strSQL).Tables[0];
            // The key is set only when rows came back, so an empty result leaves this table
            // without a primary key.
            if (dtPTZDevice.Rows.Count > 0)
                dtPTZDevice.PrimaryKey = new DataColumn[] { dtPTZDevice.Columns["DeviceId"] };
            #endregion
        }
        public void GetAllDevice()
        {
            #region SQL
            // B.device_id, B.device_name and B.device_group_id are selected again after B.*, and
            // the IFNULL columns give 0 and an empty name for area, floor and building when a
            // device has no area mapping.
            string strSQL = String.Format(@"SELECT A.*, B.*, C.*, D.*, B.device_id, B.device_name, B.device_group_id, D.*, IFNULL(F.area_id, 0) AS area_id, IFNULL(F.area_name, '') AS area_name, IFNULL(G.floor_id, 0) AS floor_id, IFNULL(G.floor_name, '') AS floor_name, IFNULL(H.building_id, 0) AS building_id, IFNULL(H.building_name, '') AS building_name FROM avmediaserver AS A LEFT JOIN privilege_device AS B ON A.DeviceId = B.device_id LEFT JOIN privilege_device_additional AS C ON A.DeviceId = C.device_id LEFT JOIN privilege_device_group AS D ON B.device_group_id = D.device_group_id LEFT JOIN privilege_device_area_mapping AS E ON E.device_id = A.DeviceId LEFT JOIN privilege_area AS F ON F.area_id = E.area_id LEFT JOIN privilege_floor AS G ON G.floor_id = F.floor_id LEFT JOIN privilege_building AS H ON G.building_id = H.building_id "
                , new object[] { });
            dtAllDevices = this.mDA.GetInfoData(strSQL).Tables[0];
            // This key is what lets SaveRegularStatusDataToDB look up a mapping's target by id.
            dtAllDevices.PrimaryKey = new DataColumn[] { dtAllDevices.Columns["DeviceId"] };
            #endregion
        }

        private DataTable DoFindMappingCamera(string pStrDeviceId, int pIPortNum)
        {
            #region SQL
            // Matches the mappings whose source is this controller and whose mapping_channel
            // equals the input port number, with is_source_io set.
            string strSQL = String.Format(@"SELECT * FROM iomapping WHERE source_device_id ='{0}' AND mapping_channel='{1}' AND is_source_io = 1"
                , pStrDeviceId, pIPortNum);
            DataTable dt = this.mDA.GetInfoData(strSQL).Tables[0];
            #endregion
            return dt;
        }

        public void AddIOTargetDeviceIntoDB(DataRow pDrControllerData, string strStatus, DateTime dtEventTime, string strSnap, string strIOName, string strIOID, int iPortNum)
        {         
            // For port 2 the memo is "IO Trigger", a newline, then "Digital Input=2".
            string strMemo = "IO Trigger";
            strMemo = strMemo + Environment.NewLine + string.Format("Digital Input={0}", iPortNum);

            string strMediaName = pDrControllerData["device_name"].ToString();
            // Target name followed by the controller name in brackets, such as "Lobby Cam (IO-1)";
            // this value goes to the device_name column.
            strMediaName = string.Format("{0} ({1})", pDrControllerData["device_name"].ToString(), strIOName);
            #region SQL
            // The 26 values below are listed in the same order as @p0 to @p25: log_id gets "1",
            // user_name gets strStatus, media_name is left empty and media_path gets strSnap.
            string strSQL = @"INSERT INTO av_status_log (log_id, device_id, device_name, user_id, user_name, user_icon_path, area_id, area_name, floor_id, floor_name, building_id, building_name, status_icon_path, status_time, duration, is_event, event_type_id, is_remote, group_name, rfid_status_id, rfid_path, tlog_id, media_name, media_path, temp_used, memo) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25)";

            // The names go in as values, so an apostrophe in them is stored as it is.
            this.mDA.AddInfoData(strSQL
                , "1", pDrControllerData["DeviceId"], strMediaName, "", strStatus, "", pDrControllerData["area_id"]
                , pDrControllerData["area_name"], pDrControllerData["floor_id"], pDrControllerData["floor_name"], pDrControllerData["building_id"]
                , pDrControllerData["building_name"], "", dtEventTime.ToString("yyyy-MM-dd HH:mm:ss"), "0", "1", "2", "0"
                , pDrControllerData["device_group_info"], "0", "", "0", "", strSnap, "0", strMemo);
            #endregion
            
            // strIOID is the source controller's id; while it is still listed, its event time is
            // stamped and its status becomes "Trigger".
            if (lstCurrentIOPushDevice.Where(t => t.strDeviceId == strIOID).Count() > 0)
                UpdateSupportDeviceInList(strIOID, dtEventTime, eCurrentIOStatus.Trigger.ToString());
        }
       
        private void AddAllIO951DevicetoList()
        {
            for (int i = 0; i < dtCurrentIODevices.Rows.Count; i++)
            {
                DataRow dr = dtCurrentIODevices.Rows[i];
                // Each controller starts with no socket, Initializing status and both times set to
                // now, which gives a new connection 60 seconds before the monitor counts it as
                // silent.
                AddNewSupportDeviceToList(dr["device_id"].ToString(), null, DateTime.Now, DateTime.Now, eCurrentIOStatus.Initializing.ToString(), null, "", false, false);
            }
        }
        private void AddNewSupportDeviceToList(string strDeviceId, Socket scPush, DateTime dtSocket, DateTime dtStatus, string strStatus, Hashtable htStatusContent, string strStatusSource, bool bStatusStart, bool bIsChannel)
        {
            SuppportPushDevice sp = new SuppportPushDevice
            {
                strDeviceId = strDeviceId,
                scPush = scPush,
                dtSocketTime = dtSocket,
                dtEventTime = dtStatus,
                strStatus = strStatus,
                strStatusSource = strStatusSource,
                bStart = bStatusStart,
                bIsChannel = bIsChannel
            };
            // A null table is replaced here, so entries made by this method never carry a null
            // htStatusContent.
            if (htStatusContent == null)
                htStatusContent = new Hashtable();
            sp.htStatusContent = htStatusContent;
            // There is no duplicate check: adding an id already in the list gives two entries, and
            // the Find-based lookups reach only the first.
            lstCurrentIOPushDevice.Add(sp);
        }     
        private void DoStartReceiverService()
        {
            for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
            {               
                // The default status row is seeded before the reader starts, so io_push_status has
                // a row for the controller before any port line arrives.
                DoProcessInitStatus(lstCurrentIOPushDevice[i].strDeviceId);
                CreateSingleDeviceSocket(lstCurrentIOPushDevice[i]);               
            }
        }
        private void CreateSingleDeviceSocket(SuppportPushDevice sp)
        {
            // Find relies on the device_id key and returns null for an id not in
            // dtCurrentIODevices, in which case reading dr below throws; callers pass ids already
            // present there.
            DataRow dr = dtCurrentIODevices.Rows.Find(sp.strDeviceId);         
            System.Diagnostics.Debug.WriteLine(string.Format("===== Device IP -> {0}, Device Port -> {1}, Device Model -> {2} =====", dr["ip_address"].ToString(), dr["port"].ToString(), dr["model"].ToString()));
            Hashtable ht = new Hashtable();
            bool bNewStart = false;                   
            // Resets the entry's status table and start flag; the empty source argument keeps the
            // current strStatusSource.
            UpdateSupportDeviceInList(sp.strDeviceId, ht, "", bNewStart);
                       
            // Each controller gets its own long-running pool work item; the row is passed as found
            // now, so later table swaps do not change the row this connection uses.
            ThreadPool.QueueUserWorkItem(new WaitCallback(state =>
            {
                object[] parms = (object[])state;
                DataRow pDr = (DataRow)parms[0];
                SuppportPushDevice p = (SuppportPushDevice)parms[1];
                GetResponseMessage(pDr, p);

            }), new object[] { dr, sp });       
        }
        /// <summary>
        /// Like the other overloads, Find returns null for an id no longer in the list, and the
        /// next line then throws.
        /// </summary>
        private void UpdateSupportDeviceInList(string strDeviceId, Hashtable htStatusContent, string strStatusSource, bool bStatusStart)
        {
            SuppportPushDevice sp = lstCurrentIOPushDevice.Find(delegate(SuppportPushDevice p) { return p.strDeviceId == strDeviceId; });
            // A null table or an empty source leaves that field unchanged; bStart is overwritten
            // on every call.
            if (htStatusContent != null)
                sp.htStatusContent = htStatusContent;
            if (strStatusSource != "")
                sp.strStatusSource = strStatusSource;
            sp.bStart = bStatusStart;          
        }
        private void UpdateSupportDeviceInList(string strDeviceId, DateTime dtStatus, string strStatus)
        {
            SuppportPushDevice sp = lstCurrentIOPushDevice.Find(delegate(SuppportPushDevice p) { return p.strDeviceId == strDeviceId; });
            // The event time is set on every call; an empty status string keeps the old status.
            sp.dtEventTime = dtStatus;           
            if (strStatus != "")
                sp.strStatus = strStatus;           
        }
        private void UpdateSupportDeviceInList(string strDeviceId, DateTime dtSocket)
        {
            SuppportPushDevice sp = lstCurrentIOPushDevice.Find(delegate(SuppportPushDevice p) { return p.strDeviceId == strDeviceId; });
            // dtSocketTime is the heartbeat: each handled non-blank line refreshes it, and
            // MonitorIOSocket treats more than 60 seconds without a refresh as a lost connection.
            sp.dtSocketTime = dtSocket;
        }
        public void GetResponseMessage(DataRow pDr, SuppportPushDevice sp)
        {
            try
            {
                // The login request that opens the controller's event push stream; the reply is
                // then read line by line for as long as the connection lasts.
                string strRequest = "/cgi-bin/supervisor/EventMonitor.cgi?action=Login";               
                IPAddress[] ipAddress = Dns.GetHostAddresses(pDr["ip_address"].ToString());       
                // Only the first resolved address is tried; a lookup failure or an empty result
                // throws into the outer catch, which writes no Offline log.
                IPAddress ipAdd = ipAddress[0];
                IPEndPoint ipEndPoint = new IPEndPoint(ipAdd, Convert.ToInt32(pDr["port"].ToString()));

                bool bConnected = true;
                if (bConnected)
                {
                    using (Socket socket = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                    {
                        try
                        {
                            // The socket is stored before Connect so the monitor and the stop and
                            // remove methods can close it from their own threads, which makes the
                            // blocked read below fail and ends this work item.
                            sp.scPush = socket;
                            socket.Connect(ipEndPoint);

                            // Create a stream for socket to read and write
                            using (NetworkStream ns = new NetworkStream(socket))
                            {
                                try
                                {
                                    // Basic authentication of "username:password" from the row,
                                    // encoded with Encoding.Default and then Base64. The one
                                    // string already ends in CRLF, so the CRLF SendRequest adds
                                    // after it forms the blank line that ends the headers, and its
                                    // final CRLF follows that.
                                    SendRequest(ns, new[] {"GET " + strRequest + " HTTP/1.1\r\n" + "Host: " + pDr["ip_address"].ToString() + "\r\n" + 
                                    "Authorization: Basic " + System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(string.Format("{0}:{1}"
                                    , pDr["username"].ToString(), pDr["password"].ToString()))) + "\r\n" 
                                    + "Connection: Close\r\n" + "Accept-Encoding: gzip\r\n" });

                                    // Runs until the stream ends or a read fails; SendRequest has
                                    // already consumed the first reply line.
                                    while (true)
                                    {                                        
                                        string strMsg = ReadLine(ns);
                                        // A null line means end of stream; throwing here routes it
                                        // to the catch below, which logs the controller as
                                        // Offline.
                                        if (strMsg == null)
                                            throw new IOException("The controller closed the connection.");
                                        // An exception from one line, such as a number that fails
                                        // to parse, is only written to debug output and the loop
                                        // goes on with the next line.
                                        try
                                        {
                                            if (isBankProject)
                                                ProcessIOMessageBankProject(strMsg, pDr, sp);
                                            else
                                                ProcessIOMessage(strMsg, pDr, sp);
                                        }
                                        catch (Exception exOther)
                                        {
                                            System.Diagnostics.Debug.WriteLine(exOther.Message);
                                        }
                                    }
                                }
                                catch (Exception exRecv)
                                {
                                    // Reached when the controller closes the stream or another
                                    // thread closes the socket; the work item then ends, and
                                    // reconnecting is left to MonitorIOSocket.
                                    AddIOLogToDB(pDr, "Offline");
                                    System.Diagnostics.Debug.WriteLine(string.Format("===== {0}", exRecv.Message));
                                    System.Diagnostics.Debug.WriteLine(string.Format("===== {0}", exRecv.Source));
                                    System.Diagnostics.Debug.WriteLine(string.Format("===== {0}", exRecv.StackTrace));                                  
                                }
                            }
                        }
                        catch (SocketException exSocket)
                        {
                            // A failed Connect lands here, logs Offline and ends the work item;
                            // the entry still holds this socket, which the using block disposes.
                            AddIOLogToDB(pDr, "Offline");
                            System.Diagnostics.Debug.WriteLine(string.Format("===== {0}", exSocket.Message));
                            System.Diagnostics.Debug.WriteLine(string.Format("===== {0}", exSocket.Source));
                            System.Diagnostics.Debug.WriteLine(string.Format("===== {0}", exSocket.StackTrace));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                System.Diagnostics.Debug.WriteLine(e.StackTrace);
                System.Diagnostics.Debug.WriteLine(e.Source);
            }
        }
        private void ProcessIOMessageBankProject(string strMessage, DataRow pDr, SuppportPushDevice sp)
        { 
            // Both handlers take this same lock, so the port arrays, the shared color and the
            // database writes for all controllers are handled one line at a time.
            lock (objSyncIOMsg)
            {
                // Input ports start at 1 and output ports at 0, matching the defaults
                // DoProcessInitStatus writes; these are the stored arrays, so writes to them
                // persist between lines.
                int[] statusInPort = GetPortStatus(htStatusInPort, sp.strDeviceId, 1);
                int[] statusOutPort = GetPortStatus(htStatusOutPort, sp.strDeviceId, 0);
                // Whitespace-only lines are skipped entirely, so they do not refresh the
                // heartbeat.
                if (strMessage.Trim() != "")
                {
                    UpdateSupportDeviceInList(pDr["device_id"].ToString(), DateTime.Now);

                    // A status line: the text after the first '=' is logged unless it mentions
                    // Login Success, Alive or Event.
                    if (strMessage.Contains("EventMonitor"))
                    {
                        int iPos = strMessage.IndexOf('=');
                        string strStatus = strMessage.Substring(iPos + 1);
                        if (!(strStatus.Contains("Login Success") || strStatus.Contains("Alive") || strStatus.Contains("Event")))
                        {
                            AddIOLogToDB(pDr, strStatus);
                        }
                    }
                    else if (strMessage.Contains("Input.Port"))
                    {
                        // The port number is the single character just before '=' and the value is
                        // all text after it, so "Input.Port3=0" gives port 3 and value 0. A port
                        // outside 1 to 4 or a non-numeric value throws, and the line is dropped by
                        // the caller's catch.
                        int iPos = strMessage.IndexOf('=');
                        int iValue = int.Parse(strMessage.Substring(iPos + 1));
                        int iPortNum = int.Parse(strMessage.Substring(iPos - 1, 1));

                        // A trigger is a fall from 1 to 0; repeated 0s and rises to 1 only update
                        // the stored state.
                        if (iValue == 0 && statusInPort[iPortNum - 1] == 1)
                        {
                            // The input's io_controllers_ports row names the output to switch in
                            // out_port_mapping; with no row or a mapping of 0 nothing is switched,
                            // but the snapshot below is still queued.
                            DataTable dtReturn = GetIOPortsMapping(pDr["device_id"].ToString(), iPortNum);
                            if (dtReturn.Rows.Count > 0)
                            {
                                int iOutPortNum = Convert.ToInt32(dtReturn.Rows[0]["out_port_mapping"].ToString());
                                if (iOutPortNum > 0)
                                {
                                    string strSQL2 = string.Format(@"SELECT * FROM io_controllers_ports WHERE device_id = '{0}' AND port_num = '{1}' AND is_input = '{2}'"
                                    , pDr["device_id"].ToString(), iOutPortNum, 0);
                                    DataTable dt = this.mDA.GetInfoData(strSQL2).Tables[0];
                                    // Rows[0] needs a row for the mapped output; without one this
                                    // throws, and the rest of this line, including the snapshot
                                    // and the state update, is skipped.
                                    string strColor = dt.Rows[0]["color"].ToString();
                                    // While the last switched color is "yellow", further triggers
                                    // leave the outputs unchanged until the all-high case below
                                    // switches to green.
                                    if (strTriggeredPortColor != "yellow")
                                    {                                        
                                        // Exactly one output is turned on and the others off:
                                        // mapped output 2 gives off,on,off,off.
                                        string[] strOut = new string[4] { "off", "off", "off", "off" };
                                        for (int i = 0; i < strOut.Length; i++)
                                        {
                                            if (i == (iOutPortNum - 1))
                                            {
                                                strOut[i] = "on";
                                            }
                                            else
                                            {
                                                strOut[i] = "off";
                                            }
                                        }
                                        // The color is recorded before the switching call, so it
                                        // holds the new color even if that call throws.
                                        strTriggeredPortColor = strColor;
                                        tadoLib.DoTriggerIO951BMultipleDigitalOut(pDr["username"].ToString(), pDr["password"].ToString(), pDr["ip_address"].ToString() + ":" + pDr["port"].ToString(), strOut[0], strOut[1], strOut[2], strOut[3]);
                                    }
                                }
                            }

                            //Take Snapshot
                            ThreadPool.QueueUserWorkItem(new WaitCallback(state =>
                            {
                                // The snapshot work runs on the thread pool outside the lock, with
                                // the entry and port passed as state.
                                object[] parms = (object[])state;
                                SuppportPushDevice p = (SuppportPushDevice)parms[0];
                                int iPort = (int)parms[1];
                                SaveRegularStatusDataToDB(p, iPort, "IO");
                            }), new object[] { sp, iPortNum });
                        }
                        // Stored only after the edge test above, so the next line for this port
                        // compares against this value.
                        statusInPort[iPortNum - 1] = iValue;                         
                        // The status row and the all-high check run only when a port-4 line
                        // arrives, so changes on ports 1 to 3 reach the database with the next
                        // port-4 line.
                        if (iPortNum == 4)
                        {
                            // Joins the four states, so {1,0,1,1} becomes "1,0,1,1".
                            string strInPort = string.Join(",", Array.ConvertAll(statusInPort, new Converter<int, string>(delegate(int x) { return x.ToString(); })));

                            // All inputs back at 1 switches on the output whose color is "green",
                            // once, until another color is recorded.
                            if (strInPort == "1,1,1,1" && strTriggeredPortColor != "green")
                            {
                                #region SQL2
                                string strSQL2 = string.Format(@"SELECT * FROM io_controllers_ports WHERE device_id = '{0}' AND color = '{1}' AND is_input = '{2}'"
                                , pDr["device_id"].ToString(), "green", 0);
                                DataTable dt = this.mDA.GetInfoData(strSQL2).Tables[0];
                                // Needs a green output row for this controller; without one this
                                // throws and the status row below is not written for this line.
                                int iOutPortNum = Convert.ToInt32(dt.Rows[0]["port_num"].ToString());
                                #endregion
                                strTriggeredPortColor = dt.Rows[0]["color"].ToString();

                                string[] strOut = new string[4] { "off", "off", "off", "off" };
                                for (int i = 0; i < strOut.Length; i++)
                                {
                                    if (i == (iOutPortNum - 1))
                                    {
                                        strOut[i] = "on";
                                    }
                                    else
                                    {
                                        strOut[i] = "off";
                                    }
                                }
                                tadoLib.DoTriggerIO951BMultipleDigitalOut(pDr["username"].ToString(), pDr["password"].ToString(), pDr["ip_address"].ToString() + ":" + pDr["port"].ToString(), strOut[0], strOut[1], strOut[2], strOut[3]);
                            }

                            string strOutPort = string.Join(",", Array.ConvertAll(statusOutPort, new Converter<int, string>(delegate(int x) { return x.ToString(); })));
                            // Writes whatever output states have arrived so far; output lines
                            // update their array in the branch below.
                            UpdateIOStatusInDB(sp.strDeviceId, strInPort, strOutPort);
                        }
                    }
                    else if (strMessage.Contains("Output.Port"))
                    {
                        int iPos = strMessage.IndexOf('=');
                        int iValue = int.Parse(strMessage.Substring(iPos + 1));
                        int iPortNum = int.Parse(strMessage.Substring(iPos - 1, 1));
                        // Output lines only record state; no edge or color logic applies to them.
                        statusOutPort[iPortNum - 1] = iValue;
                        if (iPortNum == 4)
                        {
                            string strInPort = string.Join(",", Array.ConvertAll(statusInPort, new Converter<int, string>(delegate(int x) { return x.ToString(); })));
                            string strOutPort = string.Join(",", Array.ConvertAll(statusOutPort, new Converter<int, string>(delegate(int x) { return x.ToString(); })));
                            UpdateIOStatusInDB(sp.strDeviceId, strInPort, strOutPort);
                        }
                    }
                }
            }
        }
        private void ProcessIOMessage(string strMessage, DataRow pDr, SuppportPushDevice sp)
        {           
           lock(objSyncIOMsg)           
           {
                int[] statusInPort = GetPortStatus(htStatusInPort, sp.strDeviceId, 1);
                int[] statusOutPort = GetPortStatus(htStatusOutPort, sp.strDeviceId, 0);
                // Unlike the bank-project handler, only null or empty is skipped, so a
                // whitespace-only line still refreshes the heartbeat.
                if (!String.IsNullOrEmpty(strMessage))
                {
                    System.Diagnostics.Debug.WriteLine(string.Format("951IOMessage {0}: {1}", pDr["device_name"].ToString(), strMessage));

                    UpdateSupportDeviceInList(pDr["device_id"].ToString(), DateTime.Now);

                    if (strMessage.Contains("EventMonitor"))
                    {
                        int iPos = strMessage.IndexOf('=');
                        string strStatus = strMessage.Substring(iPos + 1);
                        if (!(strStatus.Contains("Login Success") || strStatus.Contains("Alive") || strStatus.Contains("Event")))
                        {
                            AddIOLogToDB(pDr, strStatus);
                        }
                    }
                    else if (strMessage.Contains("Input.Port"))
                    {
                        int iPos = strMessage.IndexOf('=');
                        int iValue = int.Parse(strMessage.Substring(iPos + 1));
                        int iPortNum = int.Parse(strMessage.Substring(iPos - 1, 1));

                        // Same falling-edge rule as the bank-project handler, but no outputs are
                        // switched; only the snapshot work is queued.
                        if (iValue == 0 && statusInPort[iPortNum - 1] == 1)
                        {
                            //Take Snapshot
                            ThreadPool.QueueUserWorkItem(new WaitCallback(state =>
                            {
                                object[] parms = (object[])state;
                                SuppportPushDevice p = (SuppportPushDevice)parms[0];
                                int iPort = (int)parms[1];
                                SaveRegularStatusDataToDB(p, iPort, "IO");
                            }), new object[] { sp, iPortNum });
                        }
                        statusInPort[iPortNum - 1] = iValue;
                        // As in the bank-project handler, the status row is written only on a
                        // port-4 line.
                        if (iPortNum == 4)
                        {
                            string strInPort = string.Join(",", Array.ConvertAll(statusInPort, new Converter<int, string>(delegate(int x) { return x.ToString(); })));
                            string strOutPort = string.Join(",", Array.ConvertAll(statusOutPort, new Converter<int, string>(delegate(int x) { return x.ToString(); })));
                            UpdateIOStatusInDB(sp.strDeviceId, strInPort, strOutPort);
                        }
                    }
                    else if (strMessage.Contains("Output.Port"))
                    {
                        int iPos = strMessage.IndexOf('=');
                        int iValue = int.Parse(strMessage.Substring(iPos + 1));
                        int iPortNum = int.Parse(strMessage.Substring(iPos - 1, 1));
                        statusOutPort[iPortNum - 1] = iValue;
                        if (iPortNum == 4)
                        {
                            string strInPort = string.Join(",", Array.ConvertAll(statusInPort, new Converter<int, string>(delegate(int x) { return x.ToString(); })));
                            string strOutPort = string.Join(",", Array.ConvertAll(statusOutPort, new Converter<int, string>(delegate(int x) { return x.ToString(); })));
                            UpdateIOStatusInDB(sp.strDeviceId, strInPort, strOutPort);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The four port states of one controller, created with every port at iInitial.
        /// </summary>
        private static int[] GetPortStatus(Hashtable htStatus, string strDeviceId, int iInitial)
        {
            // Created on first use per controller; both callers call this while holding
            // objSyncIOMsg.
            if (!htStatus.ContainsKey(strDeviceId))
                htStatus[strDeviceId] = new int[4] { iInitial, iInitial, iInitial, iInitial };
            // The stored array itself is returned, so the caller's writes change the controller's
            // saved state.
            return (int[])htStatus[strDeviceId];
        }

        private static void SendRequest(Stream stream, IEnumerable<string> request)
        {
            foreach (string line in request)
            {
                // ASCII encoding turns any non-ASCII character into '?'.
                var ascii = DefaultEncoding.GetBytes(line);
                stream.Write(ascii, 0, ascii.Length);
                stream.Write(LineTerminator, 0, 2);
            }

            // Empty line to terminate the request
            stream.Write(LineTerminator, 0, 2);

            // Reads one reply line, the first line of the HTTP response, and writes it to debug
            // output before the caller's read loop starts.
            string strTest = ReadLine(stream);
            System.Diagnostics.Debug.WriteLine(strTest);
        }
        private static string ReadLine(Stream stream)
        {
            // Builds one line from single bytes; nothing is buffered here, so each byte is a
            // separate read on the stream.
            var current = new List<byte>();

            while (true)
            {
                int chr = stream.ReadByte();

                // End of stream gives null even when part of a line was read; that partial line is
                // dropped.
                if (chr == -1)
                    return null;
                if (chr == '\n')
                    break;
                // Carriage returns and byte 0x87 are dropped wherever they appear, not only before
                // the newline.
                if (chr == '\r' || chr == '\x87')
                    continue;

                current.Add((byte)chr);
            }

            var currentLine = DefaultEncoding.GetString(current.ToArray());
            // NUL characters are removed after decoding; an empty line comes back as "", which
            // callers treat differently from null.
            currentLine = currentLine.Replace("\0", string.Empty);
            return currentLine;
        }

        private void SaveRegularStatusDataToDB(SuppportPushDevice pSp, int pIPortNum, string strStatus)
        {
            // Runs on the thread pool with the port that fell to 0; each iomapping row for that
            // controller and port yields at most one log row.
            DataTable dt = DoFindMappingCamera(pSp.strDeviceId, pIPortNum);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string strPresetId = dt.Rows[i]["preset_id"].ToString();
                string strAlarmOut = dt.Rows[i]["alarm_out"].ToString();
                string strDOut = dt.Rows[i]["digital_out"].ToString();
                string strTargetId = dt.Rows[i]["target_device_id"].ToString();
                string strTargetIOId = dt.Rows[i]["target_io_device_id"].ToString();
                string strSourceDeviceId = dt.Rows[i]["source_device_id"].ToString();

                // The controller row comes from the current dtCurrentIODevices, which the monitor
                // may have replaced since the trigger; its name becomes the bracketed part of the
                // logged name.
                DataRow drController = dtCurrentIODevices.Rows.Find(strSourceDeviceId);
                string strIOName = drController["device_name"].ToString();
                DateTime iDtTime = DateTime.Now;
                DataRow drTarget = dtAllDevices.Rows.Find(strTargetId);
                // The snapshot path is passed on empty.
                string strSnap = "";
                // A target that is no media-server device, such as "0" for none, has no row to log.
                if (drTarget != null)
                    AddIOTargetDeviceIntoDB(drTarget, strStatus, iDtTime, strSnap, strIOName, strSourceDeviceId, pIPortNum);
            }
        }

        private void DoStartSocketMonitor(int iMiSecs)
        {
            // System.Timers.Timer repeats by default and raises Elapsed on the thread pool, so a
            // slow pass can overlap the next one.
            tSocketMonitor = new System.Timers.Timer(iMiSecs);
            tSocketMonitor.Elapsed += new ElapsedEventHandler(tSocketMonitor_Elapsed);
            tSocketMonitor.Start();
        }
        private void tSocketMonitor_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The socket check runs first, then the controller list check.
            MonitorIOSocket();
            MonitorIODeviceList();
        }

        private void MonitorIOSocket()
        {
            // The counter equals 5 on the sixth pass only, so this block runs once for this
            // object, queuing each listed controller's row for DoRebootIODevice.
            if (iCheckRebootStatus == 5)
            {
                for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
                {
                    DataRow dr = dtCurrentIODevices.Rows.Find(lstCurrentIOPushDevice[i].strDeviceId);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(state =>
                    {
                        DataRow p = (DataRow)state;
                        DoRebootIODevice(p);
                    }), dr);
                }
            }
            int iConnectCount = lstCurrentIOPushDevice.Count;
            int iDiscCount = 0;
            int iErrorCount = 0;
            for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
            {
                // Entries with bIsChannel set are skipped.
                if (!lstCurrentIOPushDevice[i].bIsChannel)
                {
                    bool bStatus = true;
                    DataRow dr = dtCurrentIODevices.Rows.Find(lstCurrentIOPushDevice[i].strDeviceId);
                    // More than 60 seconds since the last handled line counts as lost; with the
                    // 20-second tick this is noticed 60 to 80 seconds after that line.
                    if (DateTime.Now.Subtract(lstCurrentIOPushDevice[i].dtSocketTime).TotalSeconds > 60)
                    {
                        lstCurrentIOPushDevice[i].strStatus = eCurrentIOStatus.Disconnected.ToString();
                        bStatus = false;
                        iConnectCount--;
                        iDiscCount++;

                        try
                        {
                            // Closing the socket makes the reader's blocked read fail, so that
                            // work item logs Offline and ends.
                            lstCurrentIOPushDevice[i].scPush.Disconnect(false);
                            lstCurrentIOPushDevice[i].scPush.Close();                            
                        }
                        catch (Exception)
                        {
                            // A socket that is null or already disposed, as after a failed
                            // reconnect, throws here, and the entry is then marked Error instead
                            // of Disconnected.
                            bStatus = false;
                            lstCurrentIOPushDevice[i].strStatus = eCurrentIOStatus.Error.ToString();
                            System.Diagnostics.Debug.WriteLine(string.Format("951B Offline Status ===== Device Id -> {0}, Socket Close Error", dr["device_id"].ToString()));
                            iErrorCount++;
                            iDiscCount--;
                        }
                        finally
                        {
                            // Cleared in every case, so the check below always queues a reconnect.
                            lstCurrentIOPushDevice[i].scPush = null;
                            
                        }
                        if (lstCurrentIOPushDevice[i].scPush == null)
                        {
                            // The heartbeat is not reset here, so until the new connection
                            // delivers a line each later tick repeats this: the null socket
                            // throws, the entry is marked Error, and one more connection attempt
                            // is queued.
                            ThreadPool.QueueUserWorkItem(new WaitCallback(state =>
                            {
                                object[] parms = (object[])state;
                                DataRow pDr = (DataRow)parms[0];
                                SuppportPushDevice p = (SuppportPushDevice)parms[1];
                                GetResponseMessage(pDr, p);

                            }), new object[] { dr, lstCurrentIOPushDevice[i] });
                        }
                    }
                    else
                    {
                        // A connection heard from within 60 seconds is marked Idle, which also
                        // replaces an earlier Trigger status.
                        lstCurrentIOPushDevice[i].strStatus = eCurrentIOStatus.Idle.ToString();
                    }
                    if (!bStatus)
                        System.Diagnostics.Debug.WriteLine(string.Format("===== Device Id -> {0} Status -> {1}", dr["device_id"].ToString(), bStatus));

                }
            }
            iCheckRebootStatus++;
        }

        private void DoRebootIODevice(DataRow dr)
        {
        }

        public void StopReceiveIOTrigger()
        {
            DoStopReceiverService();
        }

        private void DoStopReceiverService()
        {
            // The timer is stopped but kept; reader threads still running end through their read
            // failure once their sockets close.
            if (tSocketMonitor != null) tSocketMonitor.Stop();
            for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
            {
                if (!lstCurrentIOPushDevice[i].bIsChannel)
                {
                    try
                    {
                        // An entry whose socket is already null throws here; the error is written
                        // to debug output and the loop goes on.
                        lstCurrentIOPushDevice[i].scPush.Close();
                        lstCurrentIOPushDevice[i].scPush = null;
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Debug.WriteLine(e.Message);
                        System.Diagnostics.Debug.WriteLine(e.Source);
                        System.Diagnostics.Debug.WriteLine(e.StackTrace);
                    }
                }
            }
            // The list is emptied and replaced; the port arrays and the shared color keep their
            // values.
            lstCurrentIOPushDevice.Clear();
            lstCurrentIOPushDevice = new List<SuppportPushDevice>();
        }

        private void DoStopSocketMonitor()
        {
            // Stops and releases the timer; a null timer throws inside the try and is only written
            // to debug output.
            try
            {
                tSocketMonitor.Stop();
                tSocketMonitor.Close();
                tSocketMonitor = null;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                System.Diagnostics.Debug.WriteLine(e.Source);
                System.Diagnostics.Debug.WriteLine(e.StackTrace);                
            }
        }
        /// <summary>
        /// Keeps a second overlapping timer pass from running the list check while one is in
        /// progress.
        /// </summary>
        private bool bIsChecking = false;
        private void MonitorIODeviceList()
        {
            if (!bIsChecking)
            {
                bIsChecking = true;
                try
                {
                    // A fresh load of io_controllers, which also reloads the device lookup tables
                    // when controllers exist.
                    DataTable dt = GetIODeviceData();
                    List<string> lstNewDeviceId = new List<string>();
                    List<string> lstRemoveDeviceId = new List<string>();
                    if (GetDiffRecords(dt, out lstNewDeviceId, out lstRemoveDeviceId))
                    {
                        // The table is swapped before new controllers are added, because
                        // CreateSingleDeviceSocket looks their rows up in dtCurrentIODevices. When
                        // the ids are unchanged the old table stays, so edits to an existing
                        // controller's address or credentials are not read here.
                        ReplaceCurrentDBInIOList(dt);

                        // New controllers get no DoProcessInitStatus row; their io_push_status row
                        // is inserted by UpdateIOStatusInDB on their first port-4 line.
                        for (int i = 0; i < lstNewDeviceId.Count; i++)
                            AddNewDeviceToIOList(lstNewDeviceId[i]);
                        for (int i = 0; i < lstRemoveDeviceId.Count; i++)
                            RemoveDeviceFromIOList(lstRemoveDeviceId[i]);
                    }
                }
                finally
                {
                    bIsChecking = false;
                }
            }

        }

        /// <summary>
        /// Compares listed entries with dtNow by id: a list {A,B} against a table {B,C} gives
        /// remove [A] and add [C] and returns true, while an unchanged id set returns false with
        /// both lists empty.
        /// </summary>
        private bool GetDiffRecords(DataTable dtNow, out List<string> lstAdd, out List<string> lstRemove)
        {
            bool bHasDiff = false;
            lstAdd = new List<string>();
            lstRemove = new List<string>();
            List<string> lstIn = new List<string>();

            for (int i = 0; i < lstCurrentIOPushDevice.Count; i++)
            {
                // Rows.Contains uses the device_id primary key set in GetIODeviceData.
                if (dtNow.Rows.Contains(lstCurrentIOPushDevice[i].strDeviceId))
                {
                    if (!lstIn.Contains(lstCurrentIOPushDevice[i].strDeviceId))
                        lstIn.Add(lstCurrentIOPushDevice[i].strDeviceId);
                }
                else
                    lstRemove.Add(lstCurrentIOPushDevice[i].strDeviceId);
            }

            for (int i = 0; i < dtNow.Rows.Count; i++)
            {
                // Table rows whose id was not found among the listed entries are new.
                if (lstIn.Contains(dtNow.Rows[i]["device_id"].ToString()))
                {
                }
                else
                {
                    lstAdd.Add(dtNow.Rows[i]["device_id"].ToString());
                }
            }

            if (lstAdd.Count > 0 || lstRemove.Count > 0)
                bHasDiff = true;
            return bHasDiff;
        }
        private void ReplaceCurrentDBInIOList(DataTable dt)
        {
            dtCurrentIODevices = dt;
        }
        /// <summary>
        /// The id must already be in dtCurrentIODevices, since CreateSingleDeviceSocket reads the
        /// row from there.
        /// </summary>
        public void AddNewDeviceToIOList(string strDeviceId)
        {
            AddNewSupportDeviceToList(strDeviceId, null, DateTime.Now, DateTime.Now, eCurrentIOStatus.Initializing.ToString(), null, "", false, false);
            CreateSingleDeviceSocket(lstCurrentIOPushDevice.Find(delegate(SuppportPushDevice p) { return p.strDeviceId == strDeviceId; }));
        }
        public void RemoveDeviceFromIOList(string strDeviceId)
        {
            if (lstCurrentIOPushDevice.Where(t => t.strDeviceId == strDeviceId).Count() > 0)
            {
                SuppportPushDevice sp = lstCurrentIOPushDevice.Find(delegate(SuppportPushDevice p) { return p.strDeviceId == strDeviceId; });
                // The status row is deleted and the entry removed before the socket is
                // disconnected.
                DoDeleteNonExistDevice(sp.strDeviceId);
                lstCurrentIOPushDevice.Remove(sp);
                try
                {
                    // Disconnect ends the connection, after which the reader's next read fails or
                    // sees end of stream, logs Offline and returns.
                    if (sp.scPush != null)
                        sp.scPush.Disconnect(false);
                    sp = null;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.Message);
                    System.Diagnostics.Debug.WriteLine(e.Source);
                    System.Diagnostics.Debug.WriteLine(e.StackTrace);
                }
            }
        }

        #region Update Status into Database
        /// <summary>
        /// Failures are only written to debug output, so this can be called from the readers'
        /// exception handlers without throwing again.
        /// </summary>
        private void AddIOLogToDB(DataRow dr, string strIOStatus)
        {
            try
            {
                #region SQL
                // The time is formatted with the invariant culture as yyyy/MM/dd HH:mm:ss.
                string strSQL = @"INSERT INTO io_push_log (io_device_id, io_name, io_ip, io_port, io_model, io_status, status_time) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)";
                this.mDA.AddInfoData(strSQL
                 ,new object[] { dr["device_id"], dr["device_name"], dr["ip_address"], dr["port"], dr["model"], strIOStatus
                     , DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) });
                #endregion
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                System.Diagnostics.Debug.WriteLine(e.StackTrace);
                System.Diagnostics.Debug.WriteLine(e.Source);
            }
        }
        /// <summary>
        /// Select, then insert or update keyed by io_device_id, so a controller missing from
        /// io_push_status, such as one added by the monitor, gets its row on first use.
        /// </summary>
        private void UpdateIOStatusInDB(string strIODeviceId, string strInputPortStatus, string strOutputPortStatus)
        {
            #region SQL
            string strSQL = string.Format(@"SELECT * FROM io_push_status WHERE io_device_id='{0}'", strIODeviceId);
            DataTable dt = this.mDA.GetInfoData(strSQL).Tables[0];
            if (dt.Rows.Count == 0)
            {
                strSQL = string.Format(@"INSERT INTO io_push_status (io_device_id, input_port_status, output_port_status, update_time) VALUES ('{0}', '{1}', '{2}', '{3}')"
                 , strIODeviceId, strInputPortStatus, strOutputPortStatus
                 , DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                this.mDA.AddInfoData(strSQL);
            }
            else
            {
                strSQL = string.Format(@"UPDATE io_push_status SET input_port_status = '{0}', output_port_status = '{1}', update_time='{2}' WHERE io_device_id='{3}'"
                 , strInputPortStatus, strOutputPortStatus, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), strIODeviceId);
                this.mDA.UpdateInfoData(strSQL);
            }
            #endregion
        }
        private void TruncateStatusTable()
        {
            #region SQL
            // Run once at start, before any default rows are seeded.
            string strSQL = string.Format(@"TRUNCATE TABLE io_push_status", new object[]{ });
            this.mDA.UpdateInfoData(strSQL);
            #endregion
        }
      
        private void DoDeleteNonExistDevice(string strDeviceId)
        {
            #region SQL
            string strSQL = string.Format(@"DELETE FROM io_push_status WHERE io_device_id='{0}'", strDeviceId);
            this.mDA.UpdateInfoData(strSQL);
            #endregion
        }
        /// <summary>
        /// Inserts the default row only when none exists; "1,1,1,1" and "0,0,0,0" match the
        /// starting values GetPortStatus uses, so the stored row and the in-memory arrays agree
        /// before the first port line.
        /// </summary>
        private void DoProcessInitStatus(string strIODeviceId)
        {
            #region SQL
            string strSQL = string.Format(@"SELECT * FROM io_push_status WHERE io_device_id='{0}'", strIODeviceId);
            DataTable dt = this.mDA.GetInfoData(strSQL).Tables[0];
            if (dt.Rows.Count == 0)
            {
                strSQL = string.Format(@"INSERT INTO io_push_status (io_device_id, input_port_status, output_port_status, update_time) VALUES ('{0}', '{1}', '{2}', '{3}')"
                 , strIODeviceId, "1,1,1,1", "0,0,0,0"
                 , DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                this.mDA.AddInfoData(strSQL);
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// The input port's own row, with is_input 1; the bank-project handler reads
        /// out_port_mapping from its first row.
        /// </summary>
        private DataTable GetIOPortsMapping(string strIODeviceID, int iInPort)
        {
            #region SQL
            string strSQL = string.Format(@"SELECT * FROM io_controllers_ports WHERE device_id = '{0}' AND port_num = '{1}' AND is_input = '{2}'"
                , strIODeviceID, iInPort, 1);
            DataTable dt = this.mDA.GetInfoData(strSQL).Tables[0];
            #endregion
            return dt;
        }
    }
}
