// Stand-in for the ActiveX wrapper that aximp makes of the VideoDecoderObj control
// (AxInterop.VideoDecoderLib.dll, class AxVideoDecoderLib.AxVideoDecoderObj). There is no COM here
// and the OCX cannot be had. The suite only holds the control in the state of a video-wall cell
// (011 ChannelVDPlay.DVObj) and calls none of its members, so this is a plain WinForms Control.
namespace AxVideoDecoderLib
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The VideoDecoderObj control of one video-wall cell: a black control, as the OCX shows before
    /// it decodes.
    /// </summary>
    public class AxVideoDecoderObj : Control
    {
        public AxVideoDecoderObj()
        {
            BackColor = Color.Black;
        }
    }
}
