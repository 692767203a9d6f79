/*
 * Drives a networked pan-tilt-zoom unit over HTTP POST, using the IP, Port, HTTP_Post and Error
 * members inherited from the base CGI class. Discrete moves, zoom, focus and numbered preset jumps
 * are looked up in a string table built by the constructor and written through Serial.cgi.
 * Absolute slider positions and the limit and position queries go to PTZ.cgi, and named presets
 * are listed, added and removed through Preset.cgi. InitPTZLocationControl is the only step that
 * fills the limit properties, which stay 0 until it runs. The control methods catch exceptions
 * into Error and return false, while the query and preset methods let exceptions from HTTP_Post
 * reach the caller.
 */
using System;
using System.Collections.Generic;

namespace EventMonitorCommon.CGI
{
    public class PTZControl : PlayBack.CGI.CGI
    {
        #region Common CGIs   
        
        /// <summary>
        /// Every member except the three Slider values has a fixed serial string in m_PTZTable; the
        /// Slider values are handled only by PTZ_Slider.
        /// </summary>
        public enum PTZControls
        {
            Up, Up_Turbo, Up_Continuous,
            Down, Down_Turbo, Down_Continuous,
            Right, Right_Turbo, Right_Continuous,
            Left, Left_Turbo, Left_Continuous,
            LeftUp, RightUp, LeftDown, RightDown,
            ZoomIn, ZoomOut,ZoomInMax,ZoomOutMax,
            AutoTracking, AutoPan,
            FocusNear, FocusFar,
            Slider_Pan, Slider_Zoom, Slider_Tilt,
            Stop,
            GotoPreset1,
            GotoPreset2,GotoPreset3,GotoPreset4,GotoPreset5,GotoPreset6,GotoPreset7,GotoPreset8,
            GotoPreset9,GotoPreset10,GotoPreset11,GotoPreset12,GotoPreset13,GotoPreset14,GotoPreset15,GotoPreset16
        };
        /// <summary>
        /// Filled once in the constructor and only read afterwards; Control(PTZControls) sends the
        /// string for a key verbatim as the data field and skips keys that are missing, which are
        /// exactly the Slider members.
        /// </summary>
        private Dictionary<PTZControls, string> m_PTZTable;
        #endregion

