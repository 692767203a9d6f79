/*
 * Base class for clients of a device's HTTP CGI interface. It holds the device address,
 * credentials and timeout, and sends GET or POST requests or file downloads with those
 * credentials. A text reply counts as success only when its first two lines are "0" and "OK".
 * Request failures do not throw: each helper returns false and stores the exception in Error. The
 * GetItemValue and ItemHasValue helpers then read "item=value" lines out of a reply. Subclasses
 * build the request URLs from IP, Port and Channel.
 */
namespace PlayBack.CGI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.IO;


    public class CGI
    {
        /// <summary>
        /// Set by the request helpers only when they fail. Nothing here clears it on success, so
        /// after a true result it can still hold an earlier failure.
        /// </summary>
        public Exception Error { get; set; }

        public string Account { get; set; }
        public string Password { get; set; }

        public string IP { get; set; }
        public int Port { get; set; }

        public int Channel { get; set; }

        public string ResultContent { get; set; }

        /// <summary>
        /// Milliseconds. It is applied to each request's Timeout, and in HTTP_Get also to
        /// ReadWriteTimeout; the constructor sets it to 30000.
        /// </summary>
        public int TimeOut { get; set; }
        public Boolean IsEnableNVRReirect { get; set; }

        /// <summary>
        /// Set before the request is sent, so it still describes the attempted request when the
        /// send fails. POST entries include the form body.
        /// </summary>
        public string LastCommand { get; set; }

        public CGI()
        {
            // DefaultWebProxy is process-wide, so constructing any CGI turns off proxy use for
            // every WebRequest in the application.
            WebRequest.DefaultWebProxy = null;
            TimeOut = 30 * 1000;
        }

        /// <summary>
        /// Posts parameter as a form-encoded body and puts the trimmed reply text in returncontent.
        /// It returns true only when the reply passes CheckCGIResultIsOK; otherwise Error holds
        /// either the exception or the reply text.
        /// </summary>
        protected bool HTTP_Post(string uri, string parameter, ref string returncontent)
        {
            bool res = true;
            try
            {
                WebRequest req = WebRequest.Create(uri);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Method = "POST";
                req.Credentials = new NetworkCredential(Account, Password);

                LastCommand = "POST " + uri + " " + parameter;
                // ASCII encoding replaces any non-ASCII character in the body with '?'.
                byte[] bytes = Encoding.ASCII.GetBytes(parameter);

                StreamReader reader;
                Stream os = null;

                try
                {
                    // send the Post

                    req.ContentLength = bytes.Length;   //Count bytes to send
                    req.Timeout = TimeOut;

                    os = req.GetRequestStream();
                    os.Write(bytes, 0, bytes.Length);         //Send it
                }
                catch (WebException ex)
                {
                    // A failure while sending is only traced here. The method still calls
                    // GetResponse, and that call's failure is what sets Error and the false
                    // result.
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
                finally
                {
                    if (os != null)
                    {
                        os.Close();
                    }
                }

                // get the response

                try
                {
                    req.Timeout = TimeOut;

                    WebResponse wr = req.GetResponse();
                    reader = new StreamReader(wr.GetResponseStream());

                    // Trimming drops a trailing newline or spaces, so for example "0\nOK\n" is
                    // checked as "0\nOK".
                    returncontent = reader.ReadToEnd().Trim();
                    wr.Close();
                    if (CheckCGIResultIsOK(returncontent) == false)
                    {
                        Error = new Exception(returncontent);
                        res = false;
                    }
                }
                catch (WebException ex)
                {
                    Error = ex;
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    res = false;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                Error = ex;
                res = false;
            }

            return res;
        }

        /// <summary>
        /// WebClient writes the whole reply body to filename. There is no "0/OK" check here, so any
        /// reply that arrives without an exception counts as success.
        /// </summary>
        protected Boolean HTTP_Download(String uri, String filename)
        {
            bool res = true;
            try
            {
                System.Net.WebClient client = new System.Net.WebClient();
                client.Credentials = new System.Net.NetworkCredential(Account, Password);
                client.DownloadFile(uri, filename);
            }
            catch (Exception ex)
            {
                Error = ex;
                res = false;
            }

            return res;
        }


        /// <summary>
        /// The parameter argument is not used; any query must already be part of uri. The reply is
        /// not trimmed, unlike in HTTP_Post.
        /// </summary>
        protected bool HTTP_Get(string uri, string parameter, ref string returnstr)
        {
            HttpWebResponse response = null;
            bool res = true;
            try
            {
                LastCommand = "GET " + uri;


                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(uri));
                request.Credentials = new NetworkCredential(Account, Password);
                // Timeout limits the wait for GetResponse, and ReadWriteTimeout limits the later
                // reads from the reply stream.
                request.ReadWriteTimeout = request.Timeout = TimeOut;
                response = (HttpWebResponse)request.GetResponse();


                Stream receiveStream = response.GetResponseStream();
                // The reply is decoded as Big5 text rather than with the encoding the server
                // declares.
                TextReader readStream = new StreamReader(receiveStream, Encoding.GetEncoding("Big5"));

                returnstr = readStream.ReadToEnd();

                readStream.Close();
                response.Close();
                // When this check fails, the method returns false but leaves Error unchanged.
                res = CheckCGIResultIsOK(returnstr);
            }
            catch (Exception ex)
            {
                Error = ex;

                res = false;
            }
            return res;
        }

        /// <summary>
        /// The reply is split on "\n" and compared exactly. "0\nOK\nx=1" passes. "1\nError" fails.
        /// An empty reply becomes [""] and fails. With "\r\n" line endings the first line is "0\r",
        /// so the reply fails.
        /// </summary>
        private bool CheckCGIResultIsOK(string src)
        {
            bool res = false;
            string[] t = src.Split(new string[] { "\n" }, StringSplitOptions.None);
            if ((t.Length >= 2) && (t[0] == "0") && (t[1] == "OK"))
            {
                res = true;
            }
            return res;
        }


        /// <summary>
        /// Takes the text after the first occurrence of item plus one separator character, cuts it
        /// at the next newline, and tests it for value. For src "a=1\nb=2\n", item "b" and value
        /// "2", the remainder is "2\n", which is cut to "2", so the result is true.
        /// </summary>
        protected bool ItemHasValue(string src, string item, string value)
        {
            bool res = false;
            if (src.Contains(item) == true)
            {
                // item is matched as a plain substring, so "b" also matches inside "ab=". If item
                // sits at the very end of src, the removal count exceeds the length and Remove
                // throws.
                string str = src.Remove(0, src.IndexOf(item) + item.Length + 1);
                int NewlineSymbolPos = str.IndexOf("\n");
                // A line is matched only when a newline follows the value. A last line with no
                // trailing newline returns false, and so does an empty value, where the newline is
                // at position 0.
                if (NewlineSymbolPos > 0)
                {
                    str = str.Remove(NewlineSymbolPos, str.Length - NewlineSymbolPos);
                    res = str.Contains(value);
                }
            }
            return res;
        }

        /// <summary>
        /// Succeeds only when the item has exactly one comma-separated field that parses as an int.
        /// With "1,2" the result is false and dst is unchanged. With "x" TryParse fails and sets
        /// dst to 0.
        /// </summary>
        protected bool GetItemValue(string src, string item, ref int dst)
        {
            bool res = false;

            string[] strresult = GetItemValue(src, item);
            if (strresult.Count() == 1)
            {
                res = true;
                res = int.TryParse(strresult[0], out dst);
            }

            return res;
        }

        protected bool GetItemValue(string src, string item, ref string dst)
        {
            bool res = false;

            string[] strresult = GetItemValue(src, item);
            if (strresult.Count() == 1)
            {
                res = true;
                dst = strresult[0];
            }

            return res;
        }

        /// <summary>
        /// Returns the fields after "item" plus one separator, up to the newline, split on commas.
        /// For "res=1,2,3\n" the result is ["1","2","3"]. A missing item gives an empty array, and
        /// "res=\n" gives [""].
        /// </summary>
        protected string[] GetItemValue(string src, string item)
        {
            if (src.Contains(item) == true)
            {
                string str = src.Remove(0, src.IndexOf(item) + item.Length + 1);
                int NewlineSymbolPos = str.IndexOf("\n");
                // Unlike ItemHasValue, a value on the last line with no newline is still returned
                // whole.
                if (NewlineSymbolPos >= 0)
                {
                    str = str.Remove(NewlineSymbolPos);
                }
                return str.Split(new string[] { "," }, StringSplitOptions.None);
            }
            return new string[] { };
        }

    }
}
