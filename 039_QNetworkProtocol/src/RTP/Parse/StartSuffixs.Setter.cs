namespace QNetwork.Protocol.RTP.Parse
{
    /// <summary>
    /// Tells the parser how frames start in the stream it receives.
    /// </summary>
    public enum StartSuffixs
    {
        /// <summary>
        /// StarCode
        /// </summary>
        StartCode = 0,
        //开始后缀字符
        MP4 = 1,
        //开始后缀字符_1
        Raw = 2,
    }
}
