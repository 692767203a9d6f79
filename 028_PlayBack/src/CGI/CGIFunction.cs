/*
 * Fetches recording-availability text and paged event lists from a recorder's CGI endpoints over
 * HTTP. Every request uses the IP, Username and Password properties, and every response body is
 * decoded as Big5 text. The IsDataFor methods return the raw body for a year, a month, an hour or
 * a minute. GetEventDataOneDay calls QueryList_First once, then calls QueryList_Backward until it
 * gets a result other than OK, collecting the day's events 20 entries per page. These paging calls
 * share m_LastResult, and each page goes either to OnRefreshNewEvent handlers or into the caller's
 * list. Request and parse failures are caught, printed, kept in CGIError and returned as
 * Enum_QueryResult.Error.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Globalization;


namespace PlayBack.CGI
{
    /// <summary>
    /// Each instance keeps connection settings and mutable paging state in m_LastResult, so the
    /// results of its event queries depend on the order in which its methods are called.
    /// </summary>
    class CGIFunction
    {
        /// <summary>
        /// Receives the exceptions caught in every method except IsDataForMin, which writes to
        /// Trace instead.
        /// </summary>
        Define.QPrintException m_PrintException;
        /// <summary>
        /// 20000 ms is 20 seconds; every request applies it to both Timeout and ReadWriteTimeout,
        /// except GetModel, which sets only Timeout.
        /// </summary>
        int m_TimeOut = 20000;//抓資料的 Timeout，單位是 ms

        /// <summary>
        /// When at least one handler is attached, QueryList_First and QueryList_Backward pass each
        /// page to it as a copy instead of appending to the caller's list, so GetEventDataOneDay
        /// then returns an empty list.
        /// </summary>
        public event RefreshNewEventDelegate OnRefreshNewEvent;

        public CGIFunction()
        {
            m_PrintException = new Define.QPrintException("QQ-PlayBack", "CGI");
            Username = "";
            Password = "";
            IP = "";
            // Comma-separated event types sent as list_type by the NVR form of the list queries;
            // the non-NVR first query always sends PIR instead.
            EventType = "Motion,Alarm,Manual,PIR";
            Channel = "1";
            m_LastResult = "";
            // DefaultWebProxy is a static setting, so clearing it here turns off proxy use for
            // every later WebRequest in the process, not only for this instance.
            WebRequest.DefaultWebProxy = null;
        }

        /// <summary>
        /// OK means the request succeeded and, for paging calls, that a full page arrived; NOdata
        /// means a short or repeated page; NOeventid means the third response line lacked EVENT_ID;
        /// Error covers caught exceptions and an odd NVR backup entry count.
        /// </summary>
        public enum Enum_QueryResult
        {
            OK,
            Error,
            NOdata,
            NOeventid,
        }

        /// <summary>
        /// Raw text of the latest event-list page: QueryList_First sets it, QueryList_Backward and
        /// QueryList_Forward compare against it to spot a repeated page, and GetEventDataOneDay
        /// takes the next id from its last line.
        /// </summary>
        string m_LastResult=""; 

        public string EventID { get; set; }
        public string EventType { get; set; }
        public string IP { get; set; }
        public int Num {get;set;}
        public DateTime StartTime {get;set;}
        public string CommandType { get; set; }

        public string Password { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Read by IsDataForMin, IsDataForSec and the NVR form of the list queries; IsDataForMonth
        /// and IsDataForDay take their channel as a parameter instead.
        /// </summary>
        public string Channel { get; set; }

        /// <summary>
        /// Set on every caught failure and never cleared, so after a later successful call it can
        /// still hold an earlier error.
        /// </summary>
        public Exception CGIError { get; set; }

        /// <summary>
        /// 詢問是否有錄影檔的狀況
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public Enum_QueryResult IsDataForMonth(DateTime date,string channel , out string data)
        {
            data = "";
            Enum_QueryResult result = Enum_QueryResult.OK;

            // Only the year is formatted; the other five fields are literal zeros, so every date
            // within one year produces the same query.
            string url = "http://" + IP + "/cgi-bin/supervisor/NetworkBk.cgi?action=query&type=record_month&hdd_num=255&channel="+ channel +"&start_time=" + date.ToString("yyyy 00 00 00 00 00", DateTimeFormatInfo.InvariantInfo);

            HttpWebRequest httpWebRequest;
            HttpWebResponse httpResponse = null;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                // Timeout bounds the wait for GetResponse, and ReadWriteTimeout bounds the reads
                // made by ReadToEnd.
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                
                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                // The body is returned unparsed; the caller interprets it.
                data = respReader.ReadToEnd();
                respReader.Close();
                httpResponse.Close();
            }
            catch (Exception ex)
            {

                // On failure data stays as the empty string set at entry.
                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }

            return result;
        }

        /// <summary>
        /// 詢問是否有錄影檔的狀況
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public Enum_QueryResult IsDataForDay(DateTime date,string channel, out string data)
        {
            data = "";
            Enum_QueryResult result = Enum_QueryResult.OK;

            // Year and month come from date; the day, hour, minute and second fields are always
            // zero.
            string url = "http://" + IP + "/cgi-bin/supervisor/NetworkBk.cgi?action=query&type=record_day&hdd_num=255&channel="+ channel +"&start_time=" + date.ToString("yyyy MM 00 00 00 00", DateTimeFormatInfo.InvariantInfo);

            HttpWebRequest httpWebRequest;
            HttpWebResponse httpResponse = null;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                data = respReader.ReadToEnd();
                respReader.Close();
                httpResponse.Close();
            }
            catch (Exception ex)
            {

                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }

            return result;
        }

        /// <summary>
        /// 詢問是否有錄影檔的狀況
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public Enum_QueryResult IsDataForMin(DateTime date, out string data)
        {
            data = "";
            Enum_QueryResult result = Enum_QueryResult.OK;

            // Year, month, day and hour come from date, and the channel comes from the Channel
            // property rather than from a parameter.
            string url = "http://" + IP + "/cgi-bin/supervisor/NetworkBk.cgi?action=query&type=record_min&hdd_num=255&channel=" + this.Channel + "&start_time=" + date.ToString("yyyy MM dd HH 00 00", DateTimeFormatInfo.InvariantInfo);

            HttpWebRequest httpWebRequest;
            HttpWebResponse httpResponse = null;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                data = respReader.ReadToEnd();
                respReader.Close();
                httpResponse.Close();
            }
            catch (Exception ex)
            {
                // These Trace calls are compiled in because TRACE is defined at the top of the
                // file.
                Trace.WriteLine(ex.Message);
                result = Enum_QueryResult.Error;
                CGIError = ex; 
            }

            return result;
        }

        /// <summary>
        /// Asks the failover log for up to 5 entries from midnight of start. When the response has
        /// three lines or fewer, the method still returns OK, and data holds those raw lines with
        /// eventid empty.
        /// </summary>
        public Enum_QueryResult GetNVRBackup_First(DateTime start ,out List<string> data ,out string eventid)
        {
            eventid = "";
            data = new List<string>();
            Enum_QueryResult result = Enum_QueryResult.OK;

            HttpWebRequest httpWebRequest;
            HttpWebResponse httpResponse = null;

            try
            {
                // Only the date part of start is used; the hour, minute and second are sent as
                // zeros.
                string url = "http://" + IP + "/cgi-bin/supervisor/Log.cgi?action=query&type=failover_log&log_num=5&command=forward&start_time=" + start.ToString("yyyy MM dd 00 00 00", DateTimeFormatInfo.InvariantInfo);

                 httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                string str = respReader.ReadToEnd();
                respReader.Close();
                httpResponse.Close();

                // Example: three header lines, four entry lines and a final newline split into 8
                // elements; after the header and last element are removed, 4 remain, an even
                // count, so the result is OK.
                data =  str.Split('\n').ToList<string>();

                if (data.Count > 3)
                {
                    if (data[2].IndexOf("EVENT_ID") != -1)//代表有資料
                    {
                        // The id is the third line with its first 9 characters removed.
                        eventid = data[2].Remove(0, 9);
                        data.RemoveRange(0, 3);
                        data.RemoveAt(data.Count - 1);

                        // Entries must come in pairs. An odd count returns Error at once without
                        // setting CGIError, and data keeps the trimmed lines.
                        if (data.Count % 2 == 0)
                        {

                        }
                        else
                        {
                            return Enum_QueryResult.Error;
                        }
                    }
                    else
                    {
                        result = Enum_QueryResult.NOeventid;
                    }
                }

            }
            catch (Exception ex)
            {
                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }

            return result;
        }

        /// <summary>
        /// Requests failover log entries starting from eventid. Unlike GetNVRBackup_First, it
        /// removes two header lines instead of three and does no EVENT_ID or pair check.
        /// </summary>
        public Enum_QueryResult GetNVRBackup_Backward(out List<string> data, string eventid)
        {
            Enum_QueryResult result = Enum_QueryResult.OK;
            HttpWebRequest httpWebRequest;
            HttpWebResponse httpResponse = null;
            data = new List<string>();

            try
            {
                string url = "http://" + IP + "/cgi-bin/supervisor/Log.cgi?action=query&type=failover_log&log_num=5&command=forward&id=" + eventid;

                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                string str = respReader.ReadToEnd();
                respReader.Close();
                httpResponse.Close();

                data = str.Split('\n').ToList<string>();

                // With three lines or fewer, data keeps the raw split lines and the result is
                // NOdata.
                if (data.Count > 3)
                {
                    data.RemoveRange(0, 2);
                    data.RemoveAt(data.Count - 1);
                }
                else
                {
                    result = Enum_QueryResult.NOdata;
                }
            }
            catch(Exception ex)
            {
                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }
              

             return result;
        }

            /// <summary>
        /// 詢問是否有錄影檔的狀況
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public Enum_QueryResult IsDataForSec(DateTime date, out string data)
        {
            data = "";
            Enum_QueryResult result = Enum_QueryResult.OK;

            // Year, month, day, hour and minute come from date; the seconds field is always zero.
            string url = "http://" + IP + "/cgi-bin/supervisor/NetworkBk.cgi?action=query&type=record_sec&hdd_num=255&channel=" + this.Channel + "&start_time=" + date.ToString("yyyy MM dd HH mm 00", DateTimeFormatInfo.InvariantInfo);

            HttpWebRequest httpWebRequest;
            HttpWebResponse httpResponse = null;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                data = respReader.ReadToEnd();
                respReader.Close();
                httpResponse.Close();
            }
            catch (Exception ex)
            {

                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }

            return result;
        }


        /// <summary>
        /// 取得指定日期的事件列表
        /// </summary>
        /// <param name="date"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public Enum_QueryResult GetEventDataOneDay(DateTime date, out List<string> list , bool isnvr = true)
        {
            // isnvr changes only the first request; backward pages always use the channel and
            // EventType form. A NOdata result is the normal end of the list, not a failure.
            // Example: a first page that keeps 12 entries returns NOdata at once, and no backward
            // request is made.
            list = new List<string>();
            string eventid = "";
            Enum_QueryResult result = Enum_QueryResult.OK;


            try//先試看看能不能連到網路
            {
                // Besides returning a status, QueryList_First fills eventid from the EVENT_ID
                // header and stores the raw page in m_LastResult, which the loop below depends on.
                result = QueryList_First(ref list, ref eventid, date , isnvr);                
            }
            catch (Exception ex)
            {
                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }


            if (result != Enum_QueryResult.OK)//當出現錯誤或沒資料時 , 中斷 QUERY 資料的過程 。 app 依目前的設計應該會再度發出 QUERY 的命令 。
            {
                return result;
            }

            try//開始跑 while 向前查詢
            {
                // Each pass goes back from the id of the previous page's last (oldest) entry, the
                // first field of its line. The loop ends only when QueryList_Backward returns
                // something other than OK: an error, a page shorter than 20 entries, or a response
                // identical to the previous one.
                while (true)
                {
                    // On the first pass eventid comes from QueryList_First; on later passes it
                    // comes from the page stored in m_LastResult.
                    result = QueryList_Backward(ref list, eventid, date , isnvr);

                    if (result != Enum_QueryResult.OK)//Query 出現問題就跳離查詢的 While , 結束這次的 QUEY 動作
                    {
                        break;
                    }
                    // TrimEnd is needed because the body ends with a newline; without it the last
                    // split element would be empty and so would the id.
                    eventid = m_LastResult.TrimEnd('\n').Split('\n').Last().Split(' ')[0];

                    if (list.Count <= 0)
                    {
                        continue;
                    }

                }

            }
            catch (Exception ex)
            {
                // Catches failures while taking the id, such as a page with no usable last line;
                // the events delivered before this point stay delivered.
                result = Enum_QueryResult.Error;
                CGIError = ex;
                m_PrintException.Print(ex, "");
            }

            return result;
        }

        /// <summary>
        /// 第一次 query 時呼叫的函數
        /// </summary>
        /// <param name="list">錄影事件列表</param>
        /// <param name="eventid">飲影事件的ID</param>
        /// <param name="start">起始日期</param>
        /// <param name="isnvr">是否為NVR的查詢</param>
        /// <returns></returns>
        public Enum_QueryResult QueryList_First(ref List<string> list, ref string eventid, DateTime start , bool isnvr)
        {
            // Requests the 20 newest entries at or before the full start timestamp. The NVR form
            // sends the channel, calendar mode and EventType, while the other form sends only PIR.
            // The raw body becomes the baseline in m_LastResult.
            Enum_QueryResult result = Enum_QueryResult.OK;

            try
            {
                HttpWebRequest httpWebRequest;
                HttpWebResponse httpResponse = null;
                string url;

                if (isnvr)
                {
                    url = "http://" + IP + "/cgi-bin/power/NetworkBk.cgi?action=query&type=search_list&list_mode=calendar&command=latest&hdd_num=255&channel=" + this.Channel + "&list_num=20&list_type=" + this.EventType + "&start_time=" + start.ToString("yyyy MM dd HH mm ss", DateTimeFormatInfo.InvariantInfo);
                }
                else
                {
                    url = "http://" + IP + "/cgi-bin/power/NetworkBk.cgi?action=query&type=search_list&command=latest&hdd_num=255&list_num=20&list_type=PIR&start_time=" + start.ToString("yyyy MM dd HH mm ss", DateTimeFormatInfo.InvariantInfo);
                }

                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                // m_LastResult is set before any parsing, so even a NOeventid page or a page that
                // later fails to parse becomes the baseline for the next backward comparison.
                string str = m_LastResult = respReader.ReadToEnd();


                respReader.Close();
                httpResponse.Close();

                List<string> strlist = str.Split('\n').ToList<string>();

                // With three lines or fewer, the result stays OK, nothing is added, and eventid is
                // left as the caller passed it.
                if (strlist.Count > 3)
                {
                    if (strlist[2].IndexOf("EVENT_ID") != -1)//代表有資料
                    {

                        // The id is the third line with its first 9 characters removed, the same
                        // rule as in GetNVRBackup_First.
                        eventid = strlist[2].Remove(0, 9);
                        strlist.RemoveRange(0, 3);
                        // Removes the three header lines and the final split element.
                        strlist.RemoveAt(strlist.Count - 1);

                        //驗證日期 , 把沒有的日期砍掉 , 放到另一次搜尋
                        for (int i = 0; i < strlist.Count; i++)
                        {
                            string[] str_array = strlist[i].Split(' ');
                            // Field 2 of each space-separated entry is parsed with the invariant
                            // culture; an entry with fewer than three fields, or with a field that
                            // does not parse, throws and the method returns Error.
                            DateTime dttmp = DateTime.Parse(str_array[2], DateTimeFormatInfo.InvariantInfo);

                            // Only the day of the month is compared. The first entry whose day
                            // differs cuts off that entry and every entry after it.
                            if (dttmp.Day != start.Day)
                            {
                                strlist.RemoveRange(i, strlist.Count - i);
                                break;
                            }
                        }

                        if (OnRefreshNewEvent != null)
                        {
                            List<string> temp = new List<string>();
                            // Handlers receive their own copy of the trimmed page.
                            temp.AddRange(strlist);
                            OnRefreshNewEvent(temp, start);
                        }
                        else
                        {
                            list.AddRange(strlist);
                        }

                        // Example: if entry 15 of 20 falls on another day, 15 entries are kept,
                        // and the result NOdata stops GetEventDataOneDay before it pages back.
                        if (strlist.Count < 20)
                        {
                            result = Enum_QueryResult.NOdata;
                        }
                    }
                    else
                    {
                        result = Enum_QueryResult.NOeventid;
                    }

                }

                str = "";

            }
            catch (Exception ex)
            {
                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }

            return result;
        }

        /// <summary>
        /// query 向後檢查資料庫
        /// </summary>
        /// <param name="list"></param>
        /// <param name="eventid"></param>
        /// <param name="date"></param>
        /// <param name="isnvr"></param>
        /// <returns></returns>
        public Enum_QueryResult QueryList_Backward(ref List<string> list, string eventid, DateTime date , bool isnvr)
        {
            // Requests 20 entries going back from eventid, always in the NVR form. The isnvr
            // parameter is not read here.
            Enum_QueryResult result = Enum_QueryResult.OK;

            try
            {
                HttpWebRequest httpWebRequest;
                HttpWebResponse httpResponse = null;

                string url;

                url = "http://" + IP + "/cgi-bin/power/NetworkBk.cgi?action=query&type=search_list&list_mode=calendar&command=backward&hdd_num=255&channel=" + this.Channel + "&list_num=20&list_type=" + this.EventType + "&id=" + eventid;


                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                string str = respReader.ReadToEnd();
                respReader.Close();
                httpResponse.Close();


                // A body identical to the previous page returns NOdata without parsing and ends
                // GetEventDataOneDay's loop; any other body becomes the new baseline.
                if (m_LastResult == str)
                {
                    return Enum_QueryResult.NOdata;
                }
                else
                {
                    m_LastResult = str;
                }


              

                List<string> strlist = str.Split('\n').ToList<string>();


                strlist.RemoveAt(0);
                strlist.RemoveAt(0);
                // Removes two header lines and the final element; a body that splits into fewer
                // than three elements throws here and returns Error.
                strlist.RemoveAt(strlist.Count - 1);

                //驗證日期 , 把沒有的日期砍掉 , 放到另一次搜尋
                for (int i = 1; i < strlist.Count; i++)
                {
                    // The loop starts at index 1, so element 0 is never date-checked or cut off.
                    string[] str_array = strlist[i].Split(' ');
                    DateTime dttmp = DateTime.Parse(str_array[2], DateTimeFormatInfo.InvariantInfo);

                    if (dttmp.Day != date.Day)
                    {
                        strlist.RemoveRange(i, strlist.Count - i);
                        break;
                    }
                }

                // Only one or two surviving elements count as no data, and they are not delivered.
                if (strlist.Count > 2)
                {
                    if (OnRefreshNewEvent != null)
                    {
                        List<string> temp = new List<string>();
                        temp.AddRange(strlist);
                        OnRefreshNewEvent(temp, date);
                    }
                    else
                    {
                        list.AddRange(strlist);
                    }
                    
                    // Example: 20 surviving elements give OK and another backward pass; 12 are
                    // delivered and give NOdata.
                    if (strlist.Count < 20)
                    {
                        result = Enum_QueryResult.NOdata;
                    }
                }
                else
                {
                    result = Enum_QueryResult.NOdata;
                }

                str = "";

            }
            catch (Exception ex)
            {
                result = Enum_QueryResult.Error;
                CGIError = ex;  
                m_PrintException.Print(ex, "");
            }


            return result;
        }


        /// <summary>
        /// query 向前檢查資料庫
        /// </summary>
        /// <param name="list"></param>
        /// <param name="eventid"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        public Enum_QueryResult QueryList_Forward(ref List<string> list, string eventid, DateTime date)
        {

            // Works like QueryList_Backward but pages forward. It always appends to list without
            // raising OnRefreshNewEvent, date-checks from index 0, and returns OK whenever more
            // than two entries survive, even when fewer than 20 do.
            Enum_QueryResult result = Enum_QueryResult.OK;

            try
            {
                HttpWebRequest httpWebRequest;
                HttpWebResponse httpResponse = null;

                string url;

                url = "http://" + IP + "/cgi-bin/power/NetworkBk.cgi?action=query&type=search_list&list_mode=calendar&command=forward&hdd_num=255&channel=" + Channel + "&list_num=20&list_type=" + this.EventType + "&id=" + eventid;

                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(Username, Password);
                httpWebRequest.Timeout = httpWebRequest.ReadWriteTimeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                string str = respReader.ReadToEnd();
                respReader.Close();
                httpResponse.Close();

                // This shares m_LastResult with the other list queries, so a forward page equal to
                // the last page fetched by any of them also returns NOdata.
                if (m_LastResult == str)
                {
                    return Enum_QueryResult.NOdata;
                }
                else
                {
                    m_LastResult = str;
                }



                List<string> strlist = str.Split('\n').ToList<string>();

                strlist.RemoveAt(0);
                strlist.RemoveAt(0);
                strlist.RemoveAt(strlist.Count - 1);

                //驗證日期 , 把沒有的日期砍掉 , 放到另一次搜尋
                for (int i = 0; i < strlist.Count; i++)
                {
                    string[] str_array = strlist[i].Split(' ');
                    DateTime dttmp = DateTime.Parse(str_array[2], DateTimeFormatInfo.InvariantInfo);

                    if (dttmp.Day != date.Day)
                    {
                        strlist.RemoveRange(i, strlist.Count - i);
                        break;
                    }
                }

                if (strlist.Count > 2)
                {
                    list.AddRange(strlist);
                }
                else
                {
                    result = Enum_QueryResult.NOdata;
                }

                str = "";
            }
            catch (Exception ex)
            {

                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }

            return result;
        }

        /// <summary>
        /// 取得設備的模式
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public Enum_QueryResult GetModel(string ip ,string port , string username , string password , out int channel)
        {
            // Uses its own ip, port and credential parameters rather than the properties. channel
            // is 6 unless a Video-NbrOfSources line parses, and it stays 6 on failure when no
            // value was parsed before the error.
            channel = 6;
            Enum_QueryResult result = Enum_QueryResult.OK;
            try
            {
                string url = "http://" + ip + ":" + port + "/cgi-bin/guest/Login.cgi";

                HttpWebRequest httpWebRequest;
                HttpWebResponse httpResponse = null;

                httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
                httpWebRequest.Credentials = new NetworkCredential(username, password);
                // Only Timeout is set here; ReadWriteTimeout keeps its library default.
                httpWebRequest.Timeout = m_TimeOut;

                httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                Stream respStream = httpResponse.GetResponseStream();
                TextReader respReader = new StreamReader(respStream, Encoding.GetEncoding("Big5"));

                string[] str = respReader.ReadToEnd().Split('\n');


                foreach(string tmpstr in str)
                {                    
                    // Example: the line Video-NbrOfSources=16 sets channel to 16; if several lines
                    // match, the last one that parses wins.
                    if(tmpstr.Split('=')[0] == "Video-NbrOfSources")
                    {
                        int v;
                        if(Int32.TryParse(tmpstr.Split('=')[1],out v))
                        {
                            channel = v;
                        }
                    }
                }

                respReader.Close();
                httpResponse.Close();
                
            }
            catch(Exception ex)
            {
                m_PrintException.Print(ex, "");
                result = Enum_QueryResult.Error;
                CGIError = ex;
            }

            return result;
        }

        /// <summary>
        /// 更新中的事件
        /// </summary>
        /// <param name="list"></param>
        public delegate void RefreshNewEventDelegate(List<string> list, DateTime date);



        }
}
