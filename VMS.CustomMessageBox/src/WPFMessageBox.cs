using System.Windows;

namespace VMS.CustomMessageBox.WPFControls
{
    /// <summary>
    /// Buttons a WPFMessageBox shows.
    /// </summary>
    public enum WPFMessageBoxButtons
    {
        Ok,
        YesNo
    }

    /// <summary>
    /// Icon a WPFMessageBox shows.
    /// </summary>
    public enum WPFMessageBoxImage
    {
        Warning,
        Information
    }

    /// <summary>
    /// The button the user pressed.
    /// </summary>
    public enum WPFMessageBoxResult
    {
        Ok,
        Yes,
        No
    }

    /// <summary>
    /// Plain WPF message box of the suite: title, text, buttons and icon.
    /// </summary>
    public static class WPFMessageBox
    {
        /// <summary>
        /// Shows the box modally and returns the button pressed; closing a Yes/No box counts as No.
        /// </summary>
        /// <param name="title">Title of the box</param>
        /// <param name="text">Message text</param>
        /// <param name="buttons">Buttons shown</param>
        /// <param name="image">Icon shown</param>
        /// <returns>The button pressed</returns>
        public static WPFMessageBoxResult Show(string title, string text, WPFMessageBoxButtons buttons, WPFMessageBoxImage image)
        {
            MessageBoxResult result = MessageBox.Show(text, title,
                buttons == WPFMessageBoxButtons.YesNo ? MessageBoxButton.YesNo : MessageBoxButton.OK,
                image == WPFMessageBoxImage.Warning ? MessageBoxImage.Warning : MessageBoxImage.Information);

            if (buttons == WPFMessageBoxButtons.Ok)
            {
                return WPFMessageBoxResult.Ok;
            }
            return result == MessageBoxResult.Yes ? WPFMessageBoxResult.Yes : WPFMessageBoxResult.No;
        }
    }
}
