using System.Windows;

namespace PlaybackSkin.UI
{
    /// <summary>
    /// Dialog that asks for a new play window. The caller sets ui_chnageprepost's DataContext to a
    /// ChangePrePostAlramUI and reads its PreTime and PostTime when ShowDialog returns true.
    /// </summary>
    public partial class Window_ChangePrePostTime : Window
    {
        public Window_ChangePrePostTime()
        {
            InitializeComponent();
        }

        private void button_ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
