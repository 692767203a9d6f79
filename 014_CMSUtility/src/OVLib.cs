using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Xml;

namespace CMS.Utility
{
    /// <summary>
    /// OnvifLib
    /// </summary>
    public class OVLib
    {
        private Hashtable htCameraChannelsTable = new Hashtable();
        /// <summary>
        /// OV channel id (the camera's mapping_ch_id) to its DeviceId.
        /// </summary>
        private Hashtable htCameraDeviceTable = new Hashtable();
        /// <summary>
        /// Receives the live-info string of each rule event, which logs the alarm. Its snapshot
        /// paths are under the program folder, where SnapshotLib writes the pictures.
        /// </summary>
        public OCXLiveInfo ocxLiveInfo = new OCXLiveInfo { strRootPath_ = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') };

        /// <summary>
        /// A message must contain this declaration exactly, with double quotes and lowercase utf-8.
        /// Everything before it is discarded.
        /// </summary>
        string strStartTag = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
        /// <summary>
        /// Removed wherever it appears in the message, not only at the end.
        /// </summary>
        string strEndTag = "----ovready--";

        public OVLib()
        {
        }

        /// <summary>
        /// Start OV Service Listener
        /// </summary>
        public void PrepareOVServiceListener()
        {
            Thread t = new Thread(new ThreadStart(OnStartListening));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Add camera to OV List
        /// </summary>
        /// <param name="drCameraInfo"></param>
        /// <returns></returns>
        public bool AddCameraToOVReceiver(DataRow drCameraInfo)
        {
            bool bResult = true;

            try
            {
                // The row needs DeviceId, SourceIp, SourcePort and mapping_ch_id, plus what
                // OCXLiveInfo logs (device_name, device_group_info, is_nvr).
                htCameraChannelsTable[drCameraInfo["mapping_ch_id"].ToString()] = drCameraInfo["SourceIp"].ToString();
                htCameraDeviceTable[drCameraInfo["mapping_ch_id"].ToString()] = drCameraInfo["DeviceId"].ToString();
                ocxLiveInfo.RemoveCameraFromList(drCameraInfo["DeviceId"].ToString());
                ocxLiveInfo.AddCameraToList(drCameraInfo["DeviceId"].ToString(), drCameraInfo["SourceIp"].ToString(), drCameraInfo["SourcePort"].ToString(), drCameraInfo);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return bResult;
        }

        /// <summary>
        /// Update device info
        /// </summary>
        /// <param name="drCameraInfo"></param>
        /// <returns></returns>
        public bool UpdateCameraToOVReceiver(DataRow drCameraInfo)
        {
            bool bResult = true;

            try
            {
                AddCameraToOVReceiver(drCameraInfo);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return bResult;
        }

        /// <summary>
        /// Delete camera from OV List
        /// </summary>
        /// <param name="drCameraInfo"></param>
        /// <returns></returns>
        public bool DeleteCameraToOVReceiver(DataRow drCameraInfo)
        {
            bool bResult = true;

            try
            {
                htCameraChannelsTable.Remove(drCameraInfo["mapping_ch_id"].ToString());
                htCameraDeviceTable.Remove(drCameraInfo["mapping_ch_id"].ToString());
                ocxLiveInfo.RemoveCameraFromList(drCameraInfo["DeviceId"].ToString());
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

            return bResult;
        }

        /// <summary>
        /// OV Evne Trigger
        /// </summary>
        /// <param name="strChannelId"></param>
        public void OVEvneTrigger(string strChannelId)
        {
            //  Handshake Message
            string strFormat = String.Format(@"Status=normal; IP Address={0}; Alarm Trigger={1}; Motion Trigger={2}; Server Time={3}; CH=0",
                                            htCameraChannelsTable[strChannelId].ToString(), "1", "0", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"));
            ocxLiveInfo.DoProcessLiveInfo(strFormat, htCameraDeviceTable[strChannelId].ToString());
            // A rule event has no end of its own: the alarm ends with it, so the next event logs its own row.
            ocxLiveInfo.DoProcessLiveInfo(strFormat.Replace("Alarm Trigger=1", "Alarm Trigger=0"), htCameraDeviceTable[strChannelId].ToString());

        }

        /// <summary>
        /// Start OV Service Listener
        /// </summary>
        private void OnStartListening()
        {
            // Listens on loopback port 8181 with a backlog of 64. Each connection gets one Receive
            // of up to 32767 bytes and is then closed without a reply, so only what arrived in
            // that read is handled.
            Socket Server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint IPEdp = new IPEndPoint(IPAddress.Parse("127.0.0.1"), int.Parse("8181"));
            Server.Bind(IPEdp);
            Server.Listen(64);

            while (true)
            {
                byte[] Data = new byte[32767];

                Socket accepted = Server.Accept();
                int Len = 0;
                try
                {
                    Len = accepted.Receive(Data);
                }
                catch (SocketException ex)
                {
                    // A client that resets the connection sends nothing, and the next one is taken.
                    Debug.WriteLine(ex.Message);
                }
                finally
                {
                    accepted.Close();
                }
                // Decoded with the system ANSI code page, whatever encoding the declaration names.
                String strMsg = Encoding.Default.GetString(Data, 0, Len);
                int iStart = strMsg.IndexOf(strStartTag);
                if (iStart < 0)
                    continue;
                String strMsgSub = strMsg.Substring(iStart).Replace(strEndTag, "");
                Debug.WriteLine(strMsgSub);

                //Save and Process Raw Data
                Boolean isXMLValid = true;
                XmlDocument xDoc = new XmlDocument();
                // External DTDs and entities are not fetched while parsing.
                xDoc.XmlResolver = null;
                try
                {
                    xDoc.LoadXml(strMsgSub);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    Debug.WriteLine(ex.Source);
                    Debug.WriteLine(ex.StackTrace);
                    isXMLValid = false;
                }

                if (isXMLValid)
                {
                    String channelId = "";
                    String strRuleId = "";
                    String strRuleName = "";
                    String strRuleType = "";
                    String strActionType = "";

                    //Analysis XML Origin Line data
                    XmlNodeList QueryRules = xDoc.GetElementsByTagName("RuleInfo");
                    // With several RuleInfo elements, the last one's values win. The same holds
                    // for events and actions below.
                    for (int i = 0; i < QueryRules.Count; i++)
                    {
                        XmlNode Rule = QueryRules[i];
                        // Looked up by qualified name, so the prefix must be exactly "xlink".
                        XmlAttribute hrefAttr = Rule.Attributes["xlink:href"];
                        if (hrefAttr != null)
                        {
                            String[] array = hrefAttr.Value.Split(new Char[] { '/' });
                            // The leading '/' yields an empty first item, so "/a/b/c/d/e" gives
                            // channelId "c" and strRuleId "e".
                            if (array.Length > 5)
                            {
                                channelId = array[3]; // channels
                                strRuleId = array[5]; // demo
                            }
                        }

                        for (int j = 0; j < Rule.ChildNodes.Count; j++)
                        {
                            XmlNode RuleDetail = Rule.ChildNodes[j];
                            if (RuleDetail.LocalName == "Name")
                            {
                                strRuleName = RuleDetail.InnerText;
                            }
                        }
                    }

                    //Analysis XML Event Line data
                    XmlNodeList QueryEvents = xDoc.GetElementsByTagName("EventSynopsis");
                    for (int i = 0; i < QueryEvents.Count; i++)
                    {
                        XmlNode Event = QueryEvents[i];
                        XmlAttribute eventTypeAttr = Event.Attributes["xsi:type"];
                        if (eventTypeAttr != null)
                            strRuleType = eventTypeAttr.Value;

                    }

                    //Analysis XML Action Line data
                    XmlNodeList QueryActions = xDoc.GetElementsByTagName("Actions");
                    for (int i = 0; i < QueryActions.Count; i++)
                    {
                        XmlNode Action = QueryActions[i];

                        for (int j = 0; j < Action.ChildNodes.Count; j++)
                        {
                            XmlNode ActionDetail = Action.ChildNodes[j];
                            if (ActionDetail.LocalName == "Action")
                            {
                                // Nodes without attributes, such as text nodes, report Attributes
                                // as null.
                                XmlAttribute actionTypeAttr = ActionDetail.Attributes == null ? null : ActionDetail.Attributes["xsi:type"];
                                if (actionTypeAttr != null)
                                    strActionType = actionTypeAttr.Value;
                            }
                        }

                    }

                    // An event of a camera in the table raises its alarm.
                    if (htCameraChannelsTable.ContainsKey(channelId))
                        OVEvneTrigger(channelId);
                }
            }
        }
    }
}
