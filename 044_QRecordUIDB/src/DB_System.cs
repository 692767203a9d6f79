/*
 * Keeps the application's local settings in one SQLite file: a UrlList table of per-product rows
 * and a Config table of name/value rows grouped by a key. Open must be called first. It creates
 * the file and both tables when the file is missing, then builds the shared connection m_DB but
 * does not open it. Every other method takes m_Lock, opens m_DB, runs its queries and closes m_DB
 * in finally, so calls on one instance run one at a time and the connection is not held open
 * between calls. Save methods replace a whole table or group inside a begin/commit transaction,
 * and Load methods read the rows back into the caller's objects.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Diagnostics;
using System.Threading;
using QRecordUIDB.Define;

namespace QRecordUIDB
{
    public class DB_System:QSQLite
    {
        #region simple
        /// <summary>
        /// Builds DBName by plain concatenation, so dir must end with a path separator: "data\"
        /// with the default name gives "data\SystemSetting.db", but "data" gives
        /// "dataSystemSetting.db". It must run before any other method, because it is what assigns
        /// m_DB.
        /// </summary>
        public bool Open(string dir, string name = "SystemSetting.db")
        {
            bool hr = true;
            try
            {

                string url_list_tbl_name = "UrlList";

                string config_tbl_name = "Config";

                // Inner failures are traced and recorded, so this method returns false when creating
                // or opening the file fails.
                Monitor.Enter(m_Lock);
                DBName = dir + name;
                try
                {
                    // Tables are created only when the file is new; an existing file is used as it
                    // stands, whatever tables it holds.
                    if (!File.Exists(DBName))
                    {
                        // New=True lets the provider create the file; this setup connection is
                        // closed and disposed before the working connection is built below.
                        m_DB = new SQLiteConnection("Data Source=" + DBName + ";Version=3;New=True;Compress=True;");
                        m_DB.Open();

                        // GetSchema("Tables") returns one row per table and the filter keeps the
                        // row named UrlList, so zero rows means the table is absent.
                        if (m_DB.GetSchema("Tables").Select("Table_Name = '" + url_list_tbl_name + "'").Length <= 0)
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                            {
                                // All columns are text. SaveURL names its columns and never writes
                                // format, so that column stays NULL in the rows it inserts.
                                cmd.CommandText = "CREATE TABLE [" + url_list_tbl_name + "] ([ProductID] text(100),[Model] text(100), [format] text(100), [record] text(100), [live] text(100));";
                                cmd.ExecuteNonQuery();
                            }
                        }

                        if (m_DB.GetSchema("Tables").Select("Table_Name = '" + config_tbl_name + "'").Length <= 0)
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                            {
                                // Column order is relied on elsewhere: the Config inserts give no
                                // column list, and the loaders read Name and Value by ordinals 1
                                // and 2.
                                cmd.CommandText = "CREATE TABLE [Config] ([GroupName] text(100), [Name] text(100), [Value] text(100), [Value1] text(100), [Value2] text(100));";
                                cmd.ExecuteNonQuery();
                            }
                        }

                        m_DB.Close();
                        m_DB.Dispose();
                    }

                    //////////////////////////////
                    SQLiteConnectionStringBuilder str = new SQLiteConnectionStringBuilder();
                    str.DataSource = DBName;
                    str.Version = 3;
                    // With synchronous mode off, SQLite hands writes to the OS without waiting for
                    // them to reach the disk, which makes saves faster at the cost of durability
                    // if the system loses power.
                    str.SyncMode = SynchronizationModes.Off;
                    // Pooled, Close resets the statements of readers left undisposed (GetURL,
                    // IsSupportModel), so their read lock does not block the next write.
                    str.Pooling = true;

                    m_DB = new SQLiteConnection(str.ToString());
                }
                catch (Exception err)
                {
                    Error = err;
                    hr = false;
                    Trace.WriteLine(err.Message);
                }
                finally
                {
                    Monitor.Exit(m_Lock);
                }
            }
            catch (Exception err)
            {
                Error = err;
                hr = false;
                Trace.WriteLine(err.Message);
            }

            return hr;
        }

        /// <summary>
        /// Reads the Record column of the first UrlList row whose ProductID equals model. record is
        /// reset to "" before the query, so when no row matches it stays empty and the method still
        /// returns true; false means the query failed and Error holds the exception.
        /// </summary>
        public bool GetURL(string model, ref string record)
        {
            bool hr = true;
            record = "";
            try
            {
                Monitor.Enter(m_Lock);
                m_DB.Open();

                //得到配置
                using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                {
                    // BuidFleid quotes model and doubles embedded single quotes, so it's becomes
                    // 'it''s' and the comparison is an exact text match.
                    cmd.CommandText = "select * from UrlList where ProductID=" + BuidFleid(model);

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        // A NULL column comes back as DBNull, whose ToString gives "".
                        record = reader["Record"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
                Error = err;
                hr = false;
            }
            finally
            {
                m_DB.Close();
                Monitor.Exit(m_Lock);
            }

            return hr;
        }

        /// <summary>
        /// Appends one URLData per UrlList row to list without clearing it, so calling twice with
        /// the same list doubles the entries; list must already exist. If a read fails, false is
        /// returned with Error set and the rows read so far stay in list.
        /// </summary>
        public bool LoadURL(ref List<URLData> list)
        {
            bool hr = true;

            try
            {
                Monitor.Enter(m_Lock);
                m_DB.Open();

                //得到配置
                using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                {
                    cmd.CommandText = "select * from UrlList";

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Passes ProductID, Model, Record and Live in that order; the format
                        // column is not read.
                        list.Add(new URLData(reader["ProductID"].ToString(), reader["Model"].ToString(), reader["Record"].ToString(), reader["Live"].ToString()));
                    }
                }
            }
            catch (Exception err)
            {
                Error = err;
                hr = false;
            }
            finally
            {
                m_DB.Close();
                Monitor.Exit(m_Lock);
            }

            return hr;
        }
        /// <summary>
        /// Replaces the whole UrlList table with list: every row is deleted and one row is inserted
        /// per element, so an empty list leaves the table empty.
        /// </summary>
        public bool SaveURL(List<URLData> list)
        {
            bool hr = true;

            try
            {
                Monitor.Enter(m_Lock);
                m_DB.Open();

                // The delete and all inserts run in one transaction, so they are committed
                // together and SQLite syncs the file once instead of once per statement. Exec
                // reports its own failures through its return value and Error instead of throwing,
                // so only an exception from an insert command below reaches the catch.
                this.Exec("begin");

                //清空
                this.Exec("delete from UrlList");
                foreach (URLData sinfo in list)
                {
                    //添加
                    using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                    {
                        // SQLite matches column names without regard to case, so Record and Live
                        // address the record and live columns created in Open.
                        cmd.CommandText = "insert into UrlList(ProductID,Model,Record,Live) values(" + BuidFleid(sinfo.ProductID) + "," + BuidFleid(sinfo.ModelName) + "," + BuidFleid(sinfo.Record) + "," + BuidFleid(sinfo.Live) + ")";
                        cmd.ExecuteNonQuery();
                    }
                }

                this.Exec("commit");
            }
            catch (Exception err)
            {
                Error = err;
                hr = false;
            }
            finally
            {
                m_DB.Close();
                Monitor.Exit(m_Lock);
            }

            return hr;
        }
        #endregion

        #region complex
        /// <summary>
        /// Fills data in place from the Config rows whose GroupName equals data.ToString(). Names
        /// outside the switch are ignored, and a property with no row keeps its current value, so
        /// with no saved group data stays as the caller built it.
        /// </summary>
        public bool LoadDeviceSource(DeviceDataSource data)
        {
            bool hr = true;

            try
            {
                Monitor.Enter(m_Lock);
                m_DB.Open();

                using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                {
                    cmd.CommandText = "select * from Config where GroupName="+BuidFleid(data.ToString());

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // select * returns columns in table order, so ordinal 1 is Name and
                        // ordinal 2 is Value.
                        switch (reader.GetString(1))
                        {
                            case "IsUseLocal":
                                // Only the exact text "1" gives true, matching what
                                // BuidFleid(bool) writes; "0", "true" or "" give false.
                                data.IsUseLocal = reader.GetString(2) == "1"? true: false;
                                break;
                            case "IsUseRemote":
                                data.IsUseRemote = reader.GetString(2) == "1" ? true : false;
                                break;
                            case "RemoteIP":
                                data.RemoteDB_IP = reader.GetString(2);
                                break;
                            case "RemotePort":
                                int port = 88;
                                // A stored "3306" sets RemoteDB_Port to 3306.
                                int.TryParse(reader.GetString(2), out port);
                                data.RemoteDB_Port = port;

                                break;
                            case "RemoteAccount":
                                data.RemoteDB_Account = reader.GetString(2);
                                break;
                            case "RemotePassword":
                                data.RemoteDB_Password = reader.GetString(2);
                                break;
                            case "RemoteDBName":
                                data.RemoteDB_DBName = reader.GetString(2);
                                break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Error = err;
                hr = false;
            }
            finally
            {
                m_DB.Close();
                Monitor.Exit(m_Lock);
            }

            return hr;
        }
        /// <summary>
        /// Replaces this group's rows: all Config rows with GroupName data.ToString() are deleted,
        /// then seven rows are inserted, one per property, with Value1 and Value2 as empty strings.
        /// The names written are the ones LoadDeviceSource switches on, so a save followed by a
        /// load returns each property.
        /// </summary>
        public bool SaveDeviceSource(DeviceDataSource data)
        {
            bool hr = true;

            try
            {
                Monitor.Enter(m_Lock);
                m_DB.Open();

                this.Exec("begin");

                //清空
                this.Exec("delete from Config where GroupName=" + BuidFleid(data.ToString()));

                // No column list is given, so the five values must follow the table order
                // GroupName, Name, Value, Value1, Value2; booleans are written as '1' or '0'.
                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("IsUseLocal") + ", " + BuidFleid(data.IsUseLocal) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("IsUseRemote") + ", " + BuidFleid(data.IsUseRemote) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("RemoteIP") + ", " + BuidFleid(data.RemoteDB_IP) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                // The port is stored as quoted text, e.g. '3306', and parsed back by int.TryParse
                // when loaded.
                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("RemotePort") + ", " + BuidFleid(data.RemoteDB_Port) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("RemoteAccount") + ", " + BuidFleid(data.RemoteDB_Account) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("RemotePassword") + ", " + BuidFleid(data.RemoteDB_Password) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("RemoteDBName") + ", " + BuidFleid(data.RemoteDB_DBName) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                this.Exec("commit");
            }
            catch (Exception err)
            {
                Error = err;
                hr = false;
            }
            finally
            {
                m_DB.Close();
                Monitor.Exit(m_Lock);
            }

            return hr;
        }

        /// <summary>
        /// The match result goes to isSupported, which is left unchanged on error; the return value
        /// only tells whether the query ran.
        /// </summary>
        public bool IsSupportModel(string model,ref bool isSupported)
        {
            bool hr = true;
            try
            {
                Monitor.Enter(m_Lock);
                m_DB.Open();

                //得到配置
                using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                {
                    // An aggregate without GROUP BY yields exactly one row, so Read succeeds
                    // whenever the query runs; two rows with this ProductID give a count of 2 and
                    // isSupported true, none gives false.
                    cmd.CommandText = "select count(ProductID) from UrlList where ProductID=" + BuidFleid(model);

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        isSupported = reader.GetInt32(0) > 0;
                    }
                }
            }
            catch (Exception err)
            {
                // Error is not assigned on this path, only the trace and the false return.
                Trace.WriteLine(err.Message);
                hr = false;
            }
            finally
            {
                m_DB.Close();
                Monitor.Exit(m_Lock);
            }

            return hr;
        }
        /// <summary>
        /// Same pattern as LoadDeviceSource for the group data.ToString(), reading only MinSize and
        /// EventImageSaveDir; missing names leave the properties unchanged.
        /// </summary>
        public bool LoadRecordHDDSetting(RecordHDDSetting data)
        {
            bool hr = true;

            try
            {
                Monitor.Enter(m_Lock);
                m_DB.Open();

                using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                {
                    cmd.CommandText = "select * from Config where GroupName=" + BuidFleid(data.ToString());

                    SQLiteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        switch (reader.GetString(1))
                        {
                            case "MinSize":
                                string size = reader.GetString(2);
                                long t = 1;
                                // A stored "500" sets MinSize to 500.
                                long.TryParse(size, out t);
                                data.MinSize = t;
                                break;
                            case "EventImageSaveDir":
                                data.EventImageSaveDir = reader.GetString(2);
                                break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
            }
            finally
            {
                m_DB.Close();
                Monitor.Exit(m_Lock);
            }

            return hr;
        }
        /// <summary>
        /// Errors are traced and make the method return false, and an open transaction may be left
        /// uncommitted.
        /// </summary>
        public bool SaveRecordHDDSetting(RecordHDDSetting data)
        {
            bool hr = true;

            try
            {
                Monitor.Enter(m_Lock);
                m_DB.Open();

                this.Exec("begin");

                //清空
                this.Exec("delete from Config where GroupName=" + BuidFleid(data.ToString()));

                // MinSize, which the loader assigns from a long, is formatted by the double
                // overload of BuidFleid; a whole value such as 500 is written as '500', which
                // long.TryParse reads back.
                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("MinSize") + ", " + BuidFleid(data.MinSize) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                this.Exec("insert into Config Values(" + BuidFleid(data.ToString()) + ", " + BuidFleid("EventImageSaveDir") + ", " + BuidFleid(data.EventImageSaveDir) + ", " + BuidFleid("") + ", " + BuidFleid("") + ")");

                this.Exec("commit");
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
                hr = false;
            }
            finally
            {
                m_DB.Close();
                Monitor.Exit(m_Lock);
            }

            return hr;
        }
        #endregion
    }
}
