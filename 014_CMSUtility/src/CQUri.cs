using System;
using System.Collections.Generic;

namespace CMS.Utility
{
    public class CQUri
    {
        public CQUri(String uri)
        {
            // Keeps AbsolutePath at "" when Parse finds no path. Protocol, Host, Authority and
            // LocalPath stay null when the input has no "://".
            AbsolutePath = "";
            Parse(uri);
        }

        //[http://][Username][:Password]@[IP/domain]:[Port][AbsolutePath]

        //[rtsp://][[Username][:Password]@][IP/domain]:[Port][[AbsolutePath]?][[Proper Parameter]&][Stream Options]

        public bool   Parse(String uri)
        {
            // Always returns true. Malformed input shows up as unset properties or as an
            // exception, for example int.Parse on a non-numeric port.
            bool result = true;
            String temp = uri;
            AbsoluteUri = uri;
            UserInfo = "";
            int nextPos = temp.IndexOf("://");
            if (nextPos >= 0)
            {
                Protocol = temp.Substring(0, nextPos);
                nextPos += "://".Length;
                //RTSP://id:password@IP:port/live0

                int authPos = temp.LastIndexOf("@");
                if (authPos > 0)
                {
                    int start, end;
                    start = nextPos;
                    if (start > 0)
                    {
                        UserInfo = temp.Substring(start, authPos - start);
                    }
                    end = temp.IndexOf("/", authPos);
                    if (end > authPos)
                    {
                        Authority = temp.Substring(authPos + 1, end - (authPos + 1));
                        // The separators include their surrounding spaces, so "cam : 8080" still
                        // gives Host "cam" and Port 8080.
                        String[] parts = Authority.Split(new String[] { " : ", ": ", " :", ":" }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length > 1)
                        {
                            Host = parts[0];
                            Port = int.Parse(parts[1]);
                        }
                        else
                        {
                            Host = parts[0];
                            switch (Protocol.ToUpperInvariant())
                            {
                                case "RTSP":
                                    Port = 554;
                                    break;
                                case "HTTPS":
                                    Port = 443;
                                    break;
                                default:
                                    Port = 80;
                                    break;
                            }

                        }
                        String temp2;
                        // Everything from that "/" onward, query included, for example
                        // "/live0?x=1".
                        LocalPath = temp2 = temp.Remove(0, end);
                        AbsolutePath = temp2;
                    }
                }
                else
                {
                    int start, end;
                    start = nextPos;
                    end = temp.IndexOf("/", nextPos);//1st "/"
                    if (end > start)
                    {
                        Authority = temp.Substring(start, end - start);
                        String[] parts = Authority.Split(new String[] { " : ", ": ", " :", ":" }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length > 1)
                        {
                            Host = parts[0];
                            Port = int.Parse(parts[1]);
                        }
                        else if (parts.Length == 1)
                        {
                            Host = parts[0];
                            String proto = Protocol.ToUpperInvariant();
                            Port = proto == "RTSP" ? 554 : (proto == "HTTPS" ? 443 : 80);
                        }
                        String temp2;
                        LocalPath = temp2 = temp.Remove(0, end);
                        AbsolutePath = temp2;
                    }
                }
            }
            return result;
        }

        public String Protocol
        {
            get;
            set;
        }
        public int Port
        {
            get;
            set;
        }
        public String Host
        {
            get;
            set;
        }
        public String AbsolutePath
        {
            get;
            set;
        }
        public String Authority
        {
            get;
            set;
        }

        public String UserInfo
        {
            get;
            set;
        }
        public String AbsoluteUri
        {
            get;
            set;
        }
        public String LocalPath
        {
            get;
            set;
        }
    }
}
