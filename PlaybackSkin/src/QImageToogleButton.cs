using System.Windows.Controls.Primitives;

namespace PlaybackSkin
{
    /// <summary>
    /// The play/pause button of the playback screens: checked means playing. Callers read
    /// IsChecked in their Click handler.
    /// </summary>
    public class QImageToogleButton : ToggleButton
    {
    }
}
