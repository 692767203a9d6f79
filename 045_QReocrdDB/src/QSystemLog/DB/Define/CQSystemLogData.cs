/*
 * Represents one system log entry: its level, time, operator name and IP, channel, URL, device and
 * stream keys, and text. The properties map one-to-one onto the SystemLog table columns.
 */
using System;

namespace QSystemLog.DB.Define
{
    public class CQSystemLogData
    {
        public enum Errors { Alarm, Warning, Normal };
        /// <summary>
        /// The values are persisted as 0, 1 and 2 in declaration order. Reordering or inserting
        /// members changes how existing stored rows are read back.
        /// </summary>
        public enum Levels
        {
            Manual_Op,//手动操作
            Remote_Op,//远程操作
            SystemAutoProduce//系统自动操作
        };

        public Levels Level { set; get; }//等级
        public DateTime Time { set; get; }//产生时间
        public string Name { set; get; }//操作用户
        public int Channel { set; get; }//通道ID
        public string Url { set; get; }//Url
        public string OperatorIP { set; get; }//操作用户的IP
        public int DeviceKey { set; get; }//设备Key
        public int StreamKey { set; get; }//Stream的Key
        public string Info { set; get; }//信息
    }

}
