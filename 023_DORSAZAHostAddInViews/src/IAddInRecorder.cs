/*
 * Declares the recorder contract: Init overloads take a config string with optional checkSpaceFlag
 * and loggerFlag, Record and RecordByMP4 each take an itemId, the same key type Stop accepts,
 * Search returns a string array under baseFolder, and two events report exceptions and streaming
 * state changes.
 */
namespace DORSAZA.HostAddInViews
{
    using System;

    public interface IAddInRecorder
    {
        void Init(string config);

        void Init(string config, bool checkSpaceFlag);

        void Init(string config, bool checkSpaceFlag, bool loggerFlag);

        void Stop(string itemId);

        /// <summary>
        /// The overloads without interval drop only the trailing double; here period is a DateTime,
        /// while Search takes its period as a TimeSpan.
        /// </summary>
        void Record(string itemId, string mrl, string store, DateTime date, DateTime period, double interval);

        void Record(string itemId, string mrl, string store, DateTime date, DateTime period);

        void RecordByMP4(string itemId, string mrl, string store, DateTime date, DateTime period, double interval);

        void RecordByMP4(string itemId, string mrl, string store, DateTime date, DateTime period);

        string[] Search(string baseFolder, DateTime date, TimeSpan period, bool flagCheckData);

        event EventHandler<RecorderExceptionEventArgs> RecorderException;

        event EventHandler<StreamingStateChangedEventArgs> OnStreamingStateChanged;
    }
}
