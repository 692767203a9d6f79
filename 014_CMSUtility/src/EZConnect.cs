/*
 * Starts an external connector program for one device and reads an account's device list from a
 * web service. GetAllEZDevices calls GetDeviceAddressBook, which sends an HTTP GET to a server
 * named in app settings and returns the body as text. It then parses that text line by line into
 * EZDevice records. A "status.on" line only updates devices already parsed from earlier "item."
 * lines, so the line order of the address book decides which devices get an online flag.
 * SuppportPushDevice is a plain holder for push-connection state with no behaviour of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;

namespace CMS.Utility
{ 
    public class EZConnect
    {
        /// <summary>
        /// Launches QEZ_Connect.exe from rootPath with the seven remaining values as quoted
        /// arguments. rootPath only locates the program and is not passed to it. The call returns
        /// right after the process starts, without waiting for it to exit.
        /// </summary>
        public void ConnectEZDevice(string url,string port,string username,string password,string UUID,string deviceIP,string devicePort,string rootPath)
        {
            Process proc = new Process();
            // The path is joined with a backslash, so a rootPath of C:\app gives
            // C:\app\QEZ_Connect.exe.
            proc.StartInfo.FileName = string.Format("{0}\\{1}", rootPath,"QEZ_Connect.exe");
            List<string> parameters = new List<string>();
            parameters.Add(url);
            parameters.Add(port);
            parameters.Add(username);
            parameters.Add(password);
            parameters.Add(UUID);
            parameters.Add(deviceIP);
            parameters.Add(devicePort);
            StringBuilder strParameters = new StringBuilder();
            // Only the first value gets no leading space, so the command line has no leading or
            // trailing space, for example "a" "80" "u" and so on.
            for (int i = 0; i < parameters.Count;i++)
            {
                if (i == 0)
                {
                    strParameters.Append(string.Format("\"{0}\"",parameters[i]));
                }
                else
                {
                    strParameters.Append(string.Format(" \"{0}\"", parameters[i]));
                }
            }
            proc.StartInfo.Arguments = strParameters.ToString();
            // UseShellExecute must be false for .NET to allow the standard streams to be
            // redirected below.
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardInput = true;
            // The handler is attached before Start, and BeginOutputReadLine is called only after
            // Start. From then on, each line the child writes raises OutputDataReceived
            // asynchronously.
            proc.OutputDataReceived += new System.Diagnostics.DataReceivedEventHandler(process_OutputDataReceived);
            proc.Start();      
            proc.BeginOutputReadLine();  
        }

        public void process_OutputDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)  
        {   
        
        }

        /// <summary>
        /// Returns a free TCP/IP port number
        /// </summary>
        static int FreeTcpPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        //get All ez devices info
        public List<EZDevice> GetAllEZDevices (String username,String password)
        {
            // If the fetch fails, the address book is an empty string. Splitting it yields one
            // empty line, which matches neither prefix, so an empty list is returned.
            List<EZDevice> EZDeviceList = new List<EZDevice>();

            String addressBookVal = GetDeviceAddressBook(username,password);

            // Both CRLF and bare LF line endings are accepted.
            String[] addressBook = addressBookVal.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            foreach (string line in addressBook)
            {
                // An item line has the form item.<UUID>=<fields separated by &>. For
                // "item.ABC=on&Cam&...", the UUID is "ABC" (the text between the first and second
                // dot) and the fields come from the text between the first and second '='.
                if (line.StartsWith("item."))
                {
                    EZDevice ezDevice = new EZDevice();
                    ezDevice.RootUsername = username;
                    ezDevice.RootPassword = password;
                    ezDevice.UUID = line.Split('=')[0].Split('.')[1];
                    string[] attributes = line.Split('=')[1].Split('&');
                    // Fields are mapped by fixed position, from index 0 for Status to index 17 for
                    // LoginAccountGroup. DeviceID is not set here, and IsOnline stays false unless
                    // a later status line sets it.
                    ezDevice.Status = attributes[0];
                    ezDevice.DeviceName = attributes[1];
                    ezDevice.Username = attributes[2];
                    ezDevice.Password = attributes[3];
                    ezDevice.URL = attributes[4];
                    ezDevice.Port = attributes[5];
                    ezDevice.MACAddress = attributes[6];
                    ezDevice.WebServerID = attributes[7];
                    ezDevice.AudioChannel = attributes[8];
                    ezDevice.Quality = attributes[9];
                    ezDevice.Resolution = attributes[10];
                    ezDevice.DeviceType = attributes[11];
                    ezDevice.GlobalAddress = attributes[12];
                    ezDevice.BuddyCanConnect = attributes[13];
                    ezDevice.BuddyCount = attributes[14];
                    ezDevice.ConnectTimeEach = attributes[15];
                    ezDevice.BuddyCanConnectSingle = attributes[16];
                    ezDevice.LoginAccountGroup = attributes[17];
                    EZDeviceList.Add(ezDevice);
                }
                else if (line.StartsWith("status.on"))
                {
                    foreach (EZDevice ezDevice in EZDeviceList)
                    {
                        if(line.Split('=').Length>1)
                        {
                            // The match is a substring test on the text after '='. If that text
                            // contains "ABC", the device with UUID "ABC" becomes online and all
                            // others become offline.
                            if (line.Split('=')[1].Contains(ezDevice.UUID))
                            {
                                ezDevice.IsOnline = true;
                            }
                            else
                            {
                                ezDevice.IsOnline = false;
                            }
                        }
                        else
                        {
                            // A status.on line with no '=' marks every device parsed so far as
                            // offline.
                            ezDevice.IsOnline = false;
                        }
                        
                    }
                }
            }
            return EZDeviceList;
            
        }

        /// <summary>
        /// retrieve the address book of an EZ account from CGI
        /// </summary>
        public string GetDeviceAddressBook(string username,string password)
        {
            // This stays empty if anything in the try block throws, so callers receive "" rather
            // than an exception.
            string EZAddressBook = "";
            try
            {
                // The base address comes from the EZAccountServer app setting. sync_type=pc and
                // last_sync_time=0 are fixed in the query string.
                string cgiURL = string.Format("{2}/cgi-bin/addressbook.cgi?action=sync&account_id={0}&password={1}&sync_type=pc&last_sync_time=0",username,password,System.Configuration.ConfigurationManager.AppSettings["EZAccountServer"]);
                // This is the same address with the password replaced by asterisks, used only for
                // the debug output.
                string logURL = string.Format("{1}/cgi-bin/addressbook.cgi?action=sync&account_id={0}&password=***&sync_type=pc&last_sync_time=0", username, System.Configuration.ConfigurationManager.AppSettings["EZAccountServer"]);
                System.Diagnostics.Debug.WriteLine(string.Format("EZ CGIUrl:{0}", logURL)); //輸出偵錯資訊
                //建立http請求
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(cgiURL);
                request.Method = "GET";
                // GetResponse throws a WebException for non-success HTTP statuses, and that
                // exception is handled by the catch below.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The body is always decoded as UTF-8, whatever charset the response declares.
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                EZAddressBook = reader.ReadToEnd();
            }
            catch (Exception e)
            {
                // 錯誤處理->輸出.
                System.Diagnostics.Debug.WriteLine(string.Format("[EZ Address Book CGI Exception]: {0}", e.Message));
                System.Diagnostics.Debug.WriteLine(string.Format("[EZ Address Book CGI Exception]: {0}", e.Source));
                System.Diagnostics.Debug.WriteLine(string.Format("[EZ Address Book CGI Exception]: {0}", e.StackTrace));
            }
            // A failed request and an empty address book look the same to the caller, since both
            // return an empty string.
            return EZAddressBook;
        }

       
    }
    /// <summary>
    /// EZ Device model
    /// </summary>
    public class EZDevice
    {
        /// <summary>
        /// GetAllEZDevices copies the account credentials used for the fetch into every device it
        /// creates. All device values are kept as the raw strings taken from the address book.
        /// </summary>
        public String RootUsername { get; set; }
        public String RootPassword { get; set; }
        public String UUID { get; set; }
        public String Status { get; set; }
        public String DeviceName { get; set; }
        public String Username { get; set; }
        public String Password { get; set; }
        public String URL { get; set; }
        public String Port { get; set; }
        public String MACAddress { get; set; }
        public String WebServerID { get; set; }
        public String AudioChannel { get; set; }
        public String Quality { get; set; }
        public String Resolution { get; set; }
        public String DeviceType { get; set; }
        public String GlobalAddress { get; set; }
        public String BuddyCanConnect { get; set; }
        public String BuddyCount { get; set; }
        public String ConnectTimeEach { get; set; }
        public String BuddyCanConnectSingle { get; set; }
        public String LoginAccountGroup { get; set; }
        /// <summary>
        /// The address-book parser never fills this; it is set only through the full constructor or
        /// the setter.
        /// </summary>
        public String DeviceID { get; set; }
        public Boolean IsOnline { get; set; }

        /// <summary>
        /// GetAllEZDevices uses this constructor and then assigns each property one by one.
        /// </summary>
        public EZDevice()
        { 
        
        }

        /// <summary>
        /// Sets every property except RootUsername and RootPassword, which remain null unless
        /// assigned later.
        /// </summary>
        public EZDevice(String pUUID, String pStatus, String pDeviceName, String pUsername,
            String pPassword, String pURL, String pPort, String pMACAddress, String pWebServerID,
            String pAudioChannel, String pQuality, String pResolution, String pDeviceType, String pGlobalAddress,
            String pBuddyCanConnect, String pBuddyCount, String pConnectTimeEach, String pBuddyCanConnectSingle,
            String pLoginAccountGroup, String pDeviceID, Boolean pIsOnline)
        {
            this.UUID = pUUID;
            this.Status = pStatus;
            this.DeviceName = pDeviceName;
            this.Username = pUsername;
            this.Password = pPassword;
            this.URL = pURL;
            this.Port = pPort;
            this.MACAddress = pMACAddress;
            this.WebServerID = pWebServerID;
            this.AudioChannel = pAudioChannel;
            this.Quality = pQuality;
            this.Resolution = pResolution;
            this.DeviceType = pDeviceType;
            this.GlobalAddress = pGlobalAddress;
            this.BuddyCanConnect = pBuddyCanConnect;
            this.BuddyCount = pBuddyCount;
            this.ConnectTimeEach = pConnectTimeEach;
            this.BuddyCanConnectSingle = pBuddyCanConnectSingle;
            this.LoginAccountGroup = pLoginAccountGroup;
            this.DeviceID = pDeviceID;
            this.IsOnline = pIsOnline;
        }
    }
    /// <summary>
    /// Holds one device's push connection: its id, socket, two timestamps, status strings, a
    /// Hashtable of status content, and two flags. Nothing in this class reads or updates them.
    /// </summary>
    public class SuppportPushDevice
    {
        /// <summary>
        /// id.
        /// </summary>
        public string strDeviceId { get; set; }
        /// <summary>
        /// push socket.
        /// </summary>
        public System.Net.Sockets.Socket scPush { get; set; }
        /// <summary>
        ///多久沒動作也自動斷線.
        /// </summary>
        public DateTime dtEventTime { get; set; }
        /// <summary>
        /// push 最久沒資料.
        /// </summary>
        public DateTime dtSocketTime { get; set; }
        /// <summary>
        /// 聯盟報告裝置先log的job.
        /// </summary>
        public string strStatus { get; set; }
        /// <summary>
        ///聯盟報告裝置的資訊.
        /// </summary>
        public System.Collections.Hashtable htStatusContent { get; set; }
        /// <summary>
        ///請求(requesting)、授權(authorized)、吊銷(revoking)、出去(over).
        /// </summary>
        public string strStatusSource { get; set; }
        /// <summary>
        /// 是否啟動事件.
        /// </summary>
        public bool bStart { get; set; }
        /// <summary>
        /// *新增*是否為channel.
        /// </summary>
        public bool bIsChannel { get; set; }
    }
}
