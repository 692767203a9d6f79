// Stand-in for the Extended WPF Toolkit's BusyIndicator (assembly WPFToolkit.Extended), which no
// package source here serves: a content control that shows its content and, while IsBusy is set,
// takes no input and shows the wait cursor.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Wraps content that must not be used while work runs: set IsBusy (usually by binding) for
    /// the time of the work.
    /// </summary>
    public class BusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy",
            typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false, IsBusyChanged));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        private static void IsBusyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            BusyIndicator indicator = (BusyIndicator)obj;
            bool busy = (bool)args.NewValue;
            indicator.IsHitTestVisible = !busy;
            indicator.Cursor = busy ? Cursors.Wait : null;
        }
    }
}
