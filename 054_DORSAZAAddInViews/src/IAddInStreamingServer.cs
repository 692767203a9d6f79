/*
 * Declares the add-in view for a streaming server keyed by itemId. GetHttpStreamingUrl and
 * GetRtpStreamingUrl return a URL string for a source mrl, given a scale, a user port and an
 * autoStartFlag. StopById and StartById act on one itemId. Exceptions and state changes reach the
 * host through its two events.
 */
using System;
using System.AddIn.Pipeline;

namespace DORSAZA.AddInViews
{
    /// <summary>
    /// 实现视频服务契约，提供视频连接 URL
    /// </summary>
    [AddInBase()]//不能是Sealed类
    public interface IAddInStreamingServer
    {
        /// <summary>
        /// Both Init overloads take config, serverIP and loggerFlag; the second adds a tempFolder.
        /// </summary>
        void Init(String config, String serverIP, Boolean loggerFlag);
        void Init(String config, String serverIP, Boolean loggerFlag, String tempFolder);
        void StopById(String itemId);
        /// <summary>
        /// 重启指定Item-Id的视频请求
        /// </summary>
        void StartById(String itemId);
        /// <summary>
        /// 获得指定资源（设备通道）HTTP连接字符串。
        /// 如果自动启动（autoStartFlag=True）原播放传输进程
        /// </summary>
        String GetHttpStreamingUrl(String itemId, String mrl,
                float scale, int userPort, Boolean autoStartFlag);
        /// <summary>
        /// 获得指定资源（设备通道）RTP连接字符串。
        /// 如果自动启动（autoStartFlag=True）原播放传输进程
        /// </summary>
        String GetRtpStreamingUrl(String itemId, String mrl,
               float scale, int userPort, Boolean autoStartFlag);
        #region 传输创建与管理模块自己定义的数据结构（事件）
        //串流服务器生成Url地址，供媒体播放器连接打开
        //但是用状态机来管理：Open、Passive 3(Opening/Opened/Playing/Buffering/Paused/Stopping/Stopped/Error)种
        /// <summary>
        /// 处理视频服务器异常
        /// </summary>
        event EventHandler<StreamingServerExceptionEventArgs> StreamingServerException;
        /// <summary>
        /// 处理视频服务器端状态改变
        /// </summary>
        event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;
        #endregion
    }
}
