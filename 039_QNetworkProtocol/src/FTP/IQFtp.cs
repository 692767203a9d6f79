using System;
using System.Collections.Generic;
using System.IO;

namespace QNetwork.Protocol.FTP
{
    /// <summary>
    /// Checks an account and password pair at login.
    /// </summary>
    public interface IQFtpAuthorization
    {
        /// <summary>
        /// 是否认证成功
        /// </summary>
        /// <param name="account"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        bool IsAhthOK(string account, string password);
    }
    /// <summary>
    /// Receives every command read from the client and every reply sent back.
    /// </summary>
    public interface IQFtpLog
    {
        void ServerMessage(CQFTPResponse data);
        void ClientMessage(CQFTPRequest data);
    }
    /// <summary>
    /// File system backing for the FTP server; commands such as CWD, LIST, SIZE and RETR work
    /// through these calls.
    /// </summary>
    public interface IQFtpProcess
    {
        /// <summary>
        /// 设置当前文件夹
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool SetCurrentFolder(string data);
        /// <summary>
        /// 获得当前文件夹
        /// </summary>
        /// <returns></returns>
        string GetCurrentFolder();
        /// <summary>
        /// 获得当前文件夹的文件和目录
        /// </summary>
        /// <param name="folders"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        bool GetList(out List<CQFtpProcess_ListData> folders, out List<CQFtpProcess_ListData> files);
        /// <summary>
        /// 获得文件大小
        /// </summary>
        /// <param name="file"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        bool GetSize(string file, out Int64 size);
        /// <summary>
        /// 设置当前文件
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool SetCurrentFile(string data);
        /// <summary>
        /// 获得当前文件
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool GetCurrentFile(string file, out Stream data);
        /// <summary>
        /// 获得当前文件名
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool GetCurrentFile(out string data);
    }
    /// <summary>
    /// Only these commands are listed; any other command maps to Unknow.
    /// </summary>
    public enum FTPCommands
    {
        /// <summary>
        ///          ACCESS CONTROL COMMANDS
        ///             USER <SP> <username> <CRLF>
        ///             PASS <SP> <password> <CRLF>
        ///             ACCT <SP> <account-information> <CRLF>
        ///             CWD  <SP> <pathname> <CRLF>
        ///             CDUP <CRLF>
        ///             SMNT <SP> <pathname> <CRLF>
        ///             REIN <CRLF>
        ///             QUIT <CRLF>
        ///          TRANSFER PARAMETER COMMANDS
        ///             PORT <SP> <host-port> <CRLF>
        ///             PASV <CRLF>
        ///             TYPE <SP> <type-code> <CRLF>
        ///             STRU <SP> <structure-code> <CRLF>
        ///             MODE <SP> <mode-code> <CRLF>
        ///          FTP SERVICE COMMANDS
        ///             RETR <SP> <pathname> <CRLF>
        ///             STOR <SP> <pathname> <CRLF>
        ///             STOU <CRLF>
        ///             APPE <SP> <pathname> <CRLF>
        ///             ALLO <SP> <decimal-integer>
        ///                [<SP> R <SP> <decimal-integer>] <CRLF>
        ///             REST <SP> <marker> <CRLF>
        ///             RNFR <SP> <pathname> <CRLF>
        ///             RNTO <SP> <pathname> <CRLF>
        ///             ABOR <CRLF>
        ///             DELE <SP> <pathname> <CRLF>
        ///             RMD  <SP> <pathname> <CRLF>
        ///             MKD  <SP> <pathname> <CRLF>
        ///             PWD  <CRLF>
        ///             LIST [<SP> <pathname>] <CRLF>
        ///             NLST [<SP> <pathname>] <CRLF>
        ///             SITE <SP> <string> <CRLF>
        ///             SYST <CRLF>
        ///             STAT [<SP> <pathname>] <CRLF>
        ///             HELP [<SP> <string>] <CRLF>
        ///             NOOP <CRLF>
        /// </summary>
        Unknow = 0,  // UNKNOW
        USER = 1,  // USER：服务器认证登录用户名
        PASS = 2,  // PASS：服务器认证登录口令
        PASV = 3,  // PASV：通知客户端FTP服务器将以被动模式进行数据传输
        CWD = 4,  // CWD：改变工作目录
        LIST = 5,  // LIST：传输当前工作目录的文件列表
        /// <summary>
        /// MLSD is not in the command list above; it is a later extension that gives a
        /// machine-readable listing.
        /// </summary>
        MLSD = 6,  // MLSD：返回目录的文件列表
        RETR = 7,  // RETR：从服务器上检索（复制）指定文件
        PWD = 8,  // PWD：显示当前工作目录
        TYPE = 9,  // TYPE：指定当前会话的传输类型 ( ASCII / BINARY )
        SYST = 10,  // SYST：显示FTP服务器操作系统的类型
        SIZE = 11,  // SIZE：显示指定文件的大小
        NOOP = 12, // NOOP：无操作，服务器返回OK
    }
}
