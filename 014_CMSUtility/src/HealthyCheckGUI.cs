/*
 * A window that shows the health of enabled media-server devices, reading them from MySQL and
 * taking live status from a shared HealthyCheck instance. The constructor fills the device list
 * and the status-log list synchronously from the database. Once the form loads, a five-second
 * timer checks whether the health check is ready; when it is, UpdateStatus moves to the UI thread,
 * re-reads the device table, counts statuses into four totals, writes each row's status and drops
 * rows whose device is gone. DoStartMonitor runs the health check itself on a pool thread. Closing
 * only hides the form, and each tab change reloads the log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using CMS.Utility; 



namespace CMS.Utility
{
    public class HealthyCheckGUI : Form
    {
        #region Variable.
        /// <summary>
        /// Created in Load with no SynchronizingObject, so Elapsed runs on a pool thread and
        /// UpdateStatus must marshal back to the UI thread.
        /// </summary>
        private System.Timers.Timer    tListUpdator;
        /// <summary>
        /// Replaced on every DoGetAllDeviceList call; its DeviceId primary key is what lets
        /// UpdateStatus look rows up with Rows.Find.
        /// </summary>
        DataTable dtCurrentDevice = new DataTable();
        DataTable dtLogStatus = new DataTable();
        private DataAccessLibrary.MySQL_DataAccess da = new DataAccessLibrary.MySQL_DataAccess();
        /// <summary>
        /// Shared between DoHealthyCheck, which starts it on a pool thread, and the timer handler,
        /// which polls bIsReady and GetCurrentStatus.
        /// </summary>
        HealthyCheck hc = new HealthyCheck();
        private TableLayoutPanel tlpLayout;
        private Panel plAllStatus;
        private TableLayoutPanel tlpAllStatus;
        private Panel plError;
        private Label lblErrorNum;
        private Label lblError;
        private Panel plWarning;
        private Label lblWarningNum;
        private Label lblWarning;
        private Panel plOnline;
        private Label lblOnlineNum;
        private Label lblOnline;
        private Panel plOffline;
        private Label lblOfflineNum;
        private Label lblOffline;
        private ListView lvDeviceList;
        private ColumnHeader colDevceName;
        private ColumnHeader colDeviceIp;
        private ColumnHeader colDevicePort;
        private ColumnHeader colModel;
        private ColumnHeader colStatus;
        private Panel plDeviceList;
        private TabControl tcStatus;
        private TabPage tpStatus;
        private TabPage tpLog;
        private ListView lvLogStatus;
        private ColumnHeader chTime;
        private ColumnHeader chName;
        private ColumnHeader chModel;
        private ColumnHeader chIP;
        private ColumnHeader chPort;
        private ColumnHeader chStatus;

        /// <summary>
        /// True from Load onward and false again once the user closes (hides) the window.
        /// </summary>
        public bool bIsShow = false;
        #endregion


        #region Form control.

        

        /// <summary>
        /// InitializeComponent must run first because both prepare methods fill list views it
        /// creates; both query the database on the calling thread.
        /// </summary>
        public HealthyCheckGUI()
        {
            InitializeComponent();

            DoPrepareDeviceList();
            DoPrepareLogList();
        }

        private void HealthyCheckGUI_Load(object sender, EventArgs e)
        {
           bIsShow = true;
            // Set up the timer for the device list.
            tListUpdator = new System.Timers.Timer(5000);
            // AutoReset is left at its default of true, so the handler repeats every 5000 ms until
            // the form is disposed.
            tListUpdator.Elapsed += new System.Timers.ElapsedEventHandler(tListUpdator_Elapsed);
            tListUpdator.Start();
        }

        private void tListUpdator_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
           
            // Until the health check reports ready, rows keep the "Getting Info.." text set when
            // the list was built.
            if (hc.bIsReady)
                UpdateStatus();
        }

        private void HealthyCheckGUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling keeps the form, its timer and hc alive, so the same instance can be shown
            // again with its state intact.
            e.Cancel = true;
            bIsShow = false;
            this.Hide();
        }
        #endregion


        #region Main.

      
        public void DoStartMonitor()
        {
            // Queued on the thread pool so the caller is not blocked while the health check
            // starts.
            ThreadPool.QueueUserWorkItem(DoHealthyCheck);
        }
        void DoHealthyCheck(Object state)
        {
            hc.StartHealthyCheck();
        }
        void DoGetAllDeviceList()
        {
            // LEFT JOINs keep devices that lack a name or group row, whose fields then show as
            // empty text. INET_ATON sorts by numeric IP rather than text, so every row for one IP
            // and port sits next to the others, which the channel naming in DoPrepareDeviceList
            // relies on.
            string sSql = string.Format(
                               "SELECT " +
                               "A.DeviceId, " +
                               "A.SourceIp, " +
                               "A.SourcePort, " +
                               "A.SourceCh, " +
                               "B.device_name, " +
                               "D.is_NVR, " +
                               "D.device_group_info " +
                               "FROM avmediaserver AS A " +
                               "LEFT JOIN privilege_device AS B " +
                               "ON A.DeviceId = B.device_id " +
                               "LEFT JOIN privilege_device_additional AS C " +
                               "ON A.DeviceId = C.device_id " +
                               "LEFT JOIN privilege_device_group AS D " +
                               "ON B.device_group_id = D.device_group_id " +
                               "WHERE A.FlagEnabled='1' " +
                               "ORDER BY INET_ATON(A.SourceIp), A.SysId ASC");

            // The primary key set on the next line is what Rows.Find needs; setting it throws if
            // DeviceId repeats in the result.
            dtCurrentDevice = da.GetInfoData(sSql).Tables[0];
         
            // When we use Find, it specfy the Primary Key.
            dtCurrentDevice.PrimaryKey = new DataColumn[] { dtCurrentDevice.Columns["DeviceId"] };

        }
        /// <summary>
        /// Loads the whole log, newest first; LEFT JOINs keep entries whose device is gone, showing
        /// their name and address as empty.
        /// </summary>
        private void GetStatusLog(int iStart, int iNum)
        {
            string sSql = string.Format(
                             "SELECT S.rowid, " +
                             "S.status_time, " +
                             "S.status, " +
                             "S.user_name, A.device_name, " +
                             "B.is_NVR, B.device_group_info, " +
                             "C.SourceIp, C.SourcePort, C.SourceCh " +
                             "FROM privilege_push_device_status AS S " +
                             "LEFT JOIN privilege_device AS A ON S.device_id = A.device_id " +
                             "LEFT JOIN privilege_device_group AS B ON A.device_group_id = B.device_group_id " +
                             "LEFT JOIN avmediaserver AS C ON A.device_id = C.DeviceId " +
                             "ORDER BY status_time DESC");
            dtLogStatus = da.GetInfoData(sSql).Tables[0];

        }
        /// <summary>
        /// Builds one row per device in query order. Item.Name holds the DeviceId that UpdateStatus
        /// looks up. The subitems follow the column order, so the status text ends up at index 4.
        /// </summary>
        public void DoPrepareDeviceList()
        {
            DoGetAllDeviceList();
            lvDeviceList.Items.Clear();
            // Holds the IP:port of the previous row; it starts empty so the first row never counts
            // as a repeat.
            string strCurIp = "";
            string strIp = "";
            for(int iIndex = 0 ; iIndex < dtCurrentDevice.Rows.Count ; iIndex++)
            {
                DataRow dr = dtCurrentDevice.Rows[iIndex];
                int iCh = 0;
                // If current need to check ,we will add NVR CH.
                strIp = string.Format("{0}:{1}", dr["SourceIp"].ToString(), dr["SourcePort"].ToString());
                System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                item.Name = dr["DeviceId"].ToString();
                item.Text = dr["device_name"].ToString();
                // A row that repeats the previous IP:port and belongs to a recorder is shown as an
                // indented channel. For example, SourceCh "/ch3" becomes 3 and the text " - Cam
                // (CH3)". Channel 0, and the first row at an address, keep the plain name.
                if (strCurIp == strIp)
                {
                    if (dr["is_NVR"].ToString() == "1")
                    {
                        // A SourceCh that is not a number once "/ch" is removed makes
                        // Convert.ToInt32 throw FormatException; an empty value does too.
                        iCh = Convert.ToInt32(dr["SourceCh"].ToString().Replace("/ch",""));
                        if(iCh != 0 )
                            item.Text = string.Format(" - {0} (CH{1})", dr["device_name"].ToString(), iCh.ToString());
                    }
                        
                }
                System.Windows.Forms.ListViewItem.ListViewSubItem sub1 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                // The group info fills the column headed Model.
                sub1.Text = dr["device_group_info"].ToString();
                item.SubItems.Add(sub1);
                System.Windows.Forms.ListViewItem.ListViewSubItem sub2 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                sub2.Text = dr["SourceIp"].ToString();
                item.SubItems.Add(sub2);
                System.Windows.Forms.ListViewItem.ListViewSubItem sub3 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                sub3.Text = dr["SourcePort"].ToString();
                item.SubItems.Add(sub3);
                System.Windows.Forms.ListViewItem.ListViewSubItem sub4 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                // Placeholder until the first UpdateStatus after hc is ready.
                sub4.Text = "Getting Info..";
                item.SubItems.Add(sub4);
                lvDeviceList.Items.Add(item);

                // Set after the row is built, so the next row is compared with this one.
                strCurIp = string.Format("{0}:{1}", dr["SourceIp"].ToString(), dr["SourcePort"].ToString());
            }

        }

        /// <summary>
        /// Rebuilds the log list from scratch. The columns are time, device name, group info, IP,
        /// port and status.
        /// </summary>
        private void DoPrepareLogList()
        {
            GetStatusLog(0,0);
            lvLogStatus.Items.Clear();
            for (int iIndex = 0; iIndex < dtLogStatus.Rows.Count; iIndex++)
            {
                DataRow dr = dtLogStatus.Rows[iIndex];
                System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                item.Name = dr["rowid"].ToString();
                // The invariant format keeps the date separators as "/" whatever the machine's
                // culture.
                item.Text = Convert.ToDateTime(dr["status_time"]).ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                System.Windows.Forms.ListViewItem.ListViewSubItem sub4 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                int iCh = 0;
                // If current need to check ,we will add NVR CH.

                sub4.Text = dr["device_name"].ToString();
                // A recorder without a media server row has no channel, and keeps the plain name.
                if (dr["is_NVR"].ToString() == "1" && dr["SourceCh"] != DBNull.Value)
                {
                    // For example, "/ch2" gives "Cam (CH2)"; unlike the device list, no indent is
                    // added.
                    iCh = Convert.ToInt32(dr["SourceCh"].ToString().Replace("/ch", ""));
                    if (iCh != 0)
                        sub4.Text = string.Format("{0} (CH{1})", dr["device_name"].ToString(), iCh.ToString());
                }
                item.SubItems.Add(sub4);         
                System.Windows.Forms.ListViewItem.ListViewSubItem sub1 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                sub1.Text = dr["device_group_info"].ToString();
                item.SubItems.Add(sub1);
                System.Windows.Forms.ListViewItem.ListViewSubItem sub2 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                sub2.Text = dr["SourceIp"].ToString();
                item.SubItems.Add(sub2);
                System.Windows.Forms.ListViewItem.ListViewSubItem sub3 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                sub3.Text = dr["SourcePort"].ToString();
                item.SubItems.Add(sub3);

                System.Windows.Forms.ListViewItem.ListViewSubItem sub5 = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                sub5.Text = dr["status"].ToString();
                // Any user name other than "none" is appended, e.g. "Online (admin)"; an empty one
                // gives "Online ()".
                if (dr["user_name"].ToString() != "none")
                    sub5.Text = string.Format("{0} ({1})", dr["status"].ToString(), dr["user_name"].ToString());
                item.SubItems.Add(sub5);
                lvLogStatus.Items.Add(item);
            }
        }
        private void UpdateStatus()
        {
            // The whole refresh runs on the UI thread, including the database query and
            // GetCurrentStatus. From the timer thread it is queued with BeginInvoke, so Elapsed
            // returns at once.
            UIThreadWork(this, delegate()
            {
                // Re-read so that Rows.Find below no longer finds devices that were disabled or
                // removed since the last pass.
                DoGetAllDeviceList();
              
                List<SuppportPushDevice> m_list = hc.GetCurrentStatus();
                int iSucc = 0;
                int iFail = 0;
                int iWarn = 0;
                int iError = 0;
                // The totals count entries in hc's status list, not rows in the list view, so they
                // can differ from the number of visible rows.
                for(int iIndex = 0 ; iIndex < m_list.Count ; iIndex++)
                {
                    // Status strings are compared with underscores as spaces, so Video_Recover
                    // matches "Video Recover" as stored. A status that matches none of these
                    // branches is not counted in any total.
                    if (m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.Online.ToString() ||
                        m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.Video_Recover.ToString().Replace("_", " ") )
                        iSucc++;
                    else if ( m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.Offline.ToString() ||
                        m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.Video_Loss.ToString().Replace("_", " "))
                        iFail++;
                    else if (m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.Error.ToString() ||
                             m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.HDD_Issue.ToString().Replace("_", " ") ||
                             m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.LAN_Port_Loss.ToString().Replace("_", " ") ||
                             m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.WAN_Port_Loss.ToString().Replace("_", " ") )
                        iError++;
                    else if (m_list[iIndex].strStatus == HealthyCheck.eDeviceStatus.HDD_Full.ToString().Replace("_", " ") )
                        iWarn++;
                }
                // Rows to drop are collected first and removed after the loop, because removing
                // them inside the index loop would shift the later items and skip some. Devices
                // added to the database later are never added here; only a new DoPrepareDeviceList
                // call would show them.
                List<System.Windows.Forms.ListViewItem> vDelItem = new List<System.Windows.Forms.ListViewItem>();
                for (int iIndex = 0; iIndex < lvDeviceList.Items.Count; iIndex++)
                {
                    DataRow dr = dtCurrentDevice.Rows.Find(lvDeviceList.Items[iIndex].Name);
                    // Check if current deivce is deleted , if deleted device remove.
                    if (dr != null)
                    {

                        // A listed device with no entry in hc's status list is marked "Not
                        // Supported.".
                        if (m_list.Where(p => p.strDeviceId == dr["DeviceId"].ToString()).Count() > 0)
                        {
                            // When several entries share a DeviceId, Find returns the first.
                            SuppportPushDevice d = m_list.Find(p => p.strDeviceId == lvDeviceList.Items[iIndex].Name);

                            // Index 4 is the status subitem added last in DoPrepareDeviceList.
                            lvDeviceList.Items[iIndex].SubItems[4].Text = d.strStatus;
                        }
                        else
                            lvDeviceList.Items[iIndex].SubItems[4].Text = "Not Supported.";
                    }
                    else
                        vDelItem.Add(lvDeviceList.Items[iIndex]);

                }
                for (int iIndex = 0 ;iIndex < vDelItem.Count ; iIndex++)
                {
                    this.lvDeviceList.Items.Remove(vDelItem[iIndex]);
                }
                lblOnlineNum.Text = iSucc.ToString();
                lblOfflineNum.Text = iFail.ToString();
                lblWarningNum.Text = iWarn.ToString();
                lblErrorNum.Text = iError.ToString();
            });

            
        }
        /// <summary>
        /// Runs code at once when already on the control's thread; otherwise it queues the code
        /// without waiting. BeginInvoke needs a window handle, which exists by the time Load starts
        /// the timer.
        /// </summary>
        void UIThreadWork(Control ctl, MethodInvoker code)
        {
            if (ctl.InvokeRequired)
                ctl.BeginInvoke(code);
            else
                code.Invoke();
        }
        #endregion

        /// <summary>
        /// Runs on every tab change, including a switch back to the status tab, and reloads the
        /// whole log synchronously each time.
        /// </summary>
        private void tcStatus_Selecting(object sender, TabControlCancelEventArgs e)
        {
            DoPrepareLogList();
        }


        #region Windosw Code Region.
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.plAllStatus = new System.Windows.Forms.Panel();
            this.tlpAllStatus = new System.Windows.Forms.TableLayoutPanel();
            this.plError = new System.Windows.Forms.Panel();
            this.lblErrorNum = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.plWarning = new System.Windows.Forms.Panel();
            this.lblWarningNum = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            this.plOnline = new System.Windows.Forms.Panel();
            this.lblOnlineNum = new System.Windows.Forms.Label();
            this.lblOnline = new System.Windows.Forms.Label();
            this.plOffline = new System.Windows.Forms.Panel();
            this.lblOfflineNum = new System.Windows.Forms.Label();
            this.lblOffline = new System.Windows.Forms.Label();
            this.plDeviceList = new System.Windows.Forms.Panel();
            this.lvDeviceList = new System.Windows.Forms.ListView();
            this.colDevceName = new System.Windows.Forms.ColumnHeader();
            this.colModel = new System.Windows.Forms.ColumnHeader();
            this.colDeviceIp = new System.Windows.Forms.ColumnHeader();
            this.colDevicePort = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.tcStatus = new System.Windows.Forms.TabControl();
            this.tpStatus = new System.Windows.Forms.TabPage();
            this.tpLog = new System.Windows.Forms.TabPage();
            this.lvLogStatus = new System.Windows.Forms.ListView();
            this.chTime = new System.Windows.Forms.ColumnHeader();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chModel = new System.Windows.Forms.ColumnHeader();
            this.chIP = new System.Windows.Forms.ColumnHeader();
            this.chPort = new System.Windows.Forms.ColumnHeader();
            this.chStatus = new System.Windows.Forms.ColumnHeader();
            this.tlpLayout.SuspendLayout();
            this.plAllStatus.SuspendLayout();
            this.tlpAllStatus.SuspendLayout();
            this.plError.SuspendLayout();
            this.plWarning.SuspendLayout();
            this.plOnline.SuspendLayout();
            this.plOffline.SuspendLayout();
            this.plDeviceList.SuspendLayout();
            this.tcStatus.SuspendLayout();
            this.tpStatus.SuspendLayout();
            this.tpLog.SuspendLayout();

            this.SuspendLayout();
            // 
            // tlpLayout
            // 
            this.tlpLayout.AutoSize = true;
            this.tlpLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpLayout.ColumnCount = 1;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.Controls.Add(this.plAllStatus, 0, 0);
            this.tlpLayout.Controls.Add(this.plDeviceList, 0, 1);
            this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(0, 0);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.RowCount = 2;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.Size = new System.Drawing.Size(659, 779);
            this.tlpLayout.TabIndex = 1;
            // 
            // plAllStatus
            // 
            this.plAllStatus.Controls.Add(this.tlpAllStatus);
            this.plAllStatus.Dock = DockStyle.Fill;
            this.plAllStatus.Location = new System.Drawing.Point(0, 0);
            this.plAllStatus.Margin = new System.Windows.Forms.Padding(0);
            this.plAllStatus.Name = "plAllStatus";
            this.plAllStatus.Size = new System.Drawing.Size(659, 43);
            this.plAllStatus.TabIndex = 1;
            // 
            // tlpAllStatus
            // 
            this.tlpAllStatus.BackColor = System.Drawing.Color.FromArgb(47, 47, 47);
            this.tlpAllStatus.ColumnCount = 4;
            this.tlpAllStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpAllStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpAllStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpAllStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpAllStatus.Controls.Add(this.plError, 3, 0);
            this.tlpAllStatus.Controls.Add(this.plWarning, 2, 0);
            this.tlpAllStatus.Controls.Add(this.plOnline, 0, 0);
            this.tlpAllStatus.Controls.Add(this.plOffline, 1, 0);
            this.tlpAllStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAllStatus.Location = new System.Drawing.Point(0, 0);
            this.tlpAllStatus.Name = "tlpAllStatus";
            this.tlpAllStatus.RowCount = 1;
            this.tlpAllStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAllStatus.Size = new System.Drawing.Size(659, 43);
            this.tlpAllStatus.TabIndex = 4;
            // 
            // plError
            // 
            this.plError.Controls.Add(this.lblErrorNum);
            this.plError.Controls.Add(this.lblError);
            this.plError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plError.Location = new System.Drawing.Point(492, 0);
            this.plError.Margin = new System.Windows.Forms.Padding(0);
            this.plError.Name = "plError";
            this.plError.Size = new System.Drawing.Size(167, 43);
            this.plError.TabIndex = 3;
            // 
            // lblErrorNum
            // 
            this.lblErrorNum.AutoSize = true;
            this.lblErrorNum.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorNum.ForeColor = System.Drawing.Color.White;
            this.lblErrorNum.Location = new System.Drawing.Point(48, 21);
            this.lblErrorNum.Name = "lblErrorNum";
            this.lblErrorNum.Size = new System.Drawing.Size(14, 15);
            this.lblErrorNum.TabIndex = 4;
            this.lblErrorNum.Text = "0";
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblError.ForeColor = System.Drawing.Color.DarkRed;
            this.lblError.Location = new System.Drawing.Point(3, 21);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(37, 15);
            this.lblError.TabIndex = 3;
            this.lblError.Text = "Error:";
            // 
            // plWarning
            // 
            this.plWarning.Controls.Add(this.lblWarningNum);
            this.plWarning.Controls.Add(this.lblWarning);
            this.plWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plWarning.Location = new System.Drawing.Point(328, 0);
            this.plWarning.Margin = new System.Windows.Forms.Padding(0);
            this.plWarning.Name = "plWarning";
            this.plWarning.Size = new System.Drawing.Size(164, 43);
            this.plWarning.TabIndex = 2;
            // 
            // lblWarningNum
            // 
            this.lblWarningNum.AutoSize = true;
            this.lblWarningNum.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarningNum.ForeColor = System.Drawing.Color.White;
            this.lblWarningNum.Location = new System.Drawing.Point(66, 21);
            this.lblWarningNum.Name = "lblWarningNum";
            this.lblWarningNum.Size = new System.Drawing.Size(14, 15);
            this.lblWarningNum.TabIndex = 3;
            this.lblWarningNum.Text = "0";
            // 
            // lblWarning
            // 
            this.lblWarning.AutoSize = true;
            this.lblWarning.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.ForeColor = System.Drawing.Color.Goldenrod;
            this.lblWarning.Location = new System.Drawing.Point(3, 21);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(56, 15);
            this.lblWarning.TabIndex = 2;
            this.lblWarning.Text = "Warning:";
            // 
            // plOnline
            // 
            this.plOnline.Controls.Add(this.lblOnlineNum);
            this.plOnline.Controls.Add(this.lblOnline);
            this.plOnline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plOnline.Location = new System.Drawing.Point(0, 0);
            this.plOnline.Margin = new System.Windows.Forms.Padding(0);
            this.plOnline.Name = "plOnline";
            this.plOnline.Size = new System.Drawing.Size(164, 43);
            this.plOnline.TabIndex = 0;
            // 
            // lblOnlineNum
            // 
            this.lblOnlineNum.AutoSize = true;
            this.lblOnlineNum.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOnlineNum.ForeColor = System.Drawing.Color.White;
            this.lblOnlineNum.Location = new System.Drawing.Point(68, 21);
            this.lblOnlineNum.Name = "lblOnlineNum";
            this.lblOnlineNum.Size = new System.Drawing.Size(14, 15);
            this.lblOnlineNum.TabIndex = 1;
            this.lblOnlineNum.Text = "0";
            // 
            // lblOnline
            // 
            this.lblOnline.AutoSize = true;
            this.lblOnline.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOnline.ForeColor = System.Drawing.Color.Green;
            this.lblOnline.Location = new System.Drawing.Point(12, 21);
            this.lblOnline.Name = "lblOnline";
            this.lblOnline.Size = new System.Drawing.Size(49, 15);
            this.lblOnline.TabIndex = 0;
            this.lblOnline.Text = "Online: ";
            // 
            // plOffline
            // 
            this.plOffline.Controls.Add(this.lblOfflineNum);
            this.plOffline.Controls.Add(this.lblOffline);
            this.plOffline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plOffline.Location = new System.Drawing.Point(164, 0);
            this.plOffline.Margin = new System.Windows.Forms.Padding(0);
            this.plOffline.Name = "plOffline";
            this.plOffline.Size = new System.Drawing.Size(164, 43);
            this.plOffline.TabIndex = 1;
            // 
            // lblOfflineNum
            // 
            this.lblOfflineNum.AutoSize = true;
            this.lblOfflineNum.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOfflineNum.ForeColor = System.Drawing.Color.White;
            this.lblOfflineNum.Location = new System.Drawing.Point(62, 21);
            this.lblOfflineNum.Name = "lblOfflineNum";
            this.lblOfflineNum.Size = new System.Drawing.Size(14, 15);
            this.lblOfflineNum.TabIndex = 2;
            this.lblOfflineNum.Text = "0";
            // 
            // lblOffline
            // 
            this.lblOffline.AutoSize = true;
            this.lblOffline.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOffline.ForeColor = System.Drawing.Color.DimGray;
            this.lblOffline.Location = new System.Drawing.Point(3, 21);
            this.lblOffline.Name = "lblOffline";
            this.lblOffline.Size = new System.Drawing.Size(48, 15);
            this.lblOffline.TabIndex = 1;
            this.lblOffline.Text = "Offline: ";

            // 
            // plDeviceList
            // 
            this.plDeviceList.Controls.Add(this.lvDeviceList);
            this.plDeviceList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plDeviceList.Location = new System.Drawing.Point(3, 46);
            this.plDeviceList.Name = "plDeviceList";
            this.plDeviceList.Size = new System.Drawing.Size(653, 730);
            this.plDeviceList.TabIndex = 2;
            // 
            // lvDeviceList
            // 
            this.lvDeviceList.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvDeviceList.AllowColumnReorder = true;
            this.lvDeviceList.BackColor = Color.Black;
            this.lvDeviceList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDevceName,
            this.colModel,
            this.colDeviceIp,
            this.colDevicePort,
            this.colStatus});
            this.lvDeviceList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDeviceList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvDeviceList.ForeColor = System.Drawing.Color.White;

            this.lvDeviceList.FullRowSelect = true;
            this.lvDeviceList.HotTracking = true;
            this.lvDeviceList.HoverSelection = true;
            this.lvDeviceList.Location = new System.Drawing.Point(0, 0);
            this.lvDeviceList.Name = "lvDeviceList";
            this.lvDeviceList.Size = new System.Drawing.Size(653, 730);
            this.lvDeviceList.TabIndex = 2;
            this.lvDeviceList.UseCompatibleStateImageBehavior = false;
            this.lvDeviceList.View = System.Windows.Forms.View.Details;
            // 
            // colDevceName
            // 
            this.colDevceName.Text = "Device Name";
            this.colDevceName.Width = 219;
            // 
            // colModel
            // 
            this.colModel.Text = "Model";
            this.colModel.Width = 77;
            // 
            // colDeviceIp
            // 
            this.colDeviceIp.Text = "IP Address";
            this.colDeviceIp.Width = 80;
            // 
            // colDevicePort
            // 
            this.colDevicePort.Text = "Port";
            this.colDevicePort.Width = 43;
            // 
            // colStatus
            // 
            this.colStatus.Text = "Current Status";
            this.colStatus.Width = 131;

            // 
            // tcStatus
            // 
            this.tcStatus.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tcStatus.Controls.Add(this.tpStatus);
            this.tcStatus.Controls.Add(this.tpLog);
            this.tcStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcStatus.Location = new System.Drawing.Point(0, 0);
            this.tcStatus.Margin = new System.Windows.Forms.Padding(0);
            this.tcStatus.Name = "tcStatus";
            this.tcStatus.SelectedIndex = 0;
            this.tcStatus.Size = new System.Drawing.Size(667, 805);
            this.tcStatus.TabIndex = 3;
            this.tcStatus.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tcStatus_Selecting);
            // 
            // tpStatus
            // 
            this.tpStatus.BackColor = System.Drawing.Color.Transparent;
            this.tpStatus.Controls.Add(this.tlpLayout);
            this.tpStatus.Location = new System.Drawing.Point(4, 4);
            this.tpStatus.Name = "tpStatus";
            this.tpStatus.Size = new System.Drawing.Size(659, 779);
            this.tpStatus.TabIndex = 0;
            this.tpStatus.Text = "Current Status";
            // 
            // tpLog
            // 
            this.tpLog.Controls.Add(this.lvLogStatus);
            this.tpLog.Location = new System.Drawing.Point(4, 4);
            this.tpLog.Name = "tpLog";
            this.tpLog.Padding = new System.Windows.Forms.Padding(3);
            this.tpLog.Size = new System.Drawing.Size(659, 779);
            this.tpLog.TabIndex = 1;
            this.tpLog.Text = "Status Log";
            this.tpLog.UseVisualStyleBackColor = true;
            // 
            // lvLogStatus
            // 
            this.lvLogStatus.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvLogStatus.AllowColumnReorder = true;
            this.lvLogStatus.BackColor = System.Drawing.Color.Black;
            this.lvLogStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvLogStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chTime,
            this.chName,
            this.chModel,
            this.chIP,
            this.chPort,
            this.chStatus});
            this.lvLogStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLogStatus.ForeColor = System.Drawing.Color.White;

            this.lvLogStatus.FullRowSelect = true;
            this.lvLogStatus.HotTracking = true;
            this.lvLogStatus.HoverSelection = true;
            this.lvLogStatus.Location = new System.Drawing.Point(3, 3);
            this.lvLogStatus.Margin = new System.Windows.Forms.Padding(0);
            this.lvLogStatus.Name = "lvLogStatus";
            this.lvLogStatus.Size = new System.Drawing.Size(653, 773);
            this.lvLogStatus.TabIndex = 3;
            this.lvLogStatus.UseCompatibleStateImageBehavior = false;
            this.lvLogStatus.View = System.Windows.Forms.View.Details;
            // 
            // chTime
            // 
            this.chTime.Text = "Time";
            this.chTime.Width = 159;
            // 
            // chName
            // 
            this.chName.Text = "Device Name";
            this.chName.Width = 175;
            // 
            // chModel
            // 
            this.chModel.Text = "Model";
            this.chModel.Width = 70;
            // 
            // chIP
            // 
            this.chIP.Text = "IP Address";
            this.chIP.Width = 75;
            // 
            // chPort
            // 
            this.chPort.Text = "Port";
            this.chPort.Width = 36;
            // 
            // chStatus
            // 
            this.chStatus.Text = "Current Status";
            this.chStatus.Width = 120;
     
            // 
            // HealthyCheckGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(17, 17, 17);
            this.ClientSize = new System.Drawing.Size(667, 805);
            this.Controls.Add(this.tcStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "HealthyCheckGUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NVR Healthy Check Status";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HealthyCheckGUI_FormClosing);
            this.Load += new System.EventHandler(this.HealthyCheckGUI_Load);
            this.tlpLayout.ResumeLayout(false);
            this.plAllStatus.ResumeLayout(false);
            this.tlpAllStatus.ResumeLayout(false);
            this.plError.ResumeLayout(false);
            this.plError.PerformLayout();
            this.plWarning.ResumeLayout(false);
            this.plWarning.PerformLayout();
            this.plOnline.ResumeLayout(false);
            this.plOnline.PerformLayout();
            this.plOffline.ResumeLayout(false);
            this.plOffline.PerformLayout();
            this.plDeviceList.ResumeLayout(false);
            this.tcStatus.ResumeLayout(false);
            this.tpStatus.ResumeLayout(false);
            this.tpStatus.PerformLayout();
            this.tpLog.ResumeLayout(false);


            this.ResumeLayout(false);
        }



      

      
        

        #endregion

    }

    #endregion
}
