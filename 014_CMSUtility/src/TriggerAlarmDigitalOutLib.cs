/*
 * Sends one-shot HTTP GET commands to recorders, cameras and I/O boxes to switch alarm or digital
 * outputs or to push a video trigger. Every method takes the same path: it builds a CGI URL from
 * its arguments, attaches the user ID and password as request credentials, reads the whole
 * response body as UTF-8 and returns it. Any failure goes to the debug output and yields an empty
 * string. That includes an error HTTP status, because GetResponse throws for it. Callers therefore
 * get the same result from an error and from an empty reply.
 */
using System;
using System.Text;

using System.IO;
using System.Net;
using System.Data;
using System.Diagnostics;

namespace CMS.Utility
{
    public class TriggerAlarmDigitalOutLib
    {
        /// <summary>
        /// Holds the request being sent. Every method overwrites it, so two triggers running at
        /// once on one instance share this field.
        /// </summary>
        private HttpWebRequest hwrCGICmd = null;

        /// <summary>
        /// Sets output channel iCh to iOnOffValue for iDuration through IO.cgi. The three numbers
        /// go into the query as given, with no range check here.
        /// </summary>
        public string DoTriggerDVRAlarmOut(string strUserId, string strUserPw, string strIp, int iPort, int iOnOffValue, int iCh, int iDuration)
        {
            string strResultContent = "";

            try
            {
                string strCGiUri = "", strResult = "";

                Debug.WriteLine(string.Format("{0} Trigger Rule Alarm CGI Time - Start Action", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));

                // The user ID and password also go into the URL's user-info part, which is why the
                // next log line masks the password.
                strCGiUri = string.Format("http://{0}:{1}@{2}:{3}/cgi-bin/user/IO.cgi?action=set&command=output&ch={4}&value={5}&duration={6}", strUserId, strUserPw, strIp, iPort, iCh, iOnOffValue, iDuration);
                // Masking replaces the exact text ":password@" with ":****@" before the URL is
                // written to debug output.
                Debug.WriteLine(string.Format("Trigger - CGIUri:{0}", strCGiUri.Replace(":" + strUserPw + "@", ":****@")));
                hwrCGICmd = (HttpWebRequest)WebRequest.Create(strCGiUri);
                hwrCGICmd.Method = "GET";
                // The credentials are also set on the request, so it can answer an authentication
                // challenge from the device.
                hwrCGICmd.Credentials = new NetworkCredential(strUserId, strUserPw);
                // GetResponse blocks until the device answers. It throws for a failed connection
                // or an error status, and control then goes to the catch block.
                HttpWebResponse wrepRespond = (HttpWebResponse)hwrCGICmd.GetResponse();
                StreamReader strReading = new StreamReader(wrepRespond.GetResponseStream(), Encoding.UTF8);
                strResult = strReading.ReadToEnd();
                strResultContent = strResult;

                // The field is cleared only on success. After an exception it keeps the failed
                // request.
                hwrCGICmd = null;

                Debug.WriteLine(string.Format("{0} Trigger Rule Alarm CGI Time - End Action", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
            }
            catch (Exception exp)
            {
                // The message, source and stack trace go only to debug output. Nothing is
                // rethrown.
                Debug.WriteLine(string.Format("[TriggerIPCamAlarmOut Exception]: {0}", exp.Message));
                Debug.WriteLine(string.Format("[TriggerIPCamAlarmOut Exception]: {0}", exp.Source));
                Debug.WriteLine(string.Format("[TriggerIPCamAlarmOut Exception]: {0}", exp.StackTrace));
            }

            return strResultContent;
        }

        /// <summary>
        /// Same flow as the channel-based method above, but it always drives output number 1 and
        /// sends no channel or duration.
        /// </summary>
        public string DoTriggerIPCamAlarmOut(string strUserId, string strUserPw, string strIp, int iPort, int iOnOffValue)
        {
            string strResultContent = "";

            try
            {
                string strCGiUri = "", strResult = "";

                Debug.WriteLine(string.Format("{0} Trigger Rule Alarm CGI Time - Start Action", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));

                // Only the on/off value varies. The output number is fixed in the query text.
                strCGiUri = string.Format("http://{0}:{1}@{2}:{3}/cgi-bin/user/IO.cgi?action=set&command=output&number=1&value={4}", strUserId, strUserPw, strIp, iPort, iOnOffValue);
                Debug.WriteLine(string.Format("Trigger - CGIUri:{0}", strCGiUri.Replace(":" + strUserPw + "@", ":****@")));
                hwrCGICmd = (HttpWebRequest)WebRequest.Create(strCGiUri);
                hwrCGICmd.Method = "GET";
                hwrCGICmd.Credentials = new NetworkCredential(strUserId, strUserPw);
                HttpWebResponse wrepRespond = (HttpWebResponse)hwrCGICmd.GetResponse();
                StreamReader strReading = new StreamReader(wrepRespond.GetResponseStream(), Encoding.UTF8);
                strResult = strReading.ReadToEnd();
                strResultContent = strResult;

                hwrCGICmd = null;

                Debug.WriteLine(string.Format("{0} Trigger Rule Alarm CGI Time - End Action", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")));
            }
            catch (Exception exp)
            {
                Debug.WriteLine(string.Format("[TriggerIPCamAlarmOut Exception]: {0}", exp.Message));
                Debug.WriteLine(string.Format("[TriggerIPCamAlarmOut Exception]: {0}", exp.Source));
                Debug.WriteLine(string.Format("[TriggerIPCamAlarmOut Exception]: {0}", exp.StackTrace));
            }

            return strResultContent;
        }

        /// <summary>
        /// Sets one digital output port on the I/O box through avx951n.cgi. The port number becomes
        /// part of the parameter name, so port 2 with "on" sends port2=on.
        /// </summary>
        public string DoTriggerIO951BDigitalOut(string strUserId, string strUserPw, string strIp,
                                                string strOuputPortNum, string strOnOffStatus)
        {
            string strResultContaint = "";

            try
            {
                string strCGiUri = "", strResult = "";

                // This URL carries no user info and no port, so the HTTP default port applies
                // unless strIp includes one. Authentication rests on the Credentials set below.
                strCGiUri = string.Format("http://{0}/avx951n.cgi?action=set&type=digital&direction=output&port{1}={2}",
                                            strIp, strOuputPortNum, strOnOffStatus);
                // The URL holds no password, so it is logged unmasked.
                Debug.WriteLine(string.Format(" ><((('> IO951B - CGIUri:{0}", strCGiUri));
                hwrCGICmd = (HttpWebRequest)WebRequest.Create(strCGiUri);
                hwrCGICmd.Method = "GET";
                hwrCGICmd.Credentials = new NetworkCredential(strUserId, strUserPw);
                HttpWebResponse wrepRespond = (HttpWebResponse)hwrCGICmd.GetResponse();
                StreamReader strReading = new StreamReader(wrepRespond.GetResponseStream(), Encoding.UTF8);
                strResult = strReading.ReadToEnd();
                strResultContaint = strResult;
            }
            catch (Exception exp)
            {
                Debug.WriteLine(string.Format("[TriggerIO951BDigitalOut Exception]: {0}", exp.Message));
                Debug.WriteLine(string.Format("[TriggerIO951BDigitalOut Exception]: {0}", exp.Source));
                Debug.WriteLine(string.Format("[TriggerIO951BDigitalOut Exception]: {0}", exp.StackTrace));
            }

            return strResultContaint;
        }

        /// <summary>
        /// Sets all four outputs in one request. Each status goes into its own portN parameter in
        /// order, 1 to 4.
        /// </summary>
        public string DoTriggerIO951BMultipleDigitalOut(string strUserId, string strUserPw, string strIp,
                                                                string strOnOffStatus1, string strOnOffStatus2,
                                                                string strOnOffStatus3, string strOnOffStatus4)
        {
            string strResultContaint = "";

            try
            {
                string strCGiUri = "", strResult = "";

                strCGiUri = string.Format("http://{0}/avx951n.cgi?action=set&type=digital&direction=output&port1={1}&port2={2}&port3={3}&port4={4}",
                                                strIp, strOnOffStatus1, strOnOffStatus2, strOnOffStatus3, strOnOffStatus4);
                Debug.WriteLine(string.Format("IO951B - CGIUri:{0}", strCGiUri));
                hwrCGICmd = (HttpWebRequest)WebRequest.Create(strCGiUri);
                hwrCGICmd.Method = "GET";
                hwrCGICmd.Credentials = new NetworkCredential(strUserId, strUserPw);
                HttpWebResponse wrepRespond = (HttpWebResponse)hwrCGICmd.GetResponse();
                StreamReader strReading = new StreamReader(wrepRespond.GetResponseStream(), Encoding.UTF8);
                strResult = strReading.ReadToEnd();
                strResultContaint = strResult;
            }
            catch (Exception exp)
            {
                Debug.WriteLine(string.Format("[TriggerIO951BMultipleDigitalOut Exception]: {0}", exp.Message));
                Debug.WriteLine(string.Format("[TriggerIO951BMultipleDigitalOut Exception]: {0}", exp.Source));
                Debug.WriteLine(string.Format("[TriggerIO951BMultipleDigitalOut Exception]: {0}", exp.StackTrace));
            }

            return strResultContaint;
        }

        /// <summary>
        /// Drives an output through HomeAutomatic.cgi. Each physical port has two command numbers
        /// there, one for on and one for off.
        /// </summary>
        public string DoTriggerIO90XDigitalOut(string strUserId, string strUserPw, string strIp,
                                                string strPort, string strOuputPortNum, string strOnOffStatus)
        {
            string strResultContaint = "";
            // The port number is converted outside the try block. A non-numeric port string
            // therefore throws to the caller instead of returning an empty string.
            int iOuputPortNum = Convert.ToInt32(strOuputPortNum);

            // Port n maps to 2n-1 for "on" and to 2n for "off", so port 3 gives 5 or 6. Any other
            // status, including a different letter case, leaves n itself as the command number.
            switch (strOnOffStatus)
            {
                case "on":
                    iOuputPortNum = (iOuputPortNum * 2) - 1;
                    break;
                case "off":
                    iOuputPortNum = iOuputPortNum * 2;
                    break;
            }

            try
            {
                string strCGiUri = "", strResult = "";

                // The port is used as a string, so whatever text the caller passes is placed after
                // the colon.
                strCGiUri = string.Format("http://{0}:{1}@{2}:{3}/cgi-bin/supervisor/HomeAutomatic.cgi?action=set&command=MobileClick={4}",
                                            strUserId, strUserPw, strIp, strPort, iOuputPortNum);
                Debug.WriteLine(string.Format("90X - CGIUri:{0}", strCGiUri.Replace(":" + strUserPw + "@", ":****@")));
                hwrCGICmd = (HttpWebRequest)WebRequest.Create(strCGiUri);
                hwrCGICmd.Method = "GET";
                hwrCGICmd.Credentials = new NetworkCredential(strUserId, strUserPw);
                HttpWebResponse wrepRespond = (HttpWebResponse)hwrCGICmd.GetResponse();
                StreamReader strReading = new StreamReader(wrepRespond.GetResponseStream(), Encoding.UTF8);
                strResult = strReading.ReadToEnd();
                strResultContaint = strResult;
            }
            catch (Exception exp)
            {
                Debug.WriteLine(string.Format("[TriggerIO90XDigitalOut Exception]: {0}", exp.Message));
                Debug.WriteLine(string.Format("[TriggerIO90XDigitalOut Exception]: {0}", exp.Source));
                Debug.WriteLine(string.Format("[TriggerIO90XDigitalOut Exception]: {0}", exp.StackTrace));
            }

            return strResultContaint;
        }

        /// <summary>
        /// Asks the device to push a video trigger through HttpPushVideo.cgi. The message, channel,
        /// time, mode and token ID go into the query as given.
        /// </summary>
        public string DoTriggerPushVideo(string strUserId, string strUserPw, string strIP, string strPort,
                                            string strMessage, string strChannel, string strTime, string strMode, string strTokenID)
        {
            string strResult = "";

            try
            {
                string strURL = "", strResultContent = "";

                // The credentials are not in this URL, so the log line below prints it without
                // masking.
                strURL = String.Format("http://{0}:{1}/cgi-bin/user/HttpPushVideo.cgi?action=PushTrigger&Message={2}&Channel={3}&Time={4}&Mode={5}&TokenID={6}",
                                        strIP, strPort, strMessage, strChannel, strTime, strMode, strTokenID);
                Debug.WriteLine(string.Format("Trigger Push Video - CGIUri: {0}", strURL));

                hwrCGICmd = (HttpWebRequest)WebRequest.Create(strURL);
                hwrCGICmd.Method = "GET";
                // Authentication for the push request comes only from these credentials.
                hwrCGICmd.Credentials = new NetworkCredential(strUserId, strUserPw);
                HttpWebResponse WepRep = (HttpWebResponse)hwrCGICmd.GetResponse();
                StreamReader DataStreamRep = new StreamReader(WepRep.GetResponseStream(), System.Text.Encoding.UTF8);
                strResultContent = DataStreamRep.ReadToEnd();
                strResult = strResultContent;
            }
            catch (Exception exp)
            {
                Debug.WriteLine(string.Format("[Trigger Push Video Exception] {0}", exp.Message));
                Debug.WriteLine(string.Format("[Trigger Push Video Exception] {0}", exp.Source));
                Debug.WriteLine(string.Format("[Trigger Push Video Exception] {0}", exp.StackTrace));
            }

            // Returns the device's reply text, or an empty string after any failure.
            return strResult;
        }
    }
}
