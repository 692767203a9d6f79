namespace MultiPlayBackCommon
{
    /// <summary>
    /// The language the multi-playback screens currently use; the export window keeps the one it
    /// is opened with.
    /// </summary>
    public class Language
    {
    }
}
