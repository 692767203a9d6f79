using QMediaFile;
using System;
using System.Collections.Generic;
using System.IO;

namespace QRecordComponent
{
    /// <summary>
    /// 事件录像数据
    /// </summary>
    public class CQEventRecordData
    {
        /// <summary>
        /// 起始时间
        /// </summary>
        public DateTime Begin { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime End { get; set; }

        /// <summary>
        /// 媒体件数据帧列表
        /// </summary>
        public List<CQMediaFrameData> MediaFrameDatas { get; set; }

        /// <summary>
        /// 事件录像临时文件
        /// </summary>
        public string TempName { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CQEventRecordData()
        {
            // The frame list starts empty, so callers can add frames without a null check; it is
            // null only if a caller assigns null.
            MediaFrameDatas = new List<CQMediaFrameData>();
        }
    }

    /// <summary>
    /// mp4 gop buffer data
    /// </summary>
    public class CQMP4GOPBuffer
    {
        /// <summary>
        /// Gop start time
        /// </summary>
        public DateTime Begin { get; set; }
        /// <summary>
        /// Gop end time
        /// </summary>
        public DateTime End { get; set; }
        /// <summary>
        /// Gop memory datas
        /// </summary>
        public MemoryStream Data { get; set; }

        /// <summary>
        /// frame sizes
        /// </summary>
        public List<uint> FrameSizes { get; set; }

        public CQMP4GOPBuffer()
        {
            FrameSizes = new List<uint>();
            // Begin and End both start at construction time, so an empty buffer spans zero time
            // until a caller sets them.
            Begin = End = DateTime.Now;
            Data = new MemoryStream();
        }

        public void AddFrame(MemoryStream data)
        {
            // Each size is recorded before the bytes are appended, so FrameSizes[i] gives the
            // length of frame i within Data; sizes are cast to uint, as are lengths over 4 GB.
            FrameSizes.Add((uint)data.Length);
            data.WriteTo(Data);
        }
    }
}
