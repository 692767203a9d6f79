namespace QRecordComponent.EdgeRecord
{
    /// <summary>
    /// State of an edge recording job, reported with its time and percent in CQEdgeMessage.
    /// </summary>
    public enum EdgeStates
    {
        Start,
        Progress,
        Complete,
        Fail,
    }
}
