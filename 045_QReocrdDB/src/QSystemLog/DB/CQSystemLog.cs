/*
 * Stores and reads system log entries in a SQLite table named SystemLog, building on the CQSQLite
 * base and its m_DB connection. Open creates the table only when the database file did not exist
 * beforehand. AddLog and GetLog call Internal_Open(true) first and Internal_Close(true) in a
 * finally block, so the close runs even when they fail. Every exception is caught, written through
 * ErrorLog with a method tag, and reported as a false result. The time-range GetLog reuses the
 * full read and filters it in memory.
 */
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

            // This is checked before base.Open, so it records whether the file existed before
            // opening. The table is created only for a file that was absent.
            bool t_isNewFile = !File.Exists(@filename);

            base.Open(filename);

            if (t_isNewFile)
            {
                using (SQLiteCommand t_cmd = new SQLiteCommand(m_DB))
                {
                    // The insert in AddLog binds values by position and names no columns, so this
                    // column order must match its parameter order.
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
                // This is paired with Internal_Close(true) in the finally block, so the close
                // happens whether the inserts succeed or throw.
                Internal_Open(true);

                // All records go in one transaction. If an insert throws, Commit is skipped and
                // disposing the transaction rolls it back, so either every record is stored or
                // none is. An empty list commits nothing and returns true. A null list throws
                // inside the try, so the method returns false.
                using (SQLiteTransaction t_tran = m_DB.BeginTransaction())
                using (SQLiteCommand t_cmd = new SQLiteCommand(m_DB))
                {
                    t_cmd.CommandText = "insert into SystemLog values(@Level, @Time, @Name, @Channel, @Url, @OperatorIP, @DeviceKey, @StreamKey, @Info)";
                    foreach (CQSystemLogData t_data in data)
                    {
                        // The parameters are cleared and re-added for each record so that one
                        // command object can be reused for every row.
                        t_cmd.Parameters.Clear();
                        // The enum is stored as its integer value.
                        t_cmd.Parameters.AddWithValue("@Level", (int)t_data.Level);
                        t_cmd.Parameters.AddWithValue("@Time", t_data.Time);
                        t_cmd.Parameters.AddWithValue("@Name", t_data.Name);
                        t_cmd.Parameters.AddWithValue("@Channel", t_data.Channel);
                        t_cmd.Parameters.AddWithValue("@Url", t_data.Url);
                        t_cmd.Parameters.AddWithValue("@OperatorIP", t_data.OperatorIP);
                        t_cmd.Parameters.AddWithValue("@DeviceKey", t_data.DeviceKey);
                        t_cmd.Parameters.AddWithValue("@StreamKey", t_data.StreamKey);
                        t_cmd.Parameters.AddWithValue("@Info", t_data.Info);
                        t_cmd.ExecuteNonQuery();
                    }
                    t_tran.Commit();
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

        public bool GetLog(out List<CQSystemLogData> data)
        {
            bool t_res = true;

            // The list is assigned before the try, so the caller always receives a list, even when
            // the read fails.
            data = new List<CQSystemLogData>();

            try
            {
                Internal_Open(true);

                using (SQLiteCommand t_cmd = new SQLiteCommand(m_DB))
                {
                    t_cmd.CommandText = "select * from SystemLog order by Time";
                    using (SQLiteDataReader t_reader = t_cmd.ExecuteReader())
                    {
                        while (t_reader.Read())
                        {
                            // Integer columns go through Convert.ToInt32, which throws on a NULL
                            // value and aborts the whole read. Text columns use "as string", which
                            // turns NULL into null.
                            data.Add(new CQSystemLogData
                            {
                                Level = (CQSystemLogData.Levels)Convert.ToInt32(t_reader["Level"]),
                                Time = Convert.ToDateTime(t_reader["Time"]),
                                Name = t_reader["Name"] as string,
                                Channel = Convert.ToInt32(t_reader["Channel"]),
                                Url = t_reader["Url"] as string,
                                OperatorIP = t_reader["OperatorIP"] as string,
                                DeviceKey = Convert.ToInt32(t_reader["DeviceKey"]),
                                StreamKey = Convert.ToInt32(t_reader["StreamKey"]),
                                Info = t_reader["Info"] as string
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                t_res = false;
                // The list is emptied so a partly read result is never returned alongside false.
                data.Clear();
                ErrorLog.WriteErrorLog(e, "CQSystemLog-GetLog");
            }
            finally
            {
                Internal_Close(true);
            }

            return t_res;
        }

        /// <summary>
        /// The entries whose Time lies between begin and end (both included), oldest first.
        /// </summary>
        public bool GetLog(DateTime begin, DateTime end, out List<CQSystemLogData> data)
        {
            // The whole table is loaded and then filtered here. FindAll keeps the Time order of
            // the query. If the load fails, the list is already empty, so the result stays empty
            // and false is returned.
            bool t_res = GetLog(out data);
            data = data.FindAll(t => t.Time >= begin && t.Time <= end);
            return t_res;
        }
    }
}
