using System.Net;
using QNetwork.Protocol.Http.Define;

namespace QNetwork.Protocol.Http
{
    /// <summary>
    /// One client exchange over a connection, holding both the request and the response.
    /// </summary>
    public interface IQHttpSession
    {
        /// <summary>
        /// 请求
        /// </summary>
        CQHttpRequest Request { get; set; }
        /// <summary>
        /// 响应
        /// </summary>
        CQHttpResponse Response { get; set; }
        /// <summary>
        /// 检测是否已经关闭
        /// </summary>
        /// <returns></returns>
        bool IsEnd();
        /// <summary>
        /// 远程地址
        /// </summary>
        /// <returns></returns>
        IPEndPoint RemoteEnd();
        /// <summary>
        /// 打开
        /// </summary>
        /// <returns></returns>
        bool Open();
        /// <summary>
        /// 关闭
        /// </summary>
        /// <returns></returns>
        bool Close();
    }
}
