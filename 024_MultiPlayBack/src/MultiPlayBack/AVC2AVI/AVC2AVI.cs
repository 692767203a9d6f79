/*
 * Converts one device's downloaded AVC file to an .avi file beside it, at construction, through
 * the interop TransformFile call. That call reports progress to OnFilter, which writes it into the
 * shared export data, offset by this conversion's destination index.
 */
using System;

namespace MultiPlayBack.AVC2AVI
{
    public class AVC2AVI
    {
        // 포멧 변환을 위한 DLL Interop
        private AVC2AVI_Interop.AVC2AVI.Filter m_Filter = null;
        private int m_DstIndex = 0;
        private MultiPlayBackCommon.Define.ExportData m_ExportData = null;

        public AVC2AVI(MultiPlayBackCommon.Define.ExportData exportdata, int srcindex, int dstindex)
        {
            m_DstIndex = dstindex;
            m_ExportData = exportdata;

            // AVC to AVI: only the extension changes, whatever its case.
            string dstfile = System.IO.Path.ChangeExtension(m_ExportData.DeviceList[srcindex].DownloadFile, ".avi");
            m_Filter = new AVC2AVI_Interop.AVC2AVI.Filter(OnFilter);
            AVC2AVI_Interop.AVC2AVI.TransformFile(
                m_ExportData.DeviceList[srcindex].DownloadFile, dstfile, m_Filter, IntPtr.Zero, IntPtr.Zero);
        }

        private void OnFilter(int state, int percent)
        {
            // Each conversion gets its own band of 100. For example, dstindex 2 at 40 percent
            // gives 240.
            m_ExportData.Progress = (100 * m_DstIndex) + percent;
        }
    }
}
