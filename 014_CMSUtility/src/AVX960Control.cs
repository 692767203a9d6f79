/*
 * Hosts the WPF control AVM600UserControl.Main in a fixed-size WinForms window, through an
 * ElementHost placed in a panel that fills the client area. A close request or the Leave event
 * logs the hosted control out and hides the form. The close is cancelled unless bNeedRealClose is
 * true, so the same instance stays alive and can be shown again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CMS.Utility
{
    public class AVX960Control : Form
    {
        private AVM600UserControl.Main avmControl;
        private System.Windows.Forms.Panel pAVMControl;

        /// <summary>
        /// Cleared whenever the form hides itself; nothing in this class sets it to true.
        /// </summary>
        public bool bIsShown = false;

        /// <summary>
        /// While false, FormClosing cancels every close so the form is only hidden. Set it to true
        /// before calling Close to let the form really close.
        /// </summary>
        public bool bNeedRealClose = false;

        private System.ComponentModel.IContainer components = null;

        public AVX960Control()
        {
            // Must run first, because it creates pAVMControl, which receives the host below.
            InitializeComponent();

            // Create the ElementHost control for hosting the
            // WPF UserControl.
            System.Windows.Forms.Integration.ElementHost host = new System.Windows.Forms.Integration.ElementHost();
            host.Size = new System.Drawing.Size(1360, 768);
            host.Location = new System.Drawing.Point(0, 0);

            // Create the WPF UserControl.
            avmControl = new AVM600UserControl.Main();
                
            // Assign the WPF UserControl to the ElementHost control's
            // Child property.
            host.Child = avmControl;

            // Add the ElementHost control to the form's
            // collection of child controls.
            pAVMControl.Controls.Add(host);
        }

        public void LogOut()
        {
            avmControl.LogOut();
        }

        /// <summary>
        /// LogOut runs on every close attempt, including attempts that are then cancelled.
        /// </summary>
        private void AVX960Control_FormClosing(object sender, FormClosingEventArgs e)
        {
            bIsShown = false;
            LogOut();
            this.Hide();

            if(!bNeedRealClose)
                e.Cancel = true;
        }

        private void AVX960Control_Leave(object sender, EventArgs e)
        {
            bIsShown = false;
            LogOut();
            this.Hide();
        }

        #region SET FORM
        /// <summary>
        /// 确保所有正在使用的资源被清理掉
        /// </summary>
        /// <param name="disposing">如果为真则代表托管资源可以被释放，否则你就只能释放unmanaged的资源</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pAVMControl = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pAVMControl
            // 
            this.pAVMControl.BackColor = System.Drawing.SystemColors.Control;
            this.pAVMControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pAVMControl.Location = new System.Drawing.Point(0, 0);
            this.pAVMControl.Margin = new System.Windows.Forms.Padding(0);
            this.pAVMControl.Name = "pAVMControl";
            this.pAVMControl.Size = new System.Drawing.Size(1360, 768);
            this.pAVMControl.TabIndex = 2;
            // 
            // Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1360, 768);
            this.Controls.Add(this.pAVMControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AVX960Control";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AVX960Control";
            this.Leave += new System.EventHandler(this.AVX960Control_Leave);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AVX960Control_FormClosing);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
