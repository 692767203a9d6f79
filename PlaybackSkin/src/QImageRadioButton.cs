namespace PlaybackSkin
{
    /// <summary>
    /// The playback screens' image radio button (speed and direction groups): the common image
    /// radio button of the multi playback part, under the name their XAML uses.
    /// </summary>
    public class QImageRadioButton : MultiPlayBackCommon.UI.QImageRadioButton
    {
    }
}
