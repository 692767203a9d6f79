/*
 * Writes a user action to the system_log table only when the caller's flag enables logging.
 * Otherwise the call does nothing.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;

using System.AddIn.Hosting;
using System.AddIn;


namespace CMS.Utility
{
    public class UserActionLogging
    {

        DataAccessLibrary.MySQL_DataAccess da = new DataAccessLibrary.MySQL_DataAccess();

        /// <summary>
        /// Doubles backslashes and single quotes so each value stays inside its quoted SQL literal.
        /// A null passes through and is written as an empty value.
        /// </summary>
        private static string EscapeSqlValue(string strValue)
        {
            return strValue == null ? null : strValue.Replace("\\", "\\\\").Replace("'", "''");
        }

        public void SaveUserAction(string strLogContent, string strLogTime, string strUserId, bool bIsSupportLogging)
        {
            if (bIsSupportLogging)
            {
                string strInsertLog = string.Format("INSERT INTO system_log (log_content, log_time, user_controller_id) VALUES ('{0}','{1}','{2}')",
                                EscapeSqlValue(strLogContent), EscapeSqlValue(strLogTime), EscapeSqlValue(strUserId));
                da.AddInfoData(strInsertLog);
            }
        }
    }
}
