/*
 * Adds click-to-sort to a ListView's grid columns. Once SetListView hooks the list, each header
 * click picks a direction and looks up a comparer by the header's text. It sets the comparer's
 * direction and installs it as the custom sort of the list's default collection view. It then
 * moves the SortAdorner from the previous header to the clicked one. Each sortable column needs a
 * SortComparer subclass registered in SortCompare under its header text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows;
using System.Diagnostics;

namespace WelbeVan
{
    public class CQGridViewColumnSortAdorner : Control
    {
        public static readonly DependencyProperty SortDirectionProperty;
        /// <summary>
        /// Overriding the default style key makes WPF look up a theme style keyed by this type
        /// rather than by Control.
        /// </summary>
        static CQGridViewColumnSortAdorner()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CQGridViewColumnSortAdorner),
                    new FrameworkPropertyMetadata(typeof(CQGridViewColumnSortAdorner)));

            SortDirectionProperty = DependencyProperty.Register("SortDirection", typeof(ListSortDirection), typeof(CQGridViewColumnSortAdorner));
        }

        public ListSortDirection SortDirection
        {
            get { return (ListSortDirection)GetValue(SortDirectionProperty); }
            set { SetValue(SortDirectionProperty, value); }
        }
    }


    public class CQListViewGridViewColumn
    {
        /// <summary>
        /// 綁定的listview
        /// </summary>
        private ListView m_ListView;

        /// <summary>
        /// Listview排序
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;

        /// <summary>
        /// listview排序方向
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        /// <summary>
        /// 排序名稱
        /// </summary>
        public Dictionary<string, string> SortName { set; get; }

        /// <summary>
        /// 比較類
        /// </summary>
        public Dictionary<string, SortComparer> SortCompare { set; get; }


        public CQListViewGridViewColumn()
        {
            SortName = new Dictionary<string, string>();
            SortCompare = new Dictionary<string, SortComparer>();
        }

        public void SetListView(ListView data)
        {
            m_ListView = data;
            // Header clicks arrive as bubbling ButtonBase.Click events, so this one handler on the
            // list receives the clicks of every column header.
            m_ListView.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(GridViewColumnHeaderClickedHandler));
        }

        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(m_ListView.ItemsSource);

            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(SortName[sortBy], direction);
            // lcv is null unless the default view is a ListCollectionView, which WPF creates for
            // IList sources.
            ListCollectionView lcv = dataView as ListCollectionView;
            // sortBy must be a key of both SortName and SortCompare. Direction is set before
            // CustomSort is assigned because assigning it triggers the re-sort that calls Compare.
            SortCompare[sortBy].Direction = direction;
            lcv.CustomSort = SortCompare[sortBy];
        }

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            // Padding headers fill the space after the last column and have no column, so they are
            // skipped.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                ListSortDirection direction;
                // Example: clicking Name three times gives ascending, descending, ascending;
                // clicking Date next gives ascending again, because a different header always
                // starts ascending.
                if (headerClicked != _lastHeaderClicked)
                {
                    direction = ListSortDirection.Ascending;
                }
                else
                {
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }
                // The column's header text is the key into both dictionaries, so the headers must
                // be plain strings.
                string header = headerClicked.Column.Header as string;
                Sort(header, direction);
                try
                {
                    // Only SortAdorner instances are removed from the previous header. Failures
                    // here are traced and do not stop the new indicator from being added.
                    if (_lastHeaderClicked != null)
                    {
                        AdornerLayer lastLayer = AdornerLayer.GetAdornerLayer(_lastHeaderClicked); // 將上次的排序標誌清除
                        Adorner[] adorners = lastLayer.GetAdorners(_lastHeaderClicked);// 獲取獲得當前指定
                        if (adorners != null)   // 如果adorner不为空的话 
                        {
                            foreach (var adorner in adorners)
                            {
                                if (adorner is SortAdorner)
                                {
                                    lastLayer.Remove(adorner); // 移除adorner 
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                // 设置当前的adorner
                CQGridViewColumnSortAdorner sort = new CQGridViewColumnSortAdorner();
                AdornerLayer.GetAdornerLayer(headerClicked).Add(new SortAdorner(headerClicked, direction));
                sort.SortDirection = direction;
                // Recorded after sorting so the next click on this same header toggles from this
                // direction.
                _lastHeaderClicked = headerClicked;
                _lastDirection = direction;
            }
        }
    }

    public abstract class SortComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Sort sets Direction just before installing the comparer, so Compare can read it to order
        /// ascending or descending.
        /// </summary>
        public abstract int Compare(object x, object y);
        public System.ComponentModel.ListSortDirection Direction;
    }
}
