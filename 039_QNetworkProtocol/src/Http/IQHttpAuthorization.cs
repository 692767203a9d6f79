using System;

namespace QNetwork.Protocol.Http
{
    /// <summary>
    /// Decides which methods a request may use and supplies the nonce and realm for authentication.
    /// </summary>
    public interface IQHttpAuthorization
    {
        /// <summary>
        /// 支持的方法
        /// </summary>
        /// <returns></returns>
        bool IsSupportMethod(string method, out CQHttpMethodData data, object argument);
        /// <summary>
        /// 获得一次性数据
        /// </summary>
        /// <returns></returns>
        bool GetNonce(out string nonce);
        /// <summary>
        /// 服务器地址
        /// </summary>
        /// <param name="realm"></param>
        /// <returns></returns>
        bool GetRealm(string realm);
        /// <summary>
        /// Interval after which a nonce is replaced by a new one.
        /// </summary>
        TimeSpan RefreshNonce { get; set; }
    }
}
