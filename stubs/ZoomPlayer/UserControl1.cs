// Stand-in for the zoom player's video control (ZoomPlayer.UserControl1), a renderer that cannot be
// had here. It plays nothing: it opens a file, keeps the play state, direction, speed and position,
// raises the player's events as the real control does, and writes a blank snapshot image. It is
// compiled into the ZoomPlayer assembly (055), where the playback screens' XAML looks for it.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZoomPlayer
{
    /// <summary>Result of SetFile: Result is false and Error tells why when the file cannot be opened.</summary>
    public class OpenFileResultEventArgs : EventArgs
    {
        public OpenFileResultEventArgs(bool result, Exception error)
        {
            Result = result;
            Error = error;
        }

        public bool Result { get; private set; }
        public Exception Error { get; private set; }
    }

    /// <summary>The direction the player plays in after Play, Rewind or FastForword.</summary>
    public class PlayDirectionEventArgs : EventArgs
    {
        public enum Directions
        {
            None,
            Forward,
            Backward,
        }

        public PlayDirectionEventArgs(Directions direction)
        {
            Direction = direction;
        }

        public Directions Direction { get; private set; }
    }

    /// <summary>
    /// The player control: SetFile opens a clip, Play/Pause/Stop/Rewind/FastForword drive it, SetPos
    /// moves to a position in percent, SnapShot saves the current picture.
    /// </summary>
    public class UserControl1 : UserControl
    {
        public delegate void OpenFileResultEventHandler(object sender, OpenFileResultEventArgs e);
        public delegate void PlayDirectionEventHandler(object sender, PlayDirectionEventArgs e);
        public delegate void PlayposDelegate(double percent);

        public event OpenFileResultEventHandler OnOpenFileResult;
        public event PlayDirectionEventHandler OnPlayDirectionChange;
        public event PlayposDelegate OnPlaypos;

        private string m_File;
        private double m_Pos;
        private bool m_IsPlaying;
        private int m_Speed;
        private PlayDirectionEventArgs.Directions m_Direction;
        private Size m_Scale;

        public UserControl1()
        {
            m_File = "";
            m_Speed = 1;
            m_Direction = PlayDirectionEventArgs.Directions.None;
        }

        /// <summary>
        /// Opens a file at a position in percent and reports the result; plays it at once when
        /// autoplay is set.
        /// </summary>
        public void SetFile(string file, int pos, bool autoplay)
        {
            Stop();
            if (!System.IO.File.Exists(file))
            {
                m_File = "";
                Raise(new OpenFileResultEventArgs(false, new FileNotFoundException("Unable to open " + file, file)));
                return;
            }
            m_File = file;
            SetPos(pos);
            Raise(new OpenFileResultEventArgs(true, null));
            if (autoplay)
            {
                Play();
            }
        }

        public void Play()
        {
            if (m_File != "")
            {
                m_IsPlaying = true;
                m_Speed = 1;
                SetDirection(PlayDirectionEventArgs.Directions.Forward);
            }
        }

        public void Pause()
        {
            m_IsPlaying = false;
        }

        /// <summary>Stops and goes back to the start.</summary>
        public void Stop()
        {
            m_IsPlaying = false;
            m_Speed = 1;
            m_Direction = PlayDirectionEventArgs.Directions.None;
            if (m_File != "")
            {
                SetPos(0);
            }
        }

        /// <summary>Moves to a position in percent (kept within 0 to 100) and reports it.</summary>
        public void SetPos(double percent)
        {
            m_Pos = Math.Max(0, Math.Min(100, percent));
            if (OnPlaypos != null)
            {
                OnPlaypos(m_Pos);
            }
        }

        public void Rewind()
        {
            Shift(PlayDirectionEventArgs.Directions.Backward);
        }

        public void FastForword()
        {
            Shift(PlayDirectionEventArgs.Directions.Forward);
        }

        /// <summary>The size the picture is scaled to; an empty size means the control's own size.</summary>
        public void SetScale(Size scale)
        {
            m_Scale = scale;
        }

        /// <summary>Writes the current picture as a JPEG file (a blank frame: nothing is rendered here).</summary>
        public void SnapShot(string file)
        {
            int width = m_Scale.Width >= 1 ? (int)m_Scale.Width : 320;
            int height = m_Scale.Height >= 1 ? (int)m_Scale.Height : 240;
            int stride = width * 3;
            BitmapSource frame = BitmapSource.Create(width, height, 96, 96, PixelFormats.Rgb24, null, new byte[stride * height], stride);
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(frame));
            using (FileStream stream = new FileStream(file, FileMode.Create))
            {
                encoder.Save(stream);
            }
        }

        private void Shift(PlayDirectionEventArgs.Directions direction)
        {
            if (m_File == "")
            {
                return;
            }
            m_Speed = m_IsPlaying && m_Direction == direction ? Math.Min(m_Speed * 2, 16) : 1;
            m_IsPlaying = true;
            SetDirection(direction);
        }

        private void SetDirection(PlayDirectionEventArgs.Directions direction)
        {
            m_Direction = direction;
            if (OnPlayDirectionChange != null)
            {
                OnPlayDirectionChange(this, new PlayDirectionEventArgs(direction));
            }
        }

        private void Raise(OpenFileResultEventArgs e)
        {
            if (OnOpenFileResult != null)
            {
                OnOpenFileResult(this, e);
            }
        }
    }
}
