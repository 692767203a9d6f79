/*
 * Holds, as plain settable properties with no logic, the state for one video wall channel: its
 * device and channel, original and backup channel rows, playback and pause flags, the panel and
 * decoder that show it, its grid cell and stream source.
 */
using AxVideoDecoderLib;
using System;
using System.Data;
using System.Windows.Forms;

namespace FaceDetectionGUI
{
    /// <summary>
    /// 保存各通道電視牆相關資訊
    /// </summary>
    public class ChannelVDPlay
    {
        public string strDeviceId { get; set; }         //設備編號

        public string strDeviceBackupId { get; set; }   //備援設備編號

        public string strDeviceName { get; set; }   //設備名稱

        public DataRow drOriginChInfo { get; set; } //原通道資訊

        public int iChannel { get; set; } //辨識通道

        public DataRow drBackupChInfo { get; set; } //備援通道資訊

        public bool bNeedPlay { get; set; }   //判斷使否需要播放

        public bool bIsPlayBackup { get; set; } //判斷是否要播放備援畫面

        public Panel pVD { get; set; }   //畫面顯示Pannel

        public AxVideoDecoderObj DVObj { get; set; }    //VD播放物件

        public int iTableX { get; set; } //電視牆排列X座標

        public int iTableY { get; set; } //電視牆排列Y座標

        public string strStreamSource { get; set; }    //目前設定的播放類型，HTTP or RTSP

        /// <summary>
        /// No defaults are set, so this and the other reference properties start null, the ints at
        /// zero and the flags false.
        /// </summary>
        public Uri uRTSPPath { get; set; }   //當播放類型為RTSP時的路徑

        public bool bIsPause { get; set; }   //是否為暫停狀態

        public int iSeconds { get; set; }   //暫停當下的偏移時間
    }
}
