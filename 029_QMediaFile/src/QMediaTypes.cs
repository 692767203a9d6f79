namespace QMediaFile
{
    /// <summary>
    /// Kind of a media sample (CQMediaSampleIndex.SampleType).
    /// </summary>
    public enum QSampleTypes
    {
        Video,
        Audio,
    }

    /// <summary>
    /// Video codec of a stream or sample: the avc1 and hev1 sample entries of the MP4 boxes.
    /// </summary>
    public enum VideoCodecs
    {
        Unknown,
        H264,
        H265,
    }

    /// <summary>
    /// Audio codec of a stream or sample: mp4a (AAC) boxes, or WAVEFORMATEX PCM in RIFF files.
    /// </summary>
    public enum AudioCodecs
    {
        Unknown,
        AAC,
        PCM,
    }
}
