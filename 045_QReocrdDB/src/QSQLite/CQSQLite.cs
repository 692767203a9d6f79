using System;
using System.Data;
using System.Data.SQLite;
using System.Threading;

namespace QSQLite
{
    /// <summary>
    /// Base of the recorder's SQLite stores: one connection to one file and the lock that the
    /// derived stores take around each call. Open creates the file and leaves the connection open
    /// so the derived class can create its tables.
    /// </summary>
    public class CQSQLite : IDisposable
    {
        #region property
        protected SQLiteConnection m_DB;
        protected object m_Lock = new object();

        /// <summary>The file opened by Open.</summary>
        public string DBName { get; set; }
        #endregion

        #region public function
        /// <summary>
        /// Opens (and creates if missing) the SQLite file.
        /// </summary>
        public virtual bool Open(string filename)
        {
            lock (m_Lock)
            {
                Dispose();
                DBName = filename;
                m_DB = new SQLiteConnection("Data Source=" + filename + ";Version=3;");
                m_DB.Open();
            }
            return true;
        }

        public void Dispose()
        {
            if (m_DB != null)
            {
                m_DB.Dispose();
                m_DB = null;
            }
        }
        #endregion

        #region protected function
        /// <summary>
        /// Takes the lock when isLock is set, then makes sure the connection is open; throws when
        /// Open was never called.
        /// </summary>
        protected void Internal_Open(bool isLock)
        {
            if (isLock)
            {
                Monitor.Enter(m_Lock);
            }
            if (m_DB == null)
            {
                throw new InvalidOperationException("The database is not open.");
            }
            if (m_DB.State != ConnectionState.Open)
            {
                m_DB.Open();
            }
        }

        /// <summary>
        /// Closes the connection and releases the lock taken by Internal_Open.
        /// </summary>
        protected void Internal_Close(bool isLock)
        {
            try
            {
                if (m_DB != null)
                {
                    m_DB.Close();
                }
            }
            finally
            {
                if (isLock && Monitor.IsEntered(m_Lock))
                {
                    Monitor.Exit(m_Lock);
                }
            }
        }
        #endregion
    }
}
