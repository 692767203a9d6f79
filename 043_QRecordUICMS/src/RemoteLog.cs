/*
 * Reads the distinct client IPs from the cms_client table and pushes a timestamped system log line
 * to each one through the bridge's asynchronous client. Each push is queued on the thread pool, so
 * PushSystemLogToRemoteCMS returns before any send finishes and reports no per-client result. The
 * timestamp format depends on the database flag passed in.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Newtonsoft.Json;
using DB.Adapter;
using CMS_Bridge;

namespace QRecordUI_CMS {
    public class RemoteLog {
        public static List<string> GetCMSClient(IQDB DA) {
            List<string> lstCmsClientIP = new List<string>();
            string strQuery = "SELECT DISTINCT client_ip FROM cms_client";
            // Only the first table of the result is used, and the IP is read from the first column
            // of each row.
            DataTable dtTmp = DA.GetInfoData(strQuery).Tables[0];
            if (dtTmp.Rows.Count>0) {
                foreach (DataRow drTmp in dtTmp.Rows) {
                    // Null and empty IPs are skipped, so the list may be empty, and then nothing
                    // is sent.
                    if (drTmp[0]!=DBNull.Value && !string.IsNullOrEmpty(drTmp[0].ToString()))
                        lstCmsClientIP.Add(drTmp[0].ToString());
                }
            }
            return lstCmsClientIP;
        }

        private static string GetTimeStringToDB(DateTime dtTime, bool isMySQL) {
            string strRet = dtTime.ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
            if (isMySQL) {
                // The MySQL path swaps dashes for slashes; both formats use invariant culture and
                // 24-hour time.
                strRet = dtTime.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
            }
            return strRet;
        }

        public static void PushSystemLogToRemoteCMS(DateTime tStatus, string strOsLog, bool isMySQL, IQDB DA) {
            // The message takes the form "<timestamp>=<log>".
            string strOsLogWithTime = string.Format("{0}={1}", GetTimeStringToDB(tStatus, isMySQL), strOsLog);
            List<string> lstCmsClientIP = GetCMSClient(DA);

            foreach (string strIP in lstCmsClientIP) {
                try {
                    // The IP and message travel in the state array and are unpacked inside the
                    // callback.
                    ThreadPool.QueueUserWorkItem((state) => {
                        object[] vArr = state as object[];
                        string strTmpIP = vArr[0] as string;
                        string strTmpNvrLog = vArr[1] as string;

                        // The clients' account comes from the settings, admin/admin when unset.
                        AsynchronousClient.Request request = new AsynchronousClient.Request("pushCmsNvrLog",
                            ConfigurationManager.AppSettings["CMSClientUser"] ?? "admin", ConfigurationManager.AppSettings["CMSClientPassword"] ?? "admin", strTmpNvrLog);
                        // The port is fixed at 6174 and the request is sent as JSON.
                        AsynchronousClient.StartClient(strTmpIP, 6174, JsonConvert.SerializeObject(request));
                        Debug.WriteLine(string.Format("[SendToNvrPushLog] Ip: {0} (Log) {1}",
                                                      strTmpIP, strTmpNvrLog));
                    }, new object[] {strIP, strOsLogWithTime} );
                }
                catch (Exception e) {
                    // This only catches failures to queue the work item; exceptions thrown inside
                    // the queued callback are not caught here.
                    Debug.WriteLine(e.ToString());
                }
            }
        }
    }
}
