/*
 * Checks that a WCF duplex client can connect to `MessageService` over net.tcp and that its
 * message reaches the host's `OnMessageReceived` event. The test hosts the service on loopback
 * port 7802 with a custom binary-over-TCP binding and connects through a duplex channel. It calls
 * `Connect` before sending and waits on an event for the message.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using CMSMessageInterface;
using SelnoviaOneBlockLive;
using Xunit;

namespace Tests.SelnoviaOneBlockLive
{
    public class MessageServiceTests
    {
        /// <summary>
        /// This is an empty callback implementation. The duplex channel needs an `InstanceContext`
        /// object even though the test never receives callbacks.
        /// </summary>
        private class Client : ICallbackService
        {
        }

        [Fact]
        public void DuplexClient_ConnectsAndItsMessageReachesTheHost()
        {
            var service = new MessageService();
            string received = null;
            // The message is raised on a WCF thread, so the test blocks on this event rather than
            // reading `received` straight away.
            var arrived = new ManualResetEvent(false);
            service.OnMessageReceived += message =>
            {
                received = message;
                arrived.Set();
            };

            var address = "net.tcp://127.0.0.1:7802/MessageService";
            // TCP with binary messages; Mono's NetTcpBinding adds a transaction flow element that
            // leaves a completed TransactionScope on the opening thread, which breaks later MySQL use.
            var binding = new CustomBinding(new BinaryMessageEncodingBindingElement(), new TcpTransportBindingElement());
            // The host is given the existing service object, so the handler attached above is the
            // one that fires.
            using (var host = new ServiceHost(service))
            {
                host.AddServiceEndpoint(typeof(IMessageService), binding, address);
                host.Open();
                var factory = new DuplexChannelFactory<IMessageService>(new InstanceContext(new Client()), binding, address);
                IMessageService channel = factory.CreateChannel();
                // `Connect` runs before the message so that the service's `Callback` is set by the
                // time of the assertion below.
                channel.Connect();
                channel.SendMessage("hello");
                Assert.True(arrived.WaitOne(5000));
                Assert.Equal("hello", received);
                Assert.NotNull(service.Callback);
                // The factory is closed while the host is still open, before `using` disposes the
                // host.
                factory.Close();
            }
        }
    }
}
