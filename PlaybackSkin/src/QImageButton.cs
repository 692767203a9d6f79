using MultiPlayBackCommon.UI;

namespace PlaybackSkin
{
    /// <summary>
    /// The playback screens' image button: the common image button of the multi playback part,
    /// under the name their XAML uses.
    /// </summary>
    public class QImageButton : QImageButton1
    {
    }
}
