// Stand-in for the Extended WPF Toolkit's ChildWindow (assembly WPFToolkit.Extended), which no
// package source here serves: a window drawn inside its parent, hidden until Show and hidden again
// by Close, with a caption.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A message or progress box inside the screen: Show makes it visible, Close hides it.
    /// </summary>
    public class ChildWindow : HeaderedContentControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption",
            typeof(string), typeof(ChildWindow), new PropertyMetadata("", CaptionChanged));

        public ChildWindow()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>The title shown above the content.</summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Close()
        {
            Visibility = Visibility.Collapsed;
        }

        private static void CaptionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((ChildWindow)obj).Header = args.NewValue;
        }
    }
}
