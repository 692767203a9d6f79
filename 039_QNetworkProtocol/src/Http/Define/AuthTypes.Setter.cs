/*
 * Lists the HTTP authentication schemes: anonymous, Basic and Digest.
 */
namespace QNetwork.Protocol.Http.Define
{
    public enum AuthTypes
    {
        Anonymous = 1,  // 匿名
        Basic = 2,
        Digest = 3,
    }
}
