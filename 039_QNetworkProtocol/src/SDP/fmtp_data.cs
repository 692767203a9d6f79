namespace QNetwork.Protocol.SDP
{
    /// <summary>
    /// Fields of an SDP a=fmtp line: the payload type and its format parameters as written
    /// (e.g. "packetization-mode=1;profile-level-id=42001f").
    /// </summary>
    public struct fmtp_data
    {
        public int payload;
        public string parameters;
    }
}
