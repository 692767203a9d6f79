/*
 * Adds click-to-sort to a WPF ListView whose columns are a GridView, and draws a small triangle
 * next to the header being sorted. CQListViewGridViewColumn listens for header clicks on the
 * ListView given to SetListView. Each click picks a direction and assigns the SortComparer
 * registered for that header text as the view's CustomSort. It then moves the SortAdorner arrow
 * from the previously clicked header to the one just clicked. SortName and SortCompare must both
 * have an entry for every header that can be clicked, or Sort throws KeyNotFoundException.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using WelbeVan;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Media;



namespace WelbeVan
{
    public abstract class SortComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Sort sets this field just before installing the comparer, so a subclass's Compare can
        /// read it to reverse its order.
        /// </summary>
        public ListSortDirection Direction;
        public abstract int Compare(object x, object y);
    }
    public class SortAdorner : Adorner
    {
        /// <summary>
        /// Both shapes fit a box 10 wide and 5 high: ascending draws a triangle pointing down, and
        /// descending one pointing up.
        /// </summary>
        private static readonly Geometry _AscGeometry =
            Geometry.Parse("M 0,0 L 10,0 L 5,5 Z");

        private static readonly Geometry _DescGeometry =
            Geometry.Parse("M 0,5 L 10,5 L 5,0 Z");

        public ListSortDirection Direction { get; private set; }

        public SortAdorner(UIElement element, ListSortDirection dir)
            : base(element)
        {
            this.Direction = dir;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            Size renderSize = this.AdornedElement.RenderSize;
            // Headers narrower than 20 units get no arrow.
            if (renderSize.Width < 20)
                return;
            var ahead = AdornedElement as GridViewColumnHeader;
            if (ahead != null)
            {
                string str = ahead.Column.Header as string;
                Typeface typeface = new Typeface(new FontFamily(ahead.FontFamily.Source),
                    ahead.FontStyle, ahead.FontWeight, ahead.FontStretch);

                FormattedText ft = new FormattedText(str,
                    new System.Globalization.CultureInfo("en-us"),
                    FlowDirection.LeftToRight, typeface, ahead.FontSize, System.Windows.Media.Brushes.Black, null);
                renderSize = new System.Windows.Size(ft.WidthIncludingTrailingWhitespace, ft.Height);


                // This places the arrow just right of the header text, assuming the text is
                // centred. For example, with a width of 100 and text 40 wide, x2 = (100 - 40) / 2
                // + 40 = 70, and the arrow starts at 72.
                double x2 = ActualWidth - renderSize.Width;
                x2 /= 2;
                x2 += renderSize.Width;

                // The clip stops the arrow from drawing past the header's right edge. The vertical
                // offset of (height - 5) / 2 centres the 5-unit-high triangle.
                drawingContext.PushClip(new RectangleGeometry(new Rect(new Point(0, 0), new Size(this.ActualWidth - 2, this.AdornedElement.RenderSize.Height))));
                drawingContext.PushTransform(new TranslateTransform(x2 + 2, (AdornedElement.RenderSize.Height - 5) / 2));

                drawingContext.DrawGeometry(System.Windows.Media.Brushes.Black, null,
                    (this.Direction == ListSortDirection.Ascending) ? _AscGeometry : _DescGeometry);

                drawingContext.Pop();
            }
        }
    }

    public class CQGridViewColumnSortAdorner : Control
    {
        static CQGridViewColumnSortAdorner()
        {
            // With this override, a theme style keyed to this type is used as the control's
            // default look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CQGridViewColumnSortAdorner),
                new FrameworkPropertyMetadata(typeof(CQGridViewColumnSortAdorner)));
        }

        public static readonly DependencyProperty SortDirectionProperty =
            DependencyProperty.Register("SortDirection", typeof(System.ComponentModel.ListSortDirection),
            typeof(CQGridViewColumnSortAdorner));

        public System.ComponentModel.ListSortDirection SortDirection
        {
            get { return (System.ComponentModel.ListSortDirection )GetValue(SortDirectionProperty); }
            set { SetValue (SortDirectionProperty, value ); }
        }
    }


    public class CQListViewGridViewColumn
    {
        public Dictionary<string, string> SortName { get; set; }                //key=    filter listview column header text,       
        /// <summary>
        /// Both dictionaries use the column header text as the key. Sort reads SortName only to
        /// build a SortDescription, while the actual ordering comes from SortCompare.
        /// </summary>
        public Dictionary<string, SortComparer> SortCompare { get; set; }             //  value=          sortName
        public CQListViewGridViewColumn()
        {
            this.SortName = new Dictionary<string, string>();
            this.SortCompare = new Dictionary<string, SortComparer>();
        }
        private ListView m_ListView;
        public void SetListView(ListView data)
        {
            m_ListView = data;
            // GridViewColumnHeader is a ButtonBase, so header clicks bubble up to this handler on
            // the ListView.
            m_ListView.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent,
                new RoutedEventHandler(this.GridViewColumnHeaderClickedHandler));
        }
        private void Sort(string sortBy, ListSortDirection direction)
        {
            System.ComponentModel.ICollectionView dataView = CollectionViewSource.GetDefaultView(m_ListView.ItemsSource);

            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(SortName[sortBy], direction);
            ListCollectionView lv = dataView as ListCollectionView;
            // Direction is set before the comparer is assigned, because assigning CustomSort makes
            // the ListCollectionView re-sort right away using that comparer.
            SortCompare[sortBy].Direction = direction;
            lv.CustomSort = SortCompare[sortBy];
        }
        GridViewColumnHeader _lastHeaderClicked = null;
        ListSortDirection _lastDirection = ListSortDirection.Ascending;
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // The Padding header is the filler to the right of the last column, so clicks on
                // it are ignored.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction = new ListSortDirection();//重要
                    // A new header always starts ascending, and clicking the same header again
                    // flips the direction. For example: A gives ascending, A again gives
                    // descending, then B gives ascending.
                    if (headerClicked != _lastHeaderClicked)
                        direction = ListSortDirection.Ascending;
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                            direction = ListSortDirection.Descending;
                        else
                            direction = ListSortDirection.Ascending;
                    }
                    string header = headerClicked.Column.Header as string;
                    Sort(header, direction);
                    try
                    {
                        // Any failure while removing the old arrow is only traced, so the new
                        // arrow is still added. When the same header is clicked twice, this step
                        // removes that header's own previous arrow.
                        if (_lastHeaderClicked != null)
                        {
                            AdornerLayer aly = AdornerLayer.GetAdornerLayer(_lastHeaderClicked);
                            var ads = aly.GetAdorners(_lastHeaderClicked);
                            if (ads != null)
                                foreach (Adorner ado in ads)
                                    if (ado is SortAdorner) aly.Remove(ado);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }

                    CQGridViewColumnSortAdorner adorner = new CQGridViewColumnSortAdorner();
                    AdornerLayer.GetAdornerLayer(headerClicked).Add(new SortAdorner(headerClicked, direction));
                    adorner.SortDirection = direction;

                    // These two values are what the next click compares against to decide whether
                    // to flip the direction.
                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }
    }
}
