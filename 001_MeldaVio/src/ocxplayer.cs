/*
 * Shows a live video stream in an ActiveX player control inside a form, with two buttons that
 * switch the player between hot point mode and DPTZ mode. The constructor reads connection and
 * display settings from a string array, configures channel 0 of the control and opens the live
 * stream. The OnLiveInfo handler waits for live info to arrive, then starts one mode by itself
 * once and unsubscribes. DoHotPointAction and DoDPTZAction each toggle their own flag and clear
 * the other, so at most one mode is on at a time. Closing the form closes the stream and resets
 * the ptz column in the selections table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DataAccessLibrary;

using CMS.Utility;
namespace MeldaVio
{

    public class OCXPlayer : Form
    {
        #region Variable Definitions

            private AxValteNex.AxAMCCtrl ocxCtrl;
            private System.ComponentModel.IContainer components=null;
            private TableLayoutPanel tlpOCX;
            private Panel plControl;
            private Button btnPTZ;
            private bool bIsEnable=false;
            private bool bIsDPTZ=false;
            private Button btnDPTZ;
            private string strSelectionIp_ = "127.0.0.1";
            private string strSelectionPort_ = "3306";

            private MySQL_DataAccess da = new MySQL_DataAccess();
            private int iCount = 0;
            private bool bIsStartHotPoint = false;
            private bool bIsStartDPTZ = false;
            #pragma warning disable 0414
        #endregion

        #region initalize

        /// <summary>
        /// arr needs at least nine entries: ip, port, user, pattern, channel title, resolution,
        /// stream format, a DPTZ flag and a monitor channel. A shorter array throws
        /// IndexOutOfRangeException, and a non-numeric port or channel makes Convert throw
        /// FormatException.
        /// </summary>
        public OCXPlayer( string[] arr )
        {
            string strIp = arr[0];
            int iPort = Convert.ToInt32(arr[1]);
            string strUser = arr[2];
            string strPattern = arr[3];
            string strChnTitle = arr[4];
            string strResolution = arr[5];
            string strStreamFormat = arr[6];
            bIsDPTZ = Convert.ToBoolean(arr[7]);
            int iMonChn = Convert.ToInt32(arr[8]); //for single channel

            InitializeComponent();

            // The player is built after InitializeComponent because tlpOCX must already exist.
            // Cell (0,0) is the 100% row, above the 22-pixel button row.
            ocxCtrl = new AxValteNex.AxAMCCtrl();
            ((System.ComponentModel.ISupportInitialize)(ocxCtrl)).BeginInit();
            ocxCtrl.Margin = new System.Windows.Forms.Padding(0);
            ocxCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpOCX.Controls.Add(ocxCtrl, 0, 0);

            ocxCtrl.EndInit();

			// Every call targets channel index 0. All settings are applied before LiveOpen, and
			// both PTZ and DPTZ start off, matching the two false start flags.
			ocxCtrl.get_SetOverlayFlag(0);
            ocxCtrl.get_SetFocusRectFlag(0);
            ocxCtrl.get_AudioOff(0);
            ocxCtrl.get_SetChannelTitle(0, strChnTitle);
            ocxCtrl.get_SetStreamFormat(0, strStreamFormat);
            ocxCtrl.get_SetResolution(0, strResolution);
            ocxCtrl.get_DPTZOff(0, "");
            ocxCtrl.get_PTZOff(0);

            // Only a positive channel number selects single-channel mode. A value of 0 or below
            // leaves the default.
            if (iMonChn > 0) //for single channel
            {
                ocxCtrl.get_SetMobilePath(0, 0);
                ocxCtrl.get_SetSingleChannel(0, iMonChn);
            }

            ocxCtrl.get_LiveOpen(0, strIp, iPort, strUser, strPattern);

            // Disabling the hot point button also makes the live-info handler choose DPTZ instead
            // of hot point.
            if (bIsDPTZ) btnPTZ.Enabled = false;
            Language lan = new Language();
            System.Collections.Hashtable htlanguage = lan.LoadXML(Application.StartupPath, Language.Page._DevicesController);

            // If the key is missing, the Hashtable returns null and ToString throws.
            this.Text = htlanguage["DeviceControllerTitle"].ToString();

            //for detecting the live info
            this.ocxCtrl.OnLiveInfo +=new AxValteNex._IAMCCtrlEvents_OnLiveInfoEventHandler(ocxCtrl_OnLiveInfo);
        }
        #endregion

        //whether to detect the live info
        private void ocxCtrl_OnLiveInfo(object sender, AxValteNex._IAMCCtrlEvents_OnLiveInfoEvent e)
        {
            //if live start, called this event
            System.Diagnostics.Debug.WriteLine("?*" + e.info);
            // Empty info strings are ignored and do not count.
            if (e.info != "")
            {
                iCount += 1;

                // The sixth non-empty event is the first with iCount > 5. The mode switch runs
                // then, and the handler is removed, so it happens once per form.
                if (iCount > 5)
                {
                      if(btnPTZ.Enabled == true)            
                        DoHotPointAction();
                      else
                        DoDPTZAction();
                    this.ocxCtrl.OnLiveInfo -= new AxValteNex._IAMCCtrlEvents_OnLiveInfoEventHandler(this.ocxCtrl_OnLiveInfo);
                }
            }
        }

        //by praviously design, the ptz btn control the hotpoint and the enabledptz, now need separate them into two control.
        //so the btnPTZ repersent the hotpoint and btnDPTZ repersent the enabledptz

        private void DoHotPointAction()
        {
            // Turning hot point on or off always switches DPTZ off and resets both button
            // captions.
            if (bIsStartHotPoint == false)
            {
                ocxCtrl.get_DPTZOff(0, "");
                ocxCtrl.get_PTZOn(0);
                //for updating the ptz btn
                this.btnPTZ.Text = "Stop Hot Point";
                this.btnDPTZ.Text = "Enable DPTZ";
                bIsStartHotPoint = true;
                bIsStartDPTZ = false;
            }
            else
            {
                ocxCtrl.get_DPTZOff(0, "");
                ocxCtrl.get_PTZOff(0);
                //for updating the ptz btn
                this.btnPTZ.Text = "Enable Hot Point";
                this.btnDPTZ.Text = "Enable DPTZ";
                bIsStartHotPoint = false;
                bIsStartDPTZ = false;
            }
        }

        private void btnPTZ_Click(object sender, EventArgs e)
        {
            DoHotPointAction();
        }

        /// <summary>
        /// TopMost keeps the player above other windows.
        /// </summary>
        private void OCXPlayer_Load(object sender, EventArgs e)
        {
            this.BringToFront();
            TopMost = true;
        }

        private void OCXPlayer_FormClosing(object sender, FormClosingEventArgs e)
        {
            ocxCtrl.get_LiveClose(0);

            // The statement has no WHERE clause, so every row's ptz is set to '0'.
            string sqlcmd = string.Format("UPDATE selections SET ptz='0'");

            da.UpdateRemoteInfoData(sqlcmd, strSelectionIp_, strSelectionPort_);
        }


        /// <summary>
        /// This mirrors DoHotPointAction: DPTZ starts with the "ROI_QVGA" argument and stops with
        /// an empty one, and PTZ is always switched off.
        /// </summary>
        private void DoDPTZAction()
        {
            if (bIsStartDPTZ == false)
            {
                ocxCtrl.get_PTZOff(0);
                ocxCtrl.get_DPTZOn(0, "ROI_QVGA");
                //for updating the ptz btn
                this.btnDPTZ .Text = "Stop DPTZ";
                this.btnPTZ .Text = "Enable Hot Point";
                bIsStartDPTZ = true;
                bIsStartHotPoint = false;
            }
            else
            {
                ocxCtrl.get_PTZOff(0);
                ocxCtrl.get_DPTZOff(0, "");
                //for updating the ptz btn
                this.btnDPTZ.Text = "Enable DPTZ";
                this.btnPTZ.Text = "Enable Hot Point";
                bIsStartDPTZ = false;
                bIsStartHotPoint = false;
            }
        }

        private void btnDPTZ_Click(object sender, EventArgs e)
        {
            this.DoDPTZAction();
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpOCX = new System.Windows.Forms.TableLayoutPanel();
            this.plControl = new System.Windows.Forms.Panel();
            this.btnPTZ = new System.Windows.Forms.Button();
            this.btnDPTZ = new System.Windows.Forms.Button();
            this.tlpOCX.SuspendLayout();
            this.plControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpOCX
            // 
            this.tlpOCX.BackColor = System.Drawing.Color.Black;
            this.tlpOCX.ColumnCount = 1;
            this.tlpOCX.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpOCX.Controls.Add(this.plControl, 0, 1);
            this.tlpOCX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpOCX.Location = new System.Drawing.Point(0, 0);
            this.tlpOCX.Margin = new System.Windows.Forms.Padding(0);
            this.tlpOCX.Name = "tlpOCX";
            this.tlpOCX.RowCount = 2;
            this.tlpOCX.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpOCX.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpOCX.Size = new System.Drawing.Size(898, 609);
            this.tlpOCX.TabIndex = 1;
            // 
            // plControl
            // 
            this.plControl.Controls.Add(this.btnDPTZ);
            this.plControl.Controls.Add(this.btnPTZ);
            this.plControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plControl.Location = new System.Drawing.Point(0, 587);
            this.plControl.Margin = new System.Windows.Forms.Padding(0);
            this.plControl.Name = "plControl";
            this.plControl.Size = new System.Drawing.Size(898, 22);
            this.plControl.TabIndex = 1;
            // 
            // btnPTZ
            // 
            this.btnPTZ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPTZ.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnPTZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPTZ.Font = new System.Drawing.Font("PMingLiU", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnPTZ.ForeColor = System.Drawing.Color.LightCyan;
            this.btnPTZ.Location = new System.Drawing.Point(798, 0);
            this.btnPTZ.Margin = new System.Windows.Forms.Padding(0);
            this.btnPTZ.Name = "btnPTZ";
            this.btnPTZ.Size = new System.Drawing.Size(100, 20);
            this.btnPTZ.TabIndex = 0;
            this.btnPTZ.Text = "Hot Point";
            this.btnPTZ.UseVisualStyleBackColor = true;
            this.btnPTZ.Click += new System.EventHandler(this.btnPTZ_Click);
            // 
            // btnDPTZ
            // 
            this.btnDPTZ.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDPTZ.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnDPTZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDPTZ.Font = new System.Drawing.Font("PMingLiU", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.btnDPTZ.ForeColor = System.Drawing.Color.LightCyan;
            this.btnDPTZ.Location = new System.Drawing.Point(698, 0);
            this.btnDPTZ.Margin = new System.Windows.Forms.Padding(0);
            this.btnDPTZ.Name = "btnDPTZ";
            this.btnDPTZ.Size = new System.Drawing.Size(100, 20);
            this.btnDPTZ.TabIndex = 1;
            this.btnDPTZ.Text = "DPTZ";
            this.btnDPTZ.UseVisualStyleBackColor = true;
            this.btnDPTZ.Click += new System.EventHandler(this.btnDPTZ_Click);
            // 
            // OCXPlayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(898, 609);
            this.Controls.Add(this.tlpOCX);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OCXPlayer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Channel Controller";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OCXPlayer_FormClosing);
            this.Load += new System.EventHandler(this.OCXPlayer_Load);
            this.tlpOCX.ResumeLayout(false);
            this.plControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
            
                 
        #endregion
    }
}
