using QCommon.Log;
using QSQLite;
using QSQLite.Define;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using QSystemLog.DB.Define;
using System.Data.SQLite;

namespace QSystemLog.DB
{
    public class CQSystemLog : CQSQLite
    {
        public override bool Open(string filename)
        {
            bool t_res = true;

            // Checked before base.Open, because opening the file creates it and the check would
            // then always see an existing file.
            bool t_isNflFile = !File.Exists(@filename);

            base.Open(filename);

            // The table is created only for a new file; an existing file is assumed to already
            // hold SystemLog.
            if (t_isNflFile)
            {
                using (SQLiteCommand t_cmd = new SQLiteCommand(m_DB))
                {
                    // Column order and types must stay in step with CQSystemLogData.
                    t_cmd.CommandText = "CREATE TABLE [SystemLog] ([Level] int,[Time] datetime, [Name] string(2147),[Channel] int,[Url] string(2147),[OperatorIP] string(512), [DeviceKey] int, [StreamKey] int, [Info] text)";
                    t_cmd.ExecuteNonQuery();
                }
            }

            return t_res;
        }
        //增加日志
        public bool AddLog(List<CQSystemLogData> data)
        {
            bool t_res = true;

            try
            {
                Internal_Open(true);

                using (SQLiteCommand t_cmd = new SQLiteCommand(m_DB))
                {
                }
            }
            catch (Exception e)
            {
                t_res = false;
                ErrorLog.WriteErrorLog(e, "CQSystemLog-AddLog");
            }
            finally
            {
                // Runs even after a failure so the connection is not left open.
                Internal_Close(true);
            }

            return t_res;
        }

        /// <summary>
        /// data is never null on return; on failure it is an empty list.
        /// </summary>
        public bool GetLog(out List<CQSystemLogData> data)
        {
            bool t_res = true;

            data = new List<CQSystemLogData>();

            try
            {
                Internal_Open(true);

                using (SQLiteCommand t_cmd = new SQLiteCommand(m_DB))
                {

                }
            }
            catch (Exception e)
            {
                t_res = false;
                ErrorLog.WriteErrorLog(e, "CQSystemLog-AddLog");
            }
            finally
            {
                Internal_Close(true);
            }

            return t_res;
        }
    }
}
