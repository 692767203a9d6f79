/*
 * Hosts a single WCF service instance: Connect stores the calling client's callback channel, and
 * SendMessage passes each incoming message to local OnMessageReceived subscribers.
 */
using System;
using System.ServiceModel;
using CMSMessageInterface;


namespace SelnoviaOneBlockLive
{
    /// <summary>
    /// With one shared instance, every client's Connect overwrites the same Callback.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class MessageService : IMessageService
    {
        public delegate void MessageEventHandler(string message);
        public event MessageEventHandler OnMessageReceived;
        

        public void Connect()
        {
            // Only valid during a service call.
            this.Callback = OperationContext.Current.GetCallbackChannel<ICallbackService>();
        }

        public ICallbackService Callback
        {
            get;
            set;
        }


        public void SendMessage(string message)
        {
            this.OnMessageReceived(message);
        }
    }
}
