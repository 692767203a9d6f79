using System;
using System.AddIn.Pipeline;
using System.Windows.Forms;

namespace DORSAZA.AddInViews
{
    /// <summary>
    /// 封装一个视频控件,提供媒体的播放功能.
    /// </summary>
    [AddInBase()]
    public interface IAddInPlayer
    {//注：只需定义接口,无需参考引用已有媒体播放器组件(如：VLCPlayer)或AMC监控组件
     //由组件提供，并由其升降级来控制（统一版本，如1.4.2u0）
        /// <summary>
        /// 当前视频播放速度,取值范围[-3,3],当值为0(零)时为暂停状态,
        /// 当值为非0时为快放或慢放,进度条受此值的影响而前进或后退。
        /// </summary>
        Int32 Speed { get; }//能获取当前速度值的,以获得快放、慢放及暂停状态。
        /// <summary>
        /// 当前视频播放速率,取值范围[0,8.0],结合详细信息展示,慢放不是1/8,快放也不是8.
        /// </summary>
        float Rate { get; set; }//倍数
        /// <summary>
        /// 视频播放位置,必须基于视频控件当前已加载的媒体才可设置。
        /// </summary>
        Int32 Position { get; set; }//%比,在设置时要求整数(定位用户的输入)
        /// <summary>
        /// 媒体长度,单位是毫秒
        /// </summary>
        Int64 Length { get; }//一些支持此属性,track2就不支持和成长的录像文件.
        /// <summary>
        /// Position is a percentage and Length is in milliseconds. A target of 30000 ms in a 120000
        /// ms file is Position 25.
        /// </summary>
        String Title { get; set; }

        /// <summary>
        /// 拿到视频控件编辑的模块控件，宿主程序可以Add/Remove 模块控件
        /// </summary>
        Control GetControl();

        /// <summary>
        /// 播放视频控件当前已经加载的媒体 
        /// </summary>
        void Play();
        /// <summary>
        /// 播放mrlList中指定的媒体 
        /// </summary>
        /// <param name="flagPS">是否为PS流</param>
        void Play(String[] mrlList, String[] options, Boolean flagAutoPlay, Boolean flagPS);
        /// <summary>
        /// Stop and Pause take no arguments and act on whatever media the control holds. Speed
        /// reads 0 while paused.
        /// </summary>
        void Stop();
        void Pause();
        /// <summary>
        /// Fast doubles the speed and Slower halves it, so from 1x, two Fast calls give 4x and a
        /// Slower then gives 2x. FastForward and Rewind carry no such rule.
        /// </summary>
        void FastForward();
        void Rewind();
        /// <summary>
        /// 快放：速度x2.
        /// </summary>
        void Fast();
        /// <summary>
        /// 慢放：速度/2.
        /// </summary>
        void Slower();
        /// <summary>
        /// 抓取当前视频控件播放的媒体当前帧保存为图片。
        /// </summary>
        void SnapShot(String file, UInt32 width, UInt32 height);

    }
}
