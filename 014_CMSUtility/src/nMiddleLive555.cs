/*
 * Runs a pool of add-in processes that host nLive555 clients. Each client watches one camera's
 * RTSP stream for trigger events, which end up in the trigger_data table. PreparenLive555 must run
 * first: it starts iAddInsCount processes and picks up the add-in token that AddCameraToListen
 * later activates, with 32 clients per process. Client reports arrive in
 * melbetraClient_OnEventInfo, which drops repeats, resolves the device from the database, stores
 * the trigger and bumps a counter. MonitornLive555Status reads that counter to judge whether the
 * pool has stalled. The device table and the two lists move together, and ShutdownnLive555 closes
 * every client and process and empties them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Data;
using System.IO;
using System.Configuration;

using System.Collections;
using System.Diagnostics;
using System.AddIn.Hosting;
using System.Collections.ObjectModel;
using System.AddIn;

using MelbeTra.nlive555.DORSAZA;
using DORSAZA.HostAddInViews;

namespace CMS.Utility
{
    public class nMiddleLive555
    {
        public event InfoEventHandler OnEventRecInfo;
        public event InfoEventHandler OnEventPlayInfo;
        public delegate void InfoEventHandler(object sender, InfoEventArgs args);
        /// <summary>
        /// Serialises the trigger handler. No other method takes this lock.
        /// </summary>
        private object syncRoot = new Object();

        private const int MaxConnPerAddIn = 32;

        /// <summary>
        /// The ip, time and count of the last stored report. An identical next report is skipped.
        /// PreparenLive555 resets them.
        /// </summary>
        private string strPreIp_ = "";
        private DateTime dtPreTime_;
        private string strPreCh_ = "";

        public bool bIsReady = false;
        public bool bIsEventRec = false;
        public bool bIsEventPlay = false;

        /// <summary>
        /// Number of add-in processes to start. It must be set before PreparenLive555. Together
        /// with MaxConnPerAddIn it caps the cameras that can be listened to: for example, 2
        /// processes allow 64.
        /// </summary>
        public int iAddInsCount = 0;

        /// <summary>
        /// The started processes, indexed by the pool slot that AddCameraToListen computes.
        /// </summary>
        public List<AddInProcess> lstnLive555AddIns = new List<AddInProcess>();
        /// <summary>
        /// Active clients in the order their cameras were added. Position i belongs to the
        /// device_id at position i of lstCurrentListenDevice, and RemoveCameraToListen depends on
        /// that pairing.
        /// </summary>
        public List<ILive555AddIn> lstnLive555Client = new List<ILive555AddIn>();

        /// <summary>
        /// Keyed by "SourceIp:SourcePort" with the camera's DataRow as the value. A key already
        /// present blocks a second add of that camera.
        /// </summary>
        public Hashtable htCurrentListenDevice = new Hashtable();
        public List<string> lstCurrentListenDevice = new List<string>();


        /// <summary>
        /// Settings come from the configuration file of MainControlPanel.exe, not from this
        /// assembly's own file.
        /// </summary>
        public Configuration config = ConfigurationManager.OpenExeConfiguration("MainControlPanel.exe");

        DataAccessLibrary.MySQL_DataAccess da = new DataAccessLibrary.MySQL_DataAccess();

        /// <summary>
        /// Looks for add-ins of type t in the Pipeline folder under the current directory. An empty
        /// result is only logged and returned, so indexing it, as PreparenLive555 does, then
        /// throws.
        /// </summary>
        private static Collection<AddInToken> GetAddInTokens(Type t)
        {
            string path = Path.Combine(Environment.CurrentDirectory, "Pipeline");
            Collection<AddInToken> tokens = AddInStore.FindAddIns(t, path);

            if (tokens.Count == 0)
            {
                Debug.WriteLine("No Add-In Tokens were found.");
            }

            return tokens;
        }

        private static string EscapeSqlValue(string strValue)
        {
            return strValue == null ? null : strValue.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Set by PreparenLive555 and reused for every client activation.
        /// </summary>
        private AddInToken token = null;
        /// <summary>
        /// Holds the process ID of the last process started. The health check looks only at this
        /// one.
        /// </summary>
        public int inLive555Id = 0;
        /// <summary>
        /// How many checks in a row without a new trigger are tolerated. PreparenLive555 overwrites
        /// it from configuration.
        /// </summary>
        public int iNeedAdvancednLive555CheckMins_ = 20;

        /// <summary>
        /// Watchdog counters. iCurrentCount grows with each trigger report, iPreCount keeps its
        /// value at the last check, and iWaitingCount counts checks without growth. iCurrentCount
        /// starts above iPreCount, so the first check counts as progress.
        /// </summary>
        int iWaitingCount = 0;
        int iPreCount = 0;
        int iCurrentCount = 1;

        /// <summary>
        /// Resets the state and starts the add-in processes. The config key
        /// nLive5555AdvancdCheckTimes must exist and be numeric, otherwise the call throws before
        /// any process starts. The lists are replaced, not closed; closing is ShutdownnLive555's
        /// job.
        /// </summary>
        public void PreparenLive555()
        {
            strPreIp_ = "";
            dtPreTime_ = new DateTime();
            strPreCh_ = "";

            iNeedAdvancednLive555CheckMins_ = Convert.ToInt32(config.AppSettings.Settings["nLive5555AdvancdCheckTimes"].Value);

            lstnLive555AddIns = new List<AddInProcess>();
            lstnLive555Client = new List<ILive555AddIn>();

            htCurrentListenDevice = new Hashtable();
            lstCurrentListenDevice = new List<string>();

            // Appends to a daily log file in the logs folder under the current directory. That
            // folder must already exist, or the StreamWriter throws.
            using (StreamWriter sw = new StreamWriter(Environment.CurrentDirectory + string.Format(@"\logs\nLive555InitShut_{0}.log", DateTime.Now.ToString("yyyy-MM-dd")), true))
            {
                sw.WriteLine(string.Format("{0} -> Prepare nLive555, addInsCount -> {1}",
                                DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), iAddInsCount.ToString()));

                #region create An AddIn for the nLive555
                // The token lookup repeats on every pass and takes the first token found. With no
                // add-in in the Pipeline folder this throws. With iAddInsCount at zero no process
                // starts, token keeps its previous value and bIsReady still becomes true.
                for (int AddInsCount = 0; AddInsCount < iAddInsCount; AddInsCount++)
                {
                    // Find the nLive555 Add-In token and start a process for it.
                    token = GetAddInTokens(typeof(ILive555AddIn))[0];

                    AddInProcess addinLive555 = new AddInProcess();
                    // Starts the external host process. Its ID is logged and kept for the health
                    // check.
                    addinLive555.Start();

                    inLive555Id = addinLive555.ProcessId;
                    sw.WriteLine(string.Format("nLive555 ID -> {0}", inLive555Id.ToString()));

                    lstnLive555AddIns.Add(addinLive555);
                }
                #endregion

                bIsReady = true;

                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Returns false when the last started add-in process no longer exists. With
        /// bNeedAdvancedCheck set, it also returns false when triggers have stalled too long.
        /// </summary>
        public bool MonitornLive555Status(bool bNeedAdvancedCheck)
        {
            bool bCheckAddinStatus = true;

            using (StreamWriter sw = new StreamWriter(Environment.CurrentDirectory + string.Format(@"\logs\nLive555Status_{0}.log", DateTime.Now.ToString("yyyy-MM-dd")), true))
            {
                try
                {
                    // GetProcessById throws when no process has that ID, and that exception is the
                    // only signal used here.
                    Process.GetProcessById(inLive555Id);
                }
                catch (Exception exp_1)
                {
                    bCheckAddinStatus = false;

                    sw.WriteLine(exp_1.Message);
                    sw.WriteLine(exp_1.Source);
                    sw.WriteLine(exp_1.StackTrace);
                }

                //監控nLive555的連線情形，如果持續一個時間都沒有偵測到任何trigger event進來就
                //自動重起
                //Advanced Mode
                if (bNeedAdvancedCheck)
                    bCheckAddinStatus = MonitorAdvancedStatus(sw, bCheckAddinStatus); 
                
                sw.Flush();
                sw.Close();
            }

            return bCheckAddinStatus;
        }

        /// <summary>
        /// Called once per status check. It returns false once iWaitingCount passes the limit.
        /// Example with a limit of 20: a new trigger resets the wait to 0, and the 21st check in a
        /// row without a new trigger returns false.
        /// </summary>
        public bool MonitorAdvancedStatus(StreamWriter sw, bool bStatus)
        {
            sw.WriteLine(string.Format("Current Trigger Count -> {0}", iCurrentCount.ToString()));

            // Growth since the last check counts as activity. An unchanged count counts as one
            // more waiting check.
            if (iPreCount < iCurrentCount)
            {
                iPreCount = iCurrentCount;

                iWaitingCount = 0;
            }
            else if (iPreCount == iCurrentCount)
                iWaitingCount++;

            if (iWaitingCount > iNeedAdvancednLive555CheckMins_)
            {
                sw.WriteLine(string.Format("{0} Waiting Count is over then limit! -> {1}",
                                            DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), iWaitingCount.ToString()));

                // After a stall is reported, the counters return to their start values. The next
                // check then sees growth from 0 to 1 and starts waiting from zero again.
                iWaitingCount = 0;

                iPreCount = 0;
                iCurrentCount = 1;

                bStatus = false;
            }

            return bStatus;
        }

        /// <summary>
        /// Closes every client, then shuts down every add-in process, logging and skipping any that
        /// fail. It finally empties all four collections so a later prepare starts from nothing.
        /// </summary>
        public void ShutdownnLive555()
        {
            using (StreamWriter sw = new StreamWriter(Environment.CurrentDirectory + string.Format(@"\logs\nLive555InitShut_{0}.log", DateTime.Now.ToString("yyyy-MM-dd")), true))
            {
                sw.WriteLine(string.Format("{0} -> Shutdown process, addInsCount -> {1}",
                               DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), iAddInsCount.ToString()));
                if (lstnLive555Client.Count > 0)
                {
                    sw.WriteLine(string.Format("Do client closed, LiveClinetCount -> {0}", lstnLive555Client.Count.ToString()));
                    for (int i = 0; i < lstnLive555Client.Count; i++)
                    {
                        try
                        {
                            // A failing close is logged and the loop moves on to the next client.
                            lstnLive555Client[i].LiveClose();
                        }
                        catch (Exception exp)
                        {
                            sw.WriteLine(exp.Message);
                            sw.WriteLine(exp.StackTrace);
                            sw.WriteLine(exp.Source);
                            Debug.WriteLine(exp.Message);
                        }
                    }
                }

                sw.WriteLine(string.Format("Do Addins closed, LiveAddinsCount -> {0}", lstnLive555AddIns.Count.ToString()));

                //每一次Shutdown都把process拿掉，由於拿掉process都會把之前new出來的物件都殺掉
                //所以那些objects都必須在此做dispose，確保不會在管理未釋放的記憶體區域
                for (int i = 0; i < lstnLive555AddIns.Count; i++)
                {
                    try
                    {
                        lstnLive555AddIns[i].Shutdown();
                    }
                    catch (Exception exp)
                    {
                        sw.WriteLine(exp.Message);
                        sw.WriteLine(exp.StackTrace);
                        sw.WriteLine(exp.Source);
                        Debug.WriteLine(exp.Message);
                    }
                }

                // The device table and lists are cleared to match the now empty pool. token and
                // inLive555Id are left as they are.
                htCurrentListenDevice.Clear();
                lstCurrentListenDevice.Clear();
                lstnLive555Client.Clear();
                lstnLive555AddIns.Clear();

                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Starts listening to one camera described by a DataRow with SourceIp, SourcePort,
        /// SourceUserId, SourceUserPw, TriggerInfoCh and device_id. It returns true with no action
        /// when the camera is already listed or SourceIp is empty. It returns false when opening
        /// fails or any step throws.
        /// </summary>
        public bool AddCameraToListen(DataRow drTriggerInfo)
        {
            bool bResult = true;

            using (StreamWriter sw = new StreamWriter(Environment.CurrentDirectory + string.Format(@"\logs\nLive555CameraStatus_{0}.log", DateTime.Now.ToString("yyyy-MM-dd")), true))
            {
                // A camera is added only when its ip:port key is new and its SourceIp is not
                // empty.
                try
                {
                    //沒有事先被使用，當然我們就把他
                    if (!htCurrentListenDevice.ContainsKey(string.Format("{0}:{1}", drTriggerInfo["SourceIp"].ToString(), drTriggerInfo["SourcePort"].ToString())) &&
                        drTriggerInfo["SourceIp"].ToString() != "")
                    {
                        sw.WriteLine(string.Format("{0} -> Add Camera to nLive555 -> {1}",
                                                    DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), drTriggerInfo["SourceIp"].ToString()));

                        // The camera is added before the pool index is computed, so the count
                        // below already includes it.
                        htCurrentListenDevice.Add(string.Format("{0}:{1}", drTriggerInfo["SourceIp"].ToString(), drTriggerInfo["SourcePort"].ToString()), drTriggerInfo);

                        // The count already includes the new camera, so counts 1 to 32 give
                        // process 0 and count 33 gives process 1.
                        int iAddInIndex = (htCurrentListenDevice.Count - 1) / MaxConnPerAddIn;

                        // Activate an abstract handle, which can be used
                        // after the AddIn has been isolated in its own
                        // application domain and process.
                        //
                        ILive555AddIn melbetraClient = null;
                        sw.WriteLine(string.Format("Create nLive555 Clinet to Monitor."));
                        if (melbetraClient == null)
                        {
                            // Activation needs the token from PreparenLive555 and a started
                            // process at iAddInIndex. For example, a 33rd camera with only one
                            // process throws here, and the catch turns that into false.
                            melbetraClient = token.Activate<ILive555AddIn>(lstnLive555AddIns[iAddInIndex], AddInSecurityLevel.FullTrust);
                            // Every client reports to the same handler, which is why that handler
                            // locks.
                            melbetraClient.OnEventInfo += new EventHandler<InfoEventArgs>(melbetraClient_OnEventInfo);
                        }

                        lstnLive555Client.Add(melbetraClient);
                        lstCurrentListenDevice.Add(drTriggerInfo["device_id"].ToString());

                        sw.WriteLine(string.Format("End Create nLive555 Clinet to Monitor, ID- > {0}", (lstCurrentListenDevice.Count - 1).ToString()));
                        sw.WriteLine(string.Format("Open nLive555 Clinet to Monitor."));

                        
                        bResult = lstnLive555Client[htCurrentListenDevice.Count - 1].
                        LiveOpen(drTriggerInfo["SourceUserId"].ToString(), drTriggerInfo["SourceUserPw"].ToString(),
                        string.Format("rtsp://{0}:{1}/{2}", drTriggerInfo["SourceIp"].ToString(), drTriggerInfo["SourcePort"].ToString(), drTriggerInfo["TriggerInfoCh"].ToString()));
                        sw.WriteLine(string.Format("End Open nLive555 Clinet to Monitor."));

                        // A failed open removes the three entries added above, so the same camera
                        // can be tried again.
                        if (!bResult)
                        {
                            sw.WriteLine(string.Format("Open fail."));
                            lstCurrentListenDevice.Remove(drTriggerInfo["device_id"].ToString());
                            htCurrentListenDevice.Remove(string.Format("{0}:{1}", drTriggerInfo["SourceIp"].ToString(), drTriggerInfo["SourcePort"].ToString()));
                            lstnLive555Client.Remove(melbetraClient);
                        }
                    }
                }
                catch (Exception exp)
                {
                    sw.WriteLine(exp.Message);
                    sw.WriteLine(exp.Source);
                    sw.WriteLine(exp.StackTrace);
                    bResult = false;
                }

                sw.Flush();
                sw.Close();
            }

            return bResult;
        }

        /// <summary>
        /// Stops listening to one camera; the DataRow needs SourceIp, SourcePort and device_id. A
        /// camera not in the table leaves the result true with no action.
        /// </summary>
        public bool RemoveCameraToListen(DataRow drDeviceInfo)
        {
            bool bResult = true;

            using (StreamWriter sw = new StreamWriter(Environment.CurrentDirectory + string.Format(@"\logs\nLive555CameraStatus_{0}.log", DateTime.Now.ToString("yyyy-MM-dd")), true))
            {
                try
                {
                    if (htCurrentListenDevice.ContainsKey(string.Format("{0}:{1}", drDeviceInfo["SourceIp"].ToString(), drDeviceInfo["SourcePort"].ToString())))
                    {
                        sw.WriteLine(string.Format("{0} -> Remove Camera from nLive555 -> {1}",
                                                    DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), drDeviceInfo["SourceIp"].ToString()));

                        int iIndex = -1;
                        // The client's position is found by device_id, which relies on
                        // lstCurrentListenDevice and lstnLive555Client sharing one order. If the
                        // id is absent, iIndex stays -1, the indexing below throws, and the method
                        // returns false with the table untouched.
                        for (int i = 0; i < lstCurrentListenDevice.Count; i++)
                        {
                            if (lstCurrentListenDevice[i] == drDeviceInfo["device_id"].ToString())
                            {
                                iIndex = i;
                                break;
                            }
                        }

                        sw.WriteLine(string.Format("Close the client ID -> {0}", iIndex.ToString()));

                        //把個別monitor clientnLive555關起來
                        ILive555AddIn melbetraClient = lstnLive555Client[iIndex];
                        sw.WriteLine(string.Format("Close nLive555 Clinet to Monitor."));
                        // The result reports the close. The entries below are removed whether or
                        // not it succeeded.
                        bResult = melbetraClient.LiveClose();
                        sw.WriteLine(string.Format("Close nLive555 Clinet to Monitor."));

                        // Both lists lose the element at the same position, so later entries stay
                        // paired.
                        htCurrentListenDevice.Remove(string.Format("{0}:{1}", drDeviceInfo["SourceIp"].ToString(), drDeviceInfo["SourcePort"].ToString()));
                        lstCurrentListenDevice.Remove(drDeviceInfo["device_id"].ToString());
                        lstnLive555Client.Remove(melbetraClient);
                        melbetraClient = null;

                        sw.WriteLine(string.Format("Removed form List."));
                    }
                }
                catch (Exception exp)
                {
                    sw.WriteLine(exp.Message);
                    sw.WriteLine(exp.Source);
                    sw.WriteLine(exp.StackTrace);
                    bResult = false;
                }

                sw.Flush();
                sw.Close();
            }

            return bResult;
        }

        /// <summary>
        /// Handles one report from any client. The report text has six ';'-separated key=value
        /// parts: part 1 holds ip:port, part 2 the event flag, part 3 the motion flag, part 4 the
        /// time and part 5 a count used as a row index. Reports of any other shape are only logged.
        /// </summary>
        private void melbetraClient_OnEventInfo(object sender, InfoEventArgs args)
        {
            #region to put the trigger info event to the trigger eventParameter from melbetraClient

            // Clients report on their own threads: one report at a time writes the log file and
            // the last-report fields.
            lock (syncRoot)
            using (StreamWriter sw = new StreamWriter(Environment.CurrentDirectory + string.Format(@"\logs\nLive555_Trigger_{0}.log", DateTime.Now.ToString("yyyy-MM-dd")), true))
            {
                // Every call, malformed or repeated reports included, raises iCurrentCount at the
                // end. The watchdog therefore counts reports, not stored triggers.
                string strOnEventRecInfo = "Null", strOnEventPlayInfo = "Null";

                // ToString on a delegate gives its type name, so the log shows whether a handler
                // is attached, not which one.
                if (OnEventRecInfo != null)
                    strOnEventRecInfo = OnEventRecInfo.ToString();

                if (OnEventPlayInfo != null)
                    strOnEventPlayInfo = OnEventPlayInfo.ToString();

                sw.WriteLine(string.Format("{0} Is Event Record -> {1}, Is EventPlay -> {2}, EventTriggerInfo -> {3}, EventPlayInfo -> {4}, Get Trigger Count! -> {5},  content -> {6}",
                                            DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo),
                                            bIsEventRec.ToString(), bIsEventPlay.ToString(), strOnEventRecInfo, strOnEventPlayInfo, iCurrentCount.ToString(), args.Info));

                //為了平行處理這件事情，將原來一個device_id -> 一個nLive555重新修改設計
                //
                    #region define trigger info content from nLive555

                        var strInfo = (args.Info).Split(';');
                        //Count = 收到的total connection count
                        //由於是IP Cameras送上來的DeviceIp有可能會有不同的Port用來區分同一個Ip但是不同的channel
                        //Time = trigger 的時間
                        //Ch = 是CMS IPCamera  device 的 號碼 1 - 64 號 (不是從 privilege list上的no), 32 是Counter/Digital Input
                        //格式正常才送去操作
                        if (strInfo.Length == 6)
                        {
                            // Only the host part before ':' is kept, so several ports on one IP
                            // lead to the same device query.
                            var strDeviceIp = (strInfo[1].Split('='))[1].Split(':')[0];
                            var strCount = (strInfo[5].Split('='))[1];
                            // Convert.ToDateTime parses with the current culture and throws on
                            // text it cannot read.
                            var dtTime = Convert.ToDateTime((strInfo[4].Split('='))[1]);
                            
                            // A report counts as a repeat only if its ip, time and count all equal
                            // the last stored report; a change in any of them stores a new
                            // trigger. Times are compared through their default string form.
                            if (strDeviceIp != strPreIp_ ||
                                dtTime.ToString() != dtPreTime_.ToString() ||
                                strCount != strPreCh_
                                )
                            {
                                strPreIp_ = strDeviceIp;
                                dtPreTime_ = dtTime;
                                strPreCh_ = strCount;

                                string strDeviceId = "";
                
                                string strIsEvent = (strInfo[2].Split('='))[1];
                                string strIsMotion = (strInfo[3].Split('='))[1];
                                string strTriggerName = "Motion Trigger";
                                // Fetches every device sharing the source IP. The left joins add
                                // the device's trigger name, which is empty when none is
                                // configured.
                                string strSelect = string.Format("SELECT A.DeviceId, B.trigger_alarm, C.trigger_name FROM avmediaserver AS A LEFT JOIN privilege_device_additional AS B ON A.DeviceId = B.device_id LEFT JOIN trigger_type AS C ON B.trigger_alarm = C.rowid WHERE A.SourceIp = '{0}'", EscapeSqlValue(strDeviceIp));

                                DataTable dtDeviceInfo = da.GetInfoData(strSelect).Tables[0];
                                // With several rows, the count picks one: for example, count 2
                                // selects the third row. An out-of-range or non-numeric count
                                // falls back to the first row and keeps the name "Motion Trigger".
                                if (dtDeviceInfo.Rows.Count > 1)
                                {
                                    try
                                    {
                                        strDeviceId = (dtDeviceInfo.Rows[Convert.ToInt32(strCount)])["DeviceId"].ToString();

                                        if (strIsEvent == "1")
                                            strTriggerName = (dtDeviceInfo.Rows[Convert.ToInt32(strCount)])["trigger_name"].ToString();
                                    }
                                    catch (Exception exp)
                                    {
                                        Debug.WriteLine(exp.Message);

                                        strDeviceId = (dtDeviceInfo.Rows[0])["DeviceId"].ToString();
                                    }
                                }
                                else
                                {
                                    // With a single row, that row is used whatever the count says.
                                    strDeviceId = (dtDeviceInfo.Rows[0])["DeviceId"].ToString();

                                    if (strIsEvent == "1")
                                        strTriggerName = (dtDeviceInfo.Rows[0])["trigger_name"].ToString();
                                }
                
                
                                // trigger_time is the local time when the report is handled, not
                                // the time inside the report. rule_id is left empty and
                                // trigger_from is fixed.
                                strSelect = string.Format("INSERT INTO trigger_data (device_id, rule_id, trigger_time, trigger_name, is_event, is_motion, trigger_from) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')", 
                                                                                            EscapeSqlValue(strDeviceId), "", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo), EscapeSqlValue(strTriggerName), EscapeSqlValue(strIsEvent), EscapeSqlValue(strIsMotion), "MELBETRA");

                                da.AddInfoData(strSelect);
                            }
                        }
                    #endregion

                //記錄trigger次數，等待traffic恢復正常
                iCurrentCount++;

                sw.Flush();
                sw.Close();
            }
            #endregion
        }
    }
}
