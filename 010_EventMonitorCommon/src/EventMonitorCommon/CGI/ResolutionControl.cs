/*
 * Changes a camera's video resolution and frame rate through Config.cgi, with the inherited IP and
 * Port giving the host. Change sends a GET with the setting in the query string, while
 * ChangeProfile posts width, height and frame-rate limit for one numbered media profile. Both
 * return false when the request fails and trace the URL first.
 */
using System.Resources;

namespace EventMonitorCommon.CGI
{
    public class ResolutionControl : PlayBack.CGI.CGI
    {
        #region Constructor
        public ResolutionControl() : base() {  }
        #endregion
        #region Common CGIs 
        public bool Change(string resolution, int framerate)
        {
            System.Diagnostics.Trace.WriteLine("ChangeNonProfile");
            bool ret = true;
            // resolution is inserted verbatim as a segment of the setting key, so it must be a key
            // name the device recognises.
            string url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/" +
            "Config.cgi?action=set&Video.I0.Jpeg." + resolution + ".Framerate="+ framerate.ToString();
            System.Diagnostics.Trace.WriteLine(url);
            string content = "";
            if (!HTTP_Get(url, "", ref content))
            {
                ret = false; ;
            }
            return ret;
        }
        /// <summary>
        /// With the default profile 4, ChangeProfile(1280, 720, 15) posts Width=1280, Height=720
        /// and FrameRateLimit=15 under Media.Profiles.Profile4.VideoEncoderConfiguration in a
        /// single action=set body.
        /// </summary>
        public bool ChangeProfile(int width, int height, int framerate, int profile = 4)
        {
            System.Diagnostics.Trace.WriteLine("ChangeProfile");
            bool ret = true;
            string content = "action=set" +
                "&Media.Profiles.Profile" + profile.ToString() + ".VideoEncoderConfiguration.Resolution.Width=" + width.ToString() +
                "&Media.Profiles.Profile" + profile.ToString() + ".VideoEncoderConfiguration.Resolution.Height=" + height.ToString() +
                "&Media.Profiles.Profile" + profile.ToString() + ".VideoEncoderConfiguration.RateControl.FrameRateLimit=" + framerate.ToString();

            string url = "http://" + IP + ":" + Port.ToString() + "/cgi-bin/user/Config.cgi";
            System.Diagnostics.Trace.WriteLine(url);
            string ret_string = "";
            if (!HTTP_Post(url, content, ref ret_string))
            {
                ret = false; ;
            }
            return ret;
        }
        #endregion
    }
}
