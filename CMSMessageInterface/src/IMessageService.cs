using System.ServiceModel;

namespace CMSMessageInterface
{
    /// <summary>
    /// Duplex message channel of the CMS: a client connects, then sends messages to the host; the
    /// host keeps the client's ICallbackService channel.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(ICallbackService))]
    public interface IMessageService
    {
        /// <summary>
        /// Registers the caller's callback channel.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Connect();

        /// <summary>
        /// Hands a message to the host.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SendMessage(string message);
    }

    /// <summary>
    /// Callback contract of the clients of IMessageService.
    /// </summary>
    public interface ICallbackService
    {
    }
}