        #region Properties
        /// <summary>
        /// These six ranges default to 0 and are set only by InitPTZLocationControl from the
        /// device's ptz_limit reply; nothing in this class checks slider positions against them.
        /// </summary>
        public int LimitPanLeft { get; set; }
        public int LimitPanRight { get; set; }
        public int LimitTiltUp { get; set; }
        public int LimitTiltDown { get; set; }
        public int ZoomMin { get; set; }
        public int ZoomMax { get; set; }
        #endregion
        #region Constructor
        public PTZControl()
        {
            m_PTZTable = new Dictionary<PTZControls, string>();
            m_PTZTable.Add(PTZControls.Up, "07 D0 01 55 4B EF FF 5F 00 23");
            m_PTZTable.Add(PTZControls.Up_Turbo, "07 D0 01 55 4B EF FF 5F 01 23");
            // The Continuous entries reuse the Turbo string; Control tells them apart only by
            // adding instruct=move& to the request.
            m_PTZTable.Add(PTZControls.Up_Continuous, "07 D0 01 55 4B EF FF 5F 01 23");

            m_PTZTable.Add(PTZControls.Left, "07 D0 01 55 4B BF FF 2F 00 23");
            m_PTZTable.Add(PTZControls.Left_Turbo, "07 D0 01 55 4B BF FF 2F 01 23");
            m_PTZTable.Add(PTZControls.Left_Continuous, "07 D0 01 55 4B BF FF 2F 01 23");

            
            m_PTZTable.Add(PTZControls.Right, "07 D0 01 55 4B 7F FF EF 00 23");
            m_PTZTable.Add(PTZControls.Right_Turbo, "07 D0 01 55 4B 7F FF EF 01 23");
            m_PTZTable.Add(PTZControls.Right_Continuous, "07 D0 01 55 4B 7F FF EF 01 23");



            m_PTZTable.Add(PTZControls.Down, "07 D0 01 55 4B DF FF 4F 00 23");
            m_PTZTable.Add(PTZControls.Down_Turbo, "07 D0 01 55 4B DF FF 4F 01 23");
            m_PTZTable.Add(PTZControls.Down_Continuous, "07 D0 01 55 4B DF FF 4F 01 23");

            m_PTZTable.Add(PTZControls.LeftUp, "07 D0 01 55 4B AF FF 1F 00 23");
            m_PTZTable.Add(PTZControls.RightUp, "07 D0 01 55 4B 6F FF DF 00 23");

            m_PTZTable.Add(PTZControls.LeftDown, "07 D0 01 55 4B 9F FF 0F 00 23");
            m_PTZTable.Add(PTZControls.RightDown, "07 D0 01 55 4B 5F FF CF 00 23");

            m_PTZTable.Add(PTZControls.ZoomIn, "07 D0 01 55 4B FE FF 6E 00 23");
            m_PTZTable.Add(PTZControls.ZoomOut, "07 D0 01 55 4B FD FF 6D 00 23");
            // The Max zoom entries repeat the plain zoom strings; Control adds instruct=limit& for
            // them.
            m_PTZTable.Add(PTZControls.ZoomInMax, "07 D0 01 55 4B FE FF 6E 00 23");
            m_PTZTable.Add(PTZControls.ZoomOutMax, "07 D0 01 55 4B FD FF 6D 00 23");

            m_PTZTable.Add(PTZControls.AutoTracking, "07 D0 01 55 4B FF FD 6D 00 23");
            m_PTZTable.Add(PTZControls.AutoPan, "07 D0 01 55 4B FF EF 5F 00 23");

            m_PTZTable.Add(PTZControls.FocusNear, "07 D0 01 55 4B F7 FF 67 00 23");
            m_PTZTable.Add(PTZControls.FocusFar, "07 D0 01 55 4B FB FF 6B 00 23");

            m_PTZTable.Add(PTZControls.Stop, "07 D0 00 00 4B FF FF 00");

            m_PTZTable.Add(PTZControls.GotoPreset1, "07 D0 01 55 50 00 00 76 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset2, "07 D0 01 55 50 01 00 77 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset3, "07 D0 01 55 50 02 00 78 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset4, "07 D0 01 55 50 03 00 79 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset5, "07 D0 01 55 50 04 00 7A 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset6, "07 D0 01 55 50 05 00 7B 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset7, "07 D0 01 55 50 06 00 7C 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset8, "07 D0 01 55 50 07 00 7D 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset9, "07 D0 01 55 50 08 00 7E 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset10, "07 D0 01 55 50 09 00 7F 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset11, "07 D0 01 55 50 0A 00 80 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset12, "07 D0 01 55 50 0B 00 81 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset13, "07 D0 01 55 50 0C 00 82 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset14, "07 D0 01 55 50 0D 00 83 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset15, "07 D0 01 55 50 0E 00 84 00 23");
            m_PTZTable.Add(PTZControls.GotoPreset16, "07 D0 01 55 50 0F 00 85 00 23");
        }
        #endregion
        #region PTZControl
        /// <summary>
        /// Posts an absolute position to PTZ.cgi, choosing Mode 4 with LocationP for pan, Mode 6
        /// with LocationZ for zoom and Mode 5 with LocationT for tilt. For example, Slider_Zoom
        /// with pos 120 posts action=set&amp;Mode=6&amp;info=location&amp;LocationZ=120. Any other
        /// control matches no branch, so nothing is sent and the result is true. A failed post or a
        /// thrown exception gives false, and the exception is stored in Error.
        /// </summary>
        public bool PTZ_Slider(PTZControls control, int pos)
        {
            bool ret = true;
            try
            {
                if (control == PTZControls.Slider_Pan)
                {
                    string url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/PTZ.cgi";
                    // pos is sent as a plain decimal number with no range check.
                    string content = "action=set&Mode=4&info=location&LocationP=" + pos.ToString();
                    string ret_string = "";
                    if (!HTTP_Post(url, content, ref ret_string))
                    {
                        ret = false;
                    }
                }
                else if(control == PTZControls.Slider_Zoom)
                {
                    string url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/PTZ.cgi";
                    string content = "action=set&Mode=6&info=location&LocationZ=" + pos.ToString();
                    string ret_string = "";
                    if (!HTTP_Post(url, content, ref ret_string))
                    {
                        ret = false;
                    }
                }
                else if(control == PTZControls.Slider_Tilt)
                {
                    string url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/PTZ.cgi";
                    string content = "action=set&Mode=5&info=location&LocationT=" + pos.ToString();
                    string ret_string = "";
                    if (!HTTP_Post(url, content, ref ret_string))
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                Error = ex;
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Posts cmd as the whole request body to Serial.cgi, so the caller must supply every form
        /// field itself; an exception is traced, stored in Error and reported as false.
        /// </summary>
        public bool Control(string cmd)
        {
            bool ret = true;
            try
            {
                string url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/Serial.cgi";
                string ret_string = "";
                if (!HTTP_Post(url, cmd,ref ret_string))
                {
                    ret = false; ;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                Error = ex;
                ret =  false;
            }
            return ret;
        }
        /// <summary>
        /// Looks the control up in m_PTZTable and writes its string to channel 1 of the MASTER
        /// device through Serial.cgi. The instruct prefix is instruct=limit&amp; for the Max zoom
        /// values, instruct=move&amp; for the Continuous directions and empty otherwise. So
        /// Up_Continuous posts
        /// action=write&amp;device=MASTER&amp;channel=1&amp;instruct=move&amp;data= followed by its
        /// table string. A control without an entry sends nothing and still returns true.
        /// </summary>
        public bool Control(PTZControls control)
        {
            bool ret = true;
            try
            {
                if (m_PTZTable.ContainsKey(control))
                {
                    string instruct = "";
                    if (control == PTZControls.ZoomOutMax || control == PTZControls.ZoomInMax)
                    {
                        instruct = "instruct=limit&";
                    }
                    else if (control == PTZControls.Up_Continuous ||
                        control == PTZControls.Down_Continuous ||
                        control == PTZControls.Right_Continuous ||
                        control == PTZControls.Left_Continuous)
                    {
                        instruct = "instruct=move&";
                    }

                    switch (control)
                    {
                        case PTZControls.ZoomInMax:
                        case PTZControls.ZoomOutMax:
                            instruct = "instruct=limit&";
                            break;
                        case PTZControls.Up_Continuous:
                        case PTZControls.Down_Continuous:
                        case PTZControls.Right_Continuous:
                        case PTZControls.Left_Continuous:
                            instruct = "instruct=move&";
                            break;
                        case PTZControls.GotoPreset1:
                            instruct = "";
                            break;
                    }
                    string url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/Serial.cgi";
                    // instruct is either empty or carries its own trailing '&', so the data field
                    // always follows straight after it.
                    string content = "action=write&device=MASTER&channel=1&" + instruct + "data=" + m_PTZTable[control];
                    string ret_string = "";
                    if (!HTTP_Post(url, content, ref ret_string))
                    {
                        ret = false;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                Error = ex;
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Reads the ptz_limit reply once and parses each limit into its property; the boolean from
        /// GetPTZLimit is not checked, so parsing runs on whatever src holds after a failed query.
        /// </summary>
        public void InitPTZLocationControl()
        {
            //get ptz limit
            string src = "";
            GetPTZLimit(ref src);            
            int value = 0;
            GetItemValue(src, "PanLLimit", ref value);LimitPanLeft = value;
            GetItemValue(src, "PanRLimit", ref value);LimitPanRight = value;
            GetItemValue(src, "TiltULimit", ref value);LimitTiltUp = value;
            GetItemValue(src, "TiltDLimit", ref value);LimitTiltDown = value;
            GetItemValue(src, "ZoomWLimit", ref value);ZoomMin = value;
            // Only the ZoomTLimit read is guarded. If it throws, ZoomMax takes whatever value
            // holds at that point, which is the ZoomWLimit result unless the call assigned value
            // before failing. Exceptions from the earlier reads reach the caller and leave the
            // later properties unchanged.
            try
            {
                GetItemValue(src, "ZoomTLimit", ref value);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            ZoomMax = value;

        }
        /// <summary>
        /// Queries ptz_limit on PTZ.cgi and returns the raw reply through src for
        /// InitPTZLocationControl to parse; false reports only a failed post, and exceptions are
        /// not caught here.
        /// </summary>
        public bool GetPTZLimit(ref string src)
        {
            bool ret = true;
            string Url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/PTZ.cgi";
            string Content = "action=query&info=ptz_limit";
            if (!HTTP_Post(Url, Content, ref src))
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Follows the same pattern as GetPTZLimit but queries the current location, leaving the
        /// raw reply for the caller to parse.
        /// </summary>
        public bool GetPTZPos(ref string src)
        {
            bool ret = true;
            //get pos
            string Url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/PTZ.cgi";
            string Content = "action=query&info=location";
            if (!HTTP_Post(Url, Content, ref src))
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Lists stored presets through the supervisor Preset.cgi and hands back the raw reply in
        /// src.
        /// </summary>
        public bool GetPreset(ref string src)
        {
            bool ret = true;
            string Url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/supervisor/Preset.cgi";
            string Content = "action=list";
            if (!HTTP_Post(Url, Content, ref src))
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// name is appended to the body without encoding, so it must not contain characters such as
        /// &amp; or = that would turn into further form fields.
        /// </summary>
        public bool AddPreset(string name)
        {
            bool ret = true;
            string Url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/supervisor/Preset.cgi";
            string Content = "action=join&name=" + name;
            string ret_string="";
            if (!HTTP_Post(Url, Content, ref ret_string))
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// index is sent as the no field of a del action; whether it matches a stored preset is
        /// left to the device.
        /// </summary>
        public bool RemovePreset(int index)
        {
            bool ret = true;
            string Url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/supervisor/Preset.cgi";
            string Content = "action=del&no=" + index.ToString();            
            string ret_string = "";
            if (!HTTP_Post(Url, Content, ref ret_string))
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Moves to a preset by name through PTZ.cgi, unlike the numbered GotoPreset table entries
        /// that go through Serial.cgi; posname is appended without encoding.
        /// </summary>
        public bool GotoPreset(string posname)
        {
            bool ret = true;
            string Url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin//user/PTZ.cgi";
            string Content = "action=goto&preset_name=" + posname;
            string ret_string = "";
            if (!HTTP_Post(Url, Content, ref ret_string))
            {
                ret = false;
            }
            return ret;

        }
        #endregion
   }
}
