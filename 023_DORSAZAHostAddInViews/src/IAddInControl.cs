/*
 * Declares the player contract a host calls: Play overloads over mrlList and options, transport
 * commands, Speed, Rate, Position, Length and Title, SnapShot to a file, and GetControl, which
 * returns a Windows Forms ElementHost hosting a WPF element.
 */
namespace DORSAZA.HostAddInViews
{
    using System.Windows.Forms.Integration;

    public interface IAddInControl
    {
        void Play(string[] mrlList, string[] options, bool flagAutoPlay, bool flagPS);

        void Play(string[] mrlList, string[] options);

        void Play();

        void Stop();

        void Pause();

        void FastForward();

        void Rewind();

        void Fast();

        void Slower();

        void SnapShot(string file, uint width, uint height);

        int Speed { get; }

        float Rate { get; set; }

        int Position { get; set; }

        long Length { get; }

        string Title { get; set; }

        ElementHost GetControl();
    }
}
