/*
 * Reply serialized under a Message root that pairs a text with the time the object was created.
 */
using System;
using System.Xml.Serialization;

namespace QRecordService.Define
{
    [XmlRoot("Message")]
    public class CQResponseMessage
    {
        public CQResponseMessage()
        {
            // The time is stamped from the local clock at construction; deserialization then
            // replaces it with the value read.
            Time = DateTime.Now;
        }

        public CQResponseMessage(string data)
        {
            Time = DateTime.Now;
            Message = data;
        }

        /// <summary>
        /// 時間
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// 訊息
        /// </summary>
        public string Message { get; set; }

    }
}
