namespace QNetwork.Protocol.FTP
{
    /// <summary>
    /// 客户端命令: one command line read from the client, handed to IQFtpLog.ClientMessage.
    /// </summary>
    public class CQFTPRequest
    {
        /// <summary>
        /// 命令
        /// </summary>
        public FTPCommands Command { get; set; }
        /// <summary>
        /// 参数, the text after the command
        /// </summary>
        public string Argument { get; set; }
    }
    /// <summary>
    /// 服务器应答: one reply line sent back, handed to IQFtpLog.ServerMessage.
    /// </summary>
    public class CQFTPResponse
    {
        /// <summary>
        /// 应答码
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 应答讯息
        /// </summary>
        public string Message { get; set; }
    }
}
