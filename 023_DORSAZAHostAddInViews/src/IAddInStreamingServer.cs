/*
 * Declares the streaming server contract: Init takes config, serverIP and loggerFlag, optionally a
 * tempFolder, and GetHttpStreamingUrl and GetRtpStreamingUrl share one parameter list, returning a
 * URL string for an itemId and mrl that StartById and StopById also key on.
 */
namespace DORSAZA.HostAddInViews
{
    using System;
    using System.Windows.Forms.Integration;

    public interface IAddInStreamingServer
    {
        event EventHandler<StreamingServerExceptionEventArgs> StreamingServerException;

        /// <summary>
        /// Handlers read ItemId, Mrl and a StreamingServerStates value through the event's
        /// ChangedState.
        /// </summary>
        event EventHandler<StreamingStateChangedEventArgs> StreamingStateChanged;

        void Init(string config, string serverIP, bool loggerFlag);

        void Init(string config, string serverIP, bool loggerFlag, string tempFolder);

        void StopById(string itemId);

        void StartById(string itemId);

        string GetHttpStreamingUrl(string itemId, string mrl, float scale, int userPort, bool autoStartFlag);

        string GetRtpStreamingUrl(string itemId, string mrl, float scale, int userPort, bool autoStartFlag);
    }
}
