namespace PlaybackSkin.CGI
{
    /// <summary>
    /// The recorders' CGI client of the playback screens. The quick-play control only creates it:
    /// its downloads and playback go through the media control.
    /// </summary>
    public class MELBETRA_CGI
    {
    }
}
