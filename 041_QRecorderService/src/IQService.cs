/*
 * Declares a duplex WCF contract for querying and exporting recordings: each operation returns a
 * bool and hands its results back through ref lists, while the client implements a callback
 * contract the service can call to report progress.
 */
namespace QRecorderService
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using QRecordUIDB;
    using QRecordUIDB.Define;
    using QRecordService.Define;

    /// <summary>
    /// Naming a callback contract makes the service duplex, so clients must connect over a duplex
    /// channel and supply an IProgressCallbacks implementation.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IProgressCallbacks))]
    public interface IQService
    {
        [OperationContract]
        bool GetDeviceList(ref List<DeviceData> data);
        [OperationContract]
        bool SearchYear(int channel, ref List<DateTime> data);
        [OperationContract]
        bool SearchMonth(int channel, DateTime datetime, ref List<DateTime> data);
        [OperationContract]
        bool SearchDay(int channel, DateTime datetime, ref List<DateTime> data);
        [OperationContract]
        bool SearchRecordByDay(int channel, DateTime date, ref List<RecordData> data, ref List<RecordData> filedata);
        [OperationContract]
        bool SearchEventByDay(int channel, DateTime date, ref List<EventData> data);
        [OperationContract]
        bool BackupToAVI(int channel, DateTime begin, DateTime end, string aviname);
    }

    public interface IProgressCallbacks
    {
        /// <summary>
        /// Because IsOneWay is false, the service waits for the client to return the bool before
        /// continuing.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        bool ProgressCallback(int progress);
    }
}
