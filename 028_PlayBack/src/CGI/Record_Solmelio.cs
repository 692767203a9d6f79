/*
 * Drives the storage and recording CGIs of one recorder through the inherited CGI request helpers.
 * Each method builds a URL from IP and Port, then calls HTTP_Get, HTTP_Download or its own
 * streaming loop. The streaming loop reports progress to subscribers of OnDownloadProcess. The
 * public methods that call HTTP_Get or HTTP_Download return true whatever the request outcome,
 * which is left only in the inherited Error property. GetReocrdList also parses the recording list
 * from the reply.
 */
using PlayBack.Define;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;


namespace PlayBack.CGI
{
    public class Record_Solmelio : CGI
    {
        /// <summary>
        /// value is the number of bytes written to the file so far, and size is the reply's
        /// Content-Length. The download loop ignores the returned bool.
        /// </summary>
        public delegate bool DownloadProcessDelegate(long value, long size);

        DownloadProcessDelegate DownloadProcess;

        /// <summary>
        /// The custom accessors forward subscriptions to the private delegate field.
        /// DownloadDelegate invokes that field after every chunk it writes.
        /// </summary>
        public event DownloadProcessDelegate OnDownloadProcess
        {
            add
            {
                DownloadProcess += value;
            }
            remove
            {
                DownloadProcess -= value;
            }
        }

        /// <summary>
        /// Each non-empty reply line is split on a double tab, and its first three fields build one
        /// SolmelioRecordData. A line with fewer than three fields throws, and that exception is
        /// traced and ends the parsing. Entries added before that line are kept. If the GET fails
        /// before any text is read, returnstr stays "" and the list is empty.
        /// </summary>
        public bool GetReocrdList(out List<SolmelioRecordData> data)
        {
            bool res = true;
            data = new List<SolmelioRecordData>();
            string cgistring = "http://" + IP + ":" + Port + "/cgi-bin/admin/storagemanagement.cgi?action=list";
            string returnstr = "";

            HTTP_Get(cgistring, "", ref returnstr);

            try
            {
                string[] bookmark = returnstr.Split(new string[] { "\n" }, StringSplitOptions.None);
                foreach (var item in bookmark)
                {
                    if (item != "")
                    {
                        string[] bookmarkitem = item.Split(new string[] { "\t\t" }, StringSplitOptions.None);
                        data.Add(new SolmelioRecordData(bookmarkitem[0], bookmarkitem[1], bookmarkitem[2]));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }


            return res;
        }

        public bool StartRecordAllTime()
        {
            bool res = true;

            // The one query both enables recording schedule R0 and sets it to all seven weekdays,
            // starting 00:00 for 24:00.
            string cgistring = "http://" + IP + ":" + Port + "/cgi-bin/admin/param.cgi?action=update&Recording.R0.Enabled=yes&Recording.R0.Weekdays=1111111&Recording.R0.Starttime=00:00&Recording.R0.Duration=24:00";
            string returnstr = "";

            HTTP_Get(cgistring, "", ref returnstr);

            return res;
        }

        public bool StopRecord()
        {
            bool res = true;

            string cgistring = "http://" + IP + ":" + Port + "/cgi-bin/admin/param.cgi?action=update&Recording.R0.Enabled=no";
            string returnstr = "";

            HTTP_Get(cgistring, "", ref returnstr);

            return res;
        }

        public bool DeleteFile(string filename)
        {
            bool res = true;
            // filename is appended to the query without URL escaping.
            var uri = "http://" + IP + ":" + Port + "/cgi-bin/admin/storagemanagement.cgi?action=remove&filename=" + filename;
            string returnstr = "";

            HTTP_Get(uri, "", ref returnstr);

            return res;
        }

        public bool Format()
        {
            bool res = true;
            var uri = "http://" + IP + ":" + Port + "/cgi-bin/admin/storagemanagement.cgi?action=format";
            string returnstr = "";

            HTTP_Get(uri, "", ref returnstr);

            return res;
        }

        /// <summary>
        /// Streams the file in 8192-byte chunks so progress can be reported, which HTTP_Download
        /// does not allow. Exceptions from the request and file calls are not caught here and reach
        /// the caller.
        /// </summary>
        public bool DownloadDelegate(string filename, string fullname)
        {
            bool res = true;
            var uri = "http://" + IP + ":" + Port + "/cgi-bin/admin/storagemanagement.cgi?action=download&filename=" + filename;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Credentials = new NetworkCredential(Account, Password);

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            // When Content-Length is 0, or -1 because it is unknown, no local file is created and
            // the method still returns true.
            if (response.ContentLength > 0)
            {
                Stream streamout = response.GetResponseStream();
                var buffer = new Byte[8192];
                FileStream stream = new FileStream(fullname, FileMode.Create, FileAccess.Write);
                int c = 0;
                do
                {
                    c = streamout.Read(buffer, 0, buffer.Length);
                    if (c > 0)
                    {
                        stream.Write(buffer, 0, c);
                        if (DownloadProcess != null)
                        {
                            // For a 20000-byte reply whose reads fill the buffer, the callback
                            // receives (8192, 20000), (16384, 20000) and (20000, 20000). Shorter
                            // reads give more calls.
                            DownloadProcess(stream.Length, response.ContentLength);
                        }
                    }
                } while (c > 0);
                stream.Close();
            }

            response.Close();
            return res;
        }

        /// <summary>
        /// Downloads through WebClient with no progress events. A failure is stored in Error, and
        /// the method still returns true.
        /// </summary>
        public bool Download(string filename, string fullname)
        {
            bool res = true;
            var uri = "http://" + IP + ":" + Port + "/cgi-bin/admin/storagemanagement.cgi?action=download&filename=" + filename;
            HTTP_Download(uri, fullname);
            return res;
        }
    }
}
