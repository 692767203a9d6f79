namespace QNetwork
{
    /// <summary>
    /// 编码格式 of a video stream
    /// </summary>
    public enum Codecs
    {
        H264 = 0,
        H265 = 1,
    }
}
