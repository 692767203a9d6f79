using QNetwork.Protocol.Http.Define;

namespace QNetwork.Protocol.Http
{
    /// <summary>
    /// 支持的方法类
    /// </summary>
    public class CQHttpMethodData
    {
        /// <summary>
        /// 使用的方法
        /// </summary>
        public string Method { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 验证类型
        /// </summary>
        public AuthTypes Auth { get; set; }
    }
}
