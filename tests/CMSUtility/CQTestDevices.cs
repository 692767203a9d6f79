using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DataAccessLibrary;

namespace Tests.CMSUtility
{
    /// <summary>
    /// Rows of the 014 tests (ids 91400-91499) and a wait that keeps the WinForms queue moving.
    /// </summary>
    internal static class CQTestDevices
    {
        public static readonly MySQL_DataAccess DA = new MySQL_DataAccess();

        /// <summary>A camera or recorder stream with its device row, all at the stand-in's port.</summary>
        public static void AddDevice(int id, string name, int group, int port, string ch)
        {
            DA.UpdateBatchInfoData(new List<string>
            {
                string.Format("INSERT INTO privilege_device (device_id, device_name, device_group_id) VALUES ({0}, '{1}', {2})", id, name, group),
                string.Format("INSERT INTO avmediaserver (DeviceId, SourceIp, SourcePort, SourceCh, ScaledSourceCh, SourceUserId, SourceUserPw, mapping_ch_id) " +
                              "VALUES ({0}, '127.0.0.1', {1}, '{2}', '{2}', 'admin', 'admin', {0})", id, port, ch)
            });
        }

        /// <summary>Deletes the rows one statement at a time, so one failure leaves the rest to run.</summary>
        public static void Clean()
        {
            new List<string>
            {
                "DELETE FROM privilege_device_group WHERE device_group_id BETWEEN 91400 AND 91499",
                "DELETE FROM privilege_device WHERE device_id BETWEEN 91400 AND 91499",
                "DELETE FROM avmediaserver WHERE DeviceId BETWEEN 91400 AND 91499",
                "DELETE FROM privilege_push_device_status WHERE device_id BETWEEN 91400 AND 91499",
                "DELETE FROM av_status_log WHERE device_id BETWEEN 91400 AND 91499",
                "DELETE FROM iomapping WHERE source_device_id BETWEEN 91400 AND 91499",
                "DELETE FROM io_controllers WHERE device_id BETWEEN 91400 AND 91499",
                "DELETE FROM io_controllers_ports WHERE device_id BETWEEN 91400 AND 91499",
                "DELETE FROM io_push_log WHERE io_device_id BETWEEN 91400 AND 91499",
                "DELETE FROM system_log WHERE user_controller_id = 'u91460'"
            }.ForEach(sql => DA.UpdateInfoData(sql));
        }

        public static DataTable Query(string sql)
        {
            return DA.GetInfoData(sql).Tables[0];
        }

        /// <summary>Waits up to ms milliseconds for the condition, pumping window messages if asked.</summary>
        public static bool WaitFor(Func<bool> condition, int ms, bool pump = false)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > ms)
                {
                    return false;
                }
                if (pump)
                {
                    Application.DoEvents();
                }
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
