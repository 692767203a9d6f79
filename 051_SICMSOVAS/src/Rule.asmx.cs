/*
 * Holds one rule as a plain record of public get/set properties, with no constructor or logic, so
 * the class itself validates none of its values.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Data;
using Newtonsoft.Json;


namespace SICMS.OVAS
{
    public class Rule
    {
        #region ivar, properties
        public int ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Kept as free text; nothing here parses or checks its format.
        /// </summary>
        public string Time { get; set; }
        public int Action { get; set; }
        public bool Push { get; set; }
        public float Latency { get; set; }
        public int DigitalOut { get; set; }
        public int IPCamID { get; set; }
        public int IOBoxID { get; set; }
        public string OVChannelID { get; set; }
        public string OVRuleID { get; set; }
        public string OVEventType { get; set; }
        #endregion ivar, properties
    }
}
