/*
 * Gets the shell icon for a path through SHGetFileInfo from shell32.dll and hands it back as a
 * managed System.Drawing.Icon, along with the icon index the shell reported. GetIcon picks the
 * request flags from bSmall and fills an SHFILEINFO struct whose sequential layout and fixed-size
 * string buffers mirror the native structure. It then copies the icon out of the returned handle
 * and releases that handle with DestroyIcon from User32.dll. The class keeps no state, so calls do
 * not depend on each other.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace QFolder
{
    /// <summary>
    /// 获取文件图标类
    /// </summary>
    public class ExtractIcon
    {
        /// <summary>
        /// 最大文件路径长度
        /// </summary>
        private const int MAX_PATH = 260;
        /// <summary>
        /// 最大类型名称长度
        /// </summary>
        private const int MAX_TYPE = 80;

        /// <summary>
        /// The private constructor stops callers from creating instances; every member the class
        /// uses is static.
        /// </summary>
        private ExtractIcon()
        {
        }

        /// <summary>
        /// 获取文件的图标
        /// </summary>
        /// <param name="strPath">文件路径</param>
        /// <param name="bSmall">是否想得到小图标</param>
        /// <param name="iconindex">图标索引号</param>
        /// <returns>返回该文件的图标</returns>
        public static Icon GetIcon(string strPath, bool bSmall,out int iconindex)
        {
            // An out parameter must be assigned on every path; this value is replaced by
            // info.iIcon once the shell call returns.
            iconindex = -1;
            //存储提取的图标信息结构体
            SHFILEINFO info = new SHFILEINFO(true);
            // Marshal.SizeOf measures the marshalled layout, including the MAX_PATH and MAX_TYPE
            // character buffers, and this size is passed to SHGetFileInfo as cbfileInfo.
            int cbFileInfo = Marshal.SizeOf(info);
            // Both branches ask for an icon with UseFileAttributes. The small branch adds
            // SmallIcon, while the other branch leaves that bit out and also requests the display
            // and type names.
            SHGFI flags;
            //根据输入设置SHFILEINFO参数
            if (bSmall)
                flags =SHGFI.Icon | SHGFI.SmallIcon | SHGFI.UseFileAttributes;
            else
                flags =SHGFI.Icon | SHGFI.DisplayName | SHGFI.TypeName | SHGFI.UseFileAttributes;
            //提取文件信息
            SHGetFileInfo(strPath, -1, out info, (uint)cbFileInfo, flags);
            //存储图标索引号
            iconindex = info.iIcon;
            //返回得到的图标并释放非托管资源句柄
            Icon icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            // The clone is taken before the handle is destroyed, and the caller gets the clone
            // rather than the wrapper built over hIcon.
            DestroyIcon(info.hIcon);
            return icon;
        }

        /// <summary>
        /// Sequential layout keeps the fields in declared order for marshalling, and CharSet.Auto
        /// matches the setting on the SHGetFileInfo import, so the fixed string buffers use the
        /// same character width on both sides.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;    //获取的图标句柄
            public int iIcon;       //图标索引
            public uint dwAttributes;   //文件属性
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szDisplayName; //文件名称
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_TYPE)]
            public string szTypeName;    //文件类型名称
            /// <summary>
            /// The bool argument is never read; it only gives the constructor a distinct signature,
            /// and the body sets every field to zero or an empty string.
            /// </summary>
            public SHFILEINFO(bool b)
            {
                hIcon = IntPtr.Zero; iIcon = 0; dwAttributes = 0; szDisplayName = ""; szTypeName = "";
            }
        };

        /// <summary>
        /// 释放非托管资源中的图标资源
        /// </summary>
        /// <param name="hIcon">图标资源句柄</param>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// SHGetFileInfo提取文件信息函数
        /// </summary>
        /// <param name="pszPath">文件路径</param>
        /// <param name="dwFileAttributes">文件属性</param>
        /// <param name="psfi">SHFILEINFO结构体</param>
        /// <param name="cbfileInfo">结构体大小</param>
        /// <param name="uFlags">文件信息标记</param>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern int SHGetFileInfo(string pszPath, int dwFileAttributes, out SHFILEINFO psfi, uint cbfileInfo, SHGFI uFlags);

        /// <summary>
        /// 文件属性与信息标记
        /// </summary>
        [Flags]
        private enum SHGFI
        {
            /// <summary>
            /// 获取图标
            /// </summary>
            Icon = 0x100,
            /// <summary>
            /// 获取显示名称
            /// </summary>
            DisplayName = 0x200,
            /// <summary>
            /// 获取类型名称
            /// </summary>
            TypeName = 0x400,
            /// <summary>
            /// 获取文件属性
            /// </summary>
            Attributes = 0x800,
            /// <summary>
            /// 获取包含图标列表位置的字符串
            /// </summary>
            IconLocation = 0x1000,
            /// <summary>
            /// 返回可执行程序的类型信息
            /// </summary>
            ExeType = 0x2000,
            /// <summary>
            /// 获取文件的系统索引图标
            /// </summary>
            SysIconIndex = 0x4000,
            LinkOverlay = 0x8000,
            /// <summary>
            /// 获取选中状态的图标
            /// </summary>
            Selected = 0x10000,
            Attr_Specified = 0x20000,
            /// <summary>
            /// Because its value is zero, this member adds nothing when combined with other flags;
            /// a large icon is what the flags mean whenever SmallIcon is not set.
            /// </summary>
            LargeIcon = 0x0,
            SmallIcon = 0x1,
            OpenIcon = 0x2,
            ShellIconSize = 0x4,
            PIDL = 0x8,
            /// <summary>
            /// 使用文件属性判断文件图标
            /// </summary>
            UseFileAttributes = 0x10,
            /// <summary>
            /// 加载覆盖图标
            /// </summary>
            AddOverlays = 0x20,
            OverlayIndex = 0x40,
        };
    }
}
