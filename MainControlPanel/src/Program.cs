using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using CMS.Utility;
using DataAccessLibrary;
using QCommon.Log;

[assembly: InternalsVisibleTo("Tests")]

namespace MainControlPanel
{
    /// <summary>
    /// The suite's main program: starts the CMS.Utility services (health check, IO push receivers,
    /// OV event listener, device config backup, nLive555 add-ins) and shows the health window.
    /// </summary>
    internal static class Program
    {
        /// <summary>The running services, kept for the life of the program.</summary>
        private static IOPushReceiver m_IOPushReceiver = new IOPushReceiver();
        private static IO951BPushReceiver m_IO951BPushReceiver = new IO951BPushReceiver();
        private static OVLib m_OVLib = new OVLib();
        private static BackupDeviceConfig m_BackupDeviceConfig = new BackupDeviceConfig();
        private static object m_nMiddleLive555;

        [STAThread]
        private static void Main()
        {
            // nMiddleLive555 writes its logs into logs\ under the current folder.
            Directory.CreateDirectory(Path.Combine(Environment.CurrentDirectory, "logs"));
            Application.EnableVisualStyles();

            HealthyCheckGUI gui = new HealthyCheckGUI();
            gui.DoStartMonitor();
            DataTable dtDevices = GetDevices();
            StartOVListener(dtDevices);
            // These probe the devices over HTTP, so they start off the window's thread.
            Start("IOPushReceiver", () => m_IOPushReceiver.StartReceiveIOTrigger());
            Start("IO951BPushReceiver", () => m_IO951BPushReceiver.StartIO951BPushService());
            Start("BackupDeviceConfig", () => m_BackupDeviceConfig.InitializeBackup(dtDevices));
            Start("nMiddleLive555", PreparenLive555);

            Application.Run(gui);
        }

        /// <summary>Runs one service start on the thread pool; a failure is logged, the rest go on.</summary>
        private static void Start(string strName, Action start)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    start();
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteErrorLog(ex, strName);
                }
            });
        }

        /// <summary>
        /// One nLive555 add-in process. Kept in its own method: where System.AddIn is missing
        /// (Mono), loading nMiddleLive555 throws here and only this service is left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PreparenLive555()
        {
            nMiddleLive555 live555 = new nMiddleLive555();
            live555.iAddInsCount = 1;
            live555.PreparenLive555();
            m_nMiddleLive555 = live555;
        }

        /// <summary>Hands each enabled camera to the OV event listener and starts it on port 8181.</summary>
        internal static void StartOVListener(DataTable dtDevices)
        {
            foreach (DataRow drDevice in dtDevices.Rows)
            {
                m_OVLib.AddCameraToOVReceiver(drDevice);
            }
            m_OVLib.PrepareOVServiceListener();
        }

        /// <summary>The enabled devices with the columns InitializeBackup, OVLib and OCXLiveInfo read.</summary>
        internal static DataTable GetDevices()
        {
            return new MySQL_DataAccess().GetInfoData("SELECT B.device_id, A.DeviceId, A.SourceIp, A.SourcePort, A.SourceUserId, A.SourceUserPw, A.SourceCh, " +
                                                      "A.mapping_ch_id, B.device_name, D.device_group_info, D.is_NVR " +
                                                      "FROM avmediaserver AS A " +
                                                      "LEFT JOIN privilege_device AS B ON A.DeviceId = B.device_id " +
                                                      "LEFT JOIN privilege_device_group AS D ON B.device_group_id = D.device_group_id " +
                                                      "WHERE A.FlagEnabled='1'").Tables[0];
        }
    }
}
