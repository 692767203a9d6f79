/*
 * Base class for SQLite stores. It holds the connection m_DB and the lock m_Lock that derived
 * classes share, records the last failure in Error, and supplies helpers that run SQL text and
 * turn values into quoted SQL literals. Exec uses m_DB as it is, so its callers open the
 * connection and hold m_Lock first.
 */
using System;

using System.Data.SQLite;
using System.Diagnostics;
using QRecordUIDB.Define;

namespace QRecordUIDB
{
    public class QSQLite : IDisposable
    {
        #region property
        protected SQLiteConnection m_DB;
        /// <summary>
        /// Created once in the constructor; DB_System locks it around every use of m_DB.
        /// </summary>
        protected object m_Lock;
        public Exception Error
        {
            get;
            set;
        }
        public string DBName
        {
            get;
            set;
        }
        #endregion

        #region construct
        public QSQLite()
        {
            m_Lock = new object();
        }
        #endregion
        #region function

        #region protected function
        /// <summary>
        /// Failures are traced, stored in Error and returned as false rather than thrown.
        /// </summary>
        protected bool Exec(string cmd)
        {
            bool hr = true;
            try
            {
                using (SQLiteCommand miCmd = new SQLiteCommand(cmd, m_DB))
                {
                    miCmd.ExecuteNonQuery();
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
                Error = err;
                hr = false;
            }
            return hr;
        }
        /// <summary>
        /// Returns the first column of the first row in key. No row gives false with key -1; a NULL
        /// value or a number beyond int range makes Convert.ToInt32 throw, which is caught and also
        /// returns false.
        /// </summary>
        protected bool Exec(string cmd, out int key)
        {
            key = -1;
            bool hr = true;
            try
            {
                using (SQLiteCommand miCmd = new SQLiteCommand(cmd, m_DB))
                {
                    object obj = miCmd.ExecuteScalar();
                    if (obj == null)
                    {
                        hr = false;
                    }
                    else key = Convert.ToInt32(obj);
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(err.Message);
                Error = err;
                hr = false;
            }
            return hr;
        }
        protected string BuidFleid(string data)
        {
            // Doubling quotes keeps the value one literal: it's becomes 'it''s'. Null becomes '',
            // the same as an empty string.
            return "'" + (data == null ? null : data.Replace("'", "''")) + "'";
        }
        protected string BuidFleid(double data)
        {
            // Concatenation uses the current culture, so 1.5 becomes '1,5' where the decimal
            // separator is a comma.
            return "'" + data + "'";
        }
        protected string BuidFleid(int data)
        {
            return "'" + data.ToString() + "'";
        }
        protected string BuidFleid(bool data)
        {
            string t = "0";
            if (data) 
                t = "1";

            return "'" + t + "'";
        }
        protected string BuidFleid(DateTime data)
        {
            return "'" + data.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
        }
        #endregion

        #region public function

        public void Dispose()
        {
            // Setting m_DB to null makes a second Dispose do nothing.
            if (m_DB != null)
            {
                m_DB.Dispose();
                m_DB = null;
            }
        }
        #endregion

        #endregion
    }
}
