/*
 * Holds two flags for one channel that say whether the left or right border of the rectangle drawn
 * outside the selected time is hidden; both start false.
 */
namespace MultiPlayBackCommon.Define
{
    /// <summary>
    /// 为了和录像计时条同步选择时间，需自定义一个类，用于保存某一通道中，选择时间之外区域的边界信息。
    /// </summary>
    public class SelectRangeData
    {
        public SelectRangeData()
        {
            this.IsBoundLeft = this.IsBoundRight = false;
        }

        /// <summary>
        /// 为true时，绘制的矩形的左边框不可见
        /// </summary>
        public bool IsBoundLeft { get; set; }
        /// <summary>
        /// 为true时，绘制的矩形的右边框不可见
        /// </summary>
        public bool IsBoundRight { get; set; }
    }
}
