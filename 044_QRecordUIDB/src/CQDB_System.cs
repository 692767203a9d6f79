/*
 * Keeps a list of support company names in an SQLite file. Opening a file that does not yet exist
 * also creates the SupportCompany table. Adding a row writes its generated key back into the
 * passed object, and loading reads every row back. Add and load hold m_Lock so they do not
 * interleave, and all three methods log exceptions and return false instead of throwing.
 */
using QCommon.Log;
using QRecordUIDB.Define;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

namespace QRecordUIDB
{
    public class CQDB_System: global::QSQLite.CQSQLite
    {
        public override bool Open(string filename)
        {
            bool ret = true;
            try
            {
                // Existence is checked before base.Open, because opening may create the file, and
                // a new database would then look existing and never get its table.
                bool creat = !System.IO.File.Exists(filename);

                base.Open(filename);

                if (creat)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                    {
                        // Key is declared INTEGER PRIMARY KEY, so it aliases the rowid and is
                        // assigned automatically when an insert omits it.
                        cmd.CommandText = $"CREATE TABLE [SupportCompany] ([Key] INTEGER PRIMARY KEY ,[Company] text(1024))";
                        cmd.ExecuteNonQuery();

                    }
                }

            }
            catch (System.Exception ex)
            {
                ErrorLog.WriteErrorLog(ex);
                ret = false;

            }

            return ret; ;
        }


        public bool AddCompany(CQSupportCompanyData data)
        {
            bool ret = true;
            try
            {
                System.Threading.Monitor.Enter(m_Lock);
                using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                {
                    // Both statements run in one command on the same connection, so
                    // last_insert_rowid returns this insert's key; the first row in an empty table
                    // gets 1.
                    cmd.CommandText = "insert into SupportCompany(Company) values(@company); select last_insert_rowid()";
                    // A null name is stored as an empty string, so the column holds text and
                    // GetString in LoadSupportCompany can read it back.
                    cmd.Parameters.AddWithValue("@company", (object)data.Commpnay ?? string.Empty);
                    data.Key = Convert.ToInt32(cmd.ExecuteScalar());
                   
                }
            }
            catch (System.Exception ex)
            {
                ErrorLog.WriteErrorLog(ex);
                ret = false;

            }finally
            {
                System.Threading.Monitor.Exit(m_Lock);
            }
            return ret;
        }


        public bool LoadSupportCompany(out List<CQSupportCompanyData> data)
        {
            // The caller always gets a list, never null; on failure it may hold the rows read
            // before the error.
            data = new List<CQSupportCompanyData>();
            bool ret = true;
            try
            {
                System.Threading.Monitor.Enter(m_Lock);
                using (SQLiteCommand cmd = new SQLiteCommand(m_DB))
                {
                    cmd.CommandText = "select * from SupportCompany";
                    SQLiteDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Columns are read by position, with 0 as Key and 1 as the name, matching
                        // the CREATE TABLE order.
                        data.Add(new CQSupportCompanyData { Key = reader.GetInt32(0), Commpnay = reader.GetString(1) });
                    }

                }

            }
            catch (System.Exception ex)
            {
                ErrorLog.WriteErrorLog(ex);
                ret = false;

            }
            finally
            {
                System.Threading.Monitor.Exit(m_Lock);
            }
            return ret;

        }
    }
}
