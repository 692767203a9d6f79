/*
 * Lists the transports that an RTSP session can run over.
 */
namespace QNetwork.Protocol.RTSP.Define
{
    public enum OverTypes
    {
        //以htons(1080)裸数据发送RTSP封包（此为非标准协议）
        UDP = 0,
        //在TCP数据流中以$(0x24) 开头
        TCP = 1,
        HTTP = 2,
        Multicast = 3,
    }
}
