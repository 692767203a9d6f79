/*
 * Declares the add-in view for local recording, keyed by an itemId string. Record and RecordByMP4
 * capture a source mrl into a store over a date and period, with an optional Double interval. Stop
 * ends one itemId, and Search returns a String array for a folder, date and TimeSpan. State
 * changes use the StreamingStateChangedEventArgs shared with IAddInStreamingServer.
 */
using System;
using System.AddIn.Pipeline;

namespace DORSAZA.AddInViews
{
    /// <summary>
    /// 定义实现本地录像的接口，并由宿主程序观察录像状态“事件”
    /// </summary>
    [AddInBase()]//不能是Sealed类
    public interface IAddInRecorder
    {
        /// <summary>
        /// Each Init overload takes the config string; the later ones add checkSpaceFlag and then
        /// loggerFlag.
        /// </summary>
        void Init(String config);
        void Init(String config, Boolean checkSpaceFlag);
        void Init(String config, Boolean checkSpaceFlag, Boolean loggerFlag);
        /// <summary>
        /// 强制停止当前设备ID的录像，清除早先的设置
        /// </summary>
        /// <param name="itemId">Item-ID</param>
        void Stop(String itemId);
        /// <summary>
        /// 录指定设备（通道）指定时间段的视频
        /// </summary>
        void Record(String itemId, String mrl, String store, DateTime date, DateTime period, Double interval);
        /// <summary>
        /// 录指定设备（通道）指定时间段的视频
        /// </summary>
        void Record(String itemId, String mrl, String store, DateTime date, DateTime period);
        /// <summary>
        /// 录指定设备（通道）MP4格式视频至视频文件中
        /// </summary>
        void RecordByMP4(String itemId, String mrl, String store, DateTime date, DateTime period, Double interval);
        /// <summary>
        /// 录指定设备（通道）MP4格式视频至视频文件中
        /// </summary>
        void RecordByMP4(String itemId, String mrl, String store, DateTime date, DateTime period);
        /// <summary>
        /// 返回在指定目录中，指定起始时间（不精确）和时间段内（多于此时间段中部分包括在内）的视频列表
        /// </summary>
        String[] Search(String baseFolder, DateTime date, TimeSpan period, Boolean flagCheckData);

        #region 录像模块自己定义的数据结构（事件）
        /// <summary>
        /// 处理录像异常
        /// </summary>
        event EventHandler<RecorderExceptionEventArgs> RecorderException;
        /// <summary>
        /// 处理录像状态改变
        /// </summary>
        event EventHandler<StreamingStateChangedEventArgs> OnStreamingStateChanged;
        #endregion
    }
}
