/*
 * Draws either a month of days or a year of months as cells in a UniformGrid taken from the
 * control template, and lets the user page back and forward, pick dates and switch between the two
 * views. Changes to CurrentDate and ShowType reach static property-changed callbacks, which call
 * UpdateShowType or UpdateCurrentDate. Those clear the grid and build one QCalendarItem per cell
 * from the matching data template, then run UpdateBlockoutMode again. Every cell's mouse-down goes
 * through one handler, which picks day or month selection from ShowType; choosing a month sets
 * CurrentDate and returns to the day view. Template parts are found in OnApplyTemplate, and the
 * property callbacks and the blockout and today updates return early until the grid fields are
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace RemoteBackupCommon.UI
{
    /// <summary>
    /// The visual tree comes from the style keyed on this type. The template must contain the PART_
    /// elements read in OnApplyTemplate, since PART_DatePrevious, PART_DateNext, PART_ShowDate and
    /// PART_Header have handlers attached with no null check.
    /// </summary>
    public class QCalendar : System.Windows.Controls.Control
    {
        /// <summary>
        /// These identifiers are assigned once, in the static constructor below, which is also
        /// where defaults and change callbacks are attached.
        /// </summary>
        public static DependencyProperty CurrentDateProperty;
        public static DependencyProperty ShowTypeProperty;
        public static DependencyProperty ItemTemplaye_DayProperty;
        public static DependencyProperty ItemTemplaye_MonthProperty;
        public static DependencyProperty ItemContainStyleProperty;
        public static DependencyProperty SelectModeProperty;
        /// <summary>
        /// Raised by the cell click handlers when a selection is made. It carries only
        /// RoutedEventArgs, so handlers must read CurrentDate to learn the date.
        /// </summary>
        public static readonly RoutedEvent CurrentDateChangeEvent;
        public static DependencyProperty DatePreviousVisibleProperty;
        public static DependencyProperty DateNextVisibleProperty;
        public static DependencyProperty ItemTemplate_ShowDateProperty;
        public static DependencyProperty IsShowTodayProperty;

        public static DependencyProperty BlockoutModeProperty;

        static QCalendar()
        {
            // Makes the control look up its default style by its own type, so a style for
            // QCalendar must exist in the theme resources or no template parts are found.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(QCalendar), new FrameworkPropertyMetadata(typeof(QCalendar)));

            #region CurrentDate
            // The default DateTime.Now is read once, when the static constructor runs. Every
            // instance that never sets CurrentDate starts from that same moment, including its
            // time of day.
            CurrentDateProperty = DependencyProperty.Register(
                name: "CurrentDate",
                propertyType: typeof(DateTime),
                ownerType: typeof(QCalendar),
                typeMetadata: new PropertyMetadata(DateTime.Now, CurrentDatePropertyChange));
            #endregion

            #region ShowType
            // Day is the default view; the callback rebuilds the column headers and the cells.
            ShowTypeProperty = DependencyProperty.Register(
                name: "ShowType",
                propertyType: typeof(ShowTypes),
                ownerType: typeof(QCalendar),
                typeMetadata: new PropertyMetadata(ShowTypes.Day, ShowTypePropertyChange));
            #endregion

            #region ItemTemplaye_Day
            ItemTemplaye_DayProperty = DependencyProperty.Register(
                name: "ItemTemplaye_Day",
                propertyType: typeof(DataTemplate),
                ownerType: typeof(QCalendar));
            #endregion

            #region ItemTemplaye_Month
            ItemTemplaye_MonthProperty = DependencyProperty.Register(
                name: "ItemTemplaye_Month",
                propertyType: typeof(DataTemplate),
                ownerType: typeof(QCalendar));
            #endregion

            #region ItemContainStyle
            ItemContainStyleProperty = DependencyProperty.Register(
                name: "ItemContainStyle",
                propertyType: typeof(Style),
                ownerType: typeof(QCalendar));
            #endregion

            #region SelectMode
            // No default is given, so the value is the enum's zero member, SelectionMode.Single.
            SelectModeProperty = DependencyProperty.Register(
                name: "SelectMode",
                propertyType: typeof(SelectionMode),
                ownerType: typeof(QCalendar));
            #endregion

            #region Events
            // The registered name matches the CLR event declared below. Bubble routing lets an
            // ancestor element handle it.
            CurrentDateChangeEvent = EventManager.RegisterRoutedEvent(
                name: "OnCurrentDateChange",
                routingStrategy: RoutingStrategy.Bubble,
                handlerType: typeof(RoutedEventHandler),
                ownerType: typeof(QCalendar));
            #endregion

            #region DatePreviousVisible
            DatePreviousVisibleProperty = DependencyProperty.Register(
                name: "DatePreviousVisible",
                propertyType: typeof(Visibility),
                ownerType: typeof(QCalendar),
                typeMetadata: new PropertyMetadata(Visibility.Visible));
            #endregion

            #region DateNextVisible
            DateNextVisibleProperty = DependencyProperty.Register(
                name: "DateNextVisible",
                propertyType: typeof(Visibility),
                ownerType: typeof(QCalendar),
                typeMetadata: new PropertyMetadata(Visibility.Visible));
            #endregion

            #region ItemTemplate_ShowDate
            ItemTemplate_ShowDateProperty = DependencyProperty.Register(
                name: "ItemTemplate_ShowDate",
                propertyType: typeof(DataTemplate),
                ownerType: typeof(QCalendar));
            #endregion

            #region IsShowToday
            // Defaults to true. Its callback re-marks the today cell without rebuilding the grid.
            IsShowTodayProperty = DependencyProperty.Register(
                        name: "IsShowToday",
                        propertyType: typeof(bool),
                        ownerType: typeof(QCalendar),
                        typeMetadata: new PropertyMetadata(true, IsShowTodayPropertyChange));
            #endregion

            #region BlockoutMode
            // With the default None, UpdateBlockoutMode enables every cell.
            BlockoutModeProperty = DependencyProperty.Register(
                        name: "BlockoutMode",
                        propertyType: typeof(BlockoutModes),
                        ownerType: typeof(QCalendar),
                        typeMetadata: new PropertyMetadata(BlockoutModes.None,
                            BlockoutModePropertyChange));
            #endregion
        }

        #region Object
        [Category("QCalendar")]
        public DataTemplate ItemTemplate_ShowDate
        {
            get { return (DataTemplate)GetValue(ItemTemplate_ShowDateProperty); }
            set { SetValue(ItemTemplate_ShowDateProperty, value); }
        }

        [Category("QCalendar")]
        public Visibility DatePreviousVisible
        {
            get { return (Visibility)GetValue(DatePreviousVisibleProperty); }
            set { SetValue(DatePreviousVisibleProperty, value); }
        }

        [Category("QCalendar")]
        public Visibility DateNextVisible
        {
            get { return (Visibility)GetValue(DateNextVisibleProperty); }
            set { SetValue(DateNextVisibleProperty, value); }
        }

        /// <summary>
        /// CLR wrapper that adds and removes handlers on the routed event, so it can be handled
        /// from XAML or code.
        /// </summary>
        public event RoutedEventHandler OnCurrentDateChange
        {
            add { this.AddHandler(CurrentDateChangeEvent, value); }
            remove { this.RemoveHandler(CurrentDateChangeEvent, value); }
        }

        [Category("QCalendar")]
        public SelectionMode SelectMode
        {
            get { return (SelectionMode)GetValue(SelectModeProperty); }
            set { SetValue(SelectModeProperty, value); }
        }

        /// <summary>
        /// LoadContent is called on this template once per day cell. With no template, AddCell_Day
        /// traces the exception and skips the cell, while InsertCell_Day lets it escape.
        /// </summary>
        public DataTemplate ItemTemplaye_Day
        {
            get { return (DataTemplate)GetValue(ItemTemplaye_DayProperty); }
            set { SetValue(ItemTemplaye_DayProperty, value); }
        }

        public DataTemplate ItemTemplaye_Month
        {
            get { return (DataTemplate)GetValue(ItemTemplaye_MonthProperty); }
            set { SetValue(ItemTemplaye_MonthProperty, value); }
        }

        /// <summary>
        /// Applied to every QCalendarItem created, in both the day and month views.
        /// </summary>
        public Style ItemContainStyle
        {
            get { return (Style)GetValue(ItemContainStyleProperty); }
            set { SetValue(ItemContainStyleProperty, value); }
        }

        [Category("QCalendar")]
        public DateTime CurrentDate
        {
            get { return (DateTime)GetValue(CurrentDateProperty); }
            set { SetValue(CurrentDateProperty, value); }
        }

        /// <summary>
        /// Rebuilds only once both template grids exist. The day view rebuilds on every change,
        /// even to another day in the same month. The month view rebuilds only when the year
        /// changes: going from March to July of one year keeps the twelve cells, but moving into
        /// the next year rebuilds them. The year view does nothing.
        /// </summary>
        private static void CurrentDatePropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            QCalendar qCalendar = (QCalendar)obj;
            if ((qCalendar != null) && qCalendar.m_RootCellName != null && qCalendar.m_RootPanel != null)
            {
                DateTime oldDate = (DateTime)args.OldValue;
                DateTime newDate = (DateTime)args.NewValue;
                switch (qCalendar.ShowType)
                {
                    case ShowTypes.Year:
                        break;
                    case ShowTypes.Day:
                        qCalendar.UpdateCurrentDate();
                        break;
                    case ShowTypes.Month:
                        // The twelve month cells depend only on the year, so a change within the
                        // same year keeps them as they are.
                        if (newDate.Year != oldDate.Year)
                        {
                            qCalendar.UpdateCurrentDate();
                        }
                        break;
                }
            }
        }

        [Category("QCalendar")]
        public ShowTypes ShowType
        {
            get { return (ShowTypes)GetValue(ShowTypeProperty); }
            set { SetValue(ShowTypeProperty, value); }
        }

        /// <summary>
        /// Header row and cells both depend on the view, so the rebuild goes through UpdateShowType
        /// and not only UpdateCurrentDate.
        /// </summary>
        private static void ShowTypePropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            QCalendar qCalendar = (QCalendar)obj;
            if ((qCalendar != null) && qCalendar.m_RootCellName != null && qCalendar.m_RootPanel != null)
            {
                qCalendar.UpdateShowType();
            }
        }

        [Category("QCalendar")]
        public bool IsShowToday
        {
            get { return (bool)GetValue(IsShowTodayProperty); }
            set { SetValue(IsShowTodayProperty, value); }
        }

        /// <summary>
        /// No template check here, because UpdateIsShowToday returns early by itself while the grid
        /// is null.
        /// </summary>
        private static void IsShowTodayPropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            QCalendar qCalendar = (QCalendar)obj;
            if (qCalendar != null)
            {
                qCalendar.UpdateIsShowToday();
            }
        }

        /// <summary>
        /// Normal disables cells that match a blockout entry and enables the rest. Invert enables
        /// only the matching cells and disables the rest. None enables all.
        /// </summary>
        public enum BlockoutModes
        {
            None,
            Normal,
            Invert
        }

        [Category("QCalendar")]
        public BlockoutModes BlockoutMode
        {
            get { return (BlockoutModes)GetValue(BlockoutModeProperty); }
            set { SetValue(BlockoutModeProperty, value); }
        }

        private static void BlockoutModePropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            QCalendar qCalendar = (QCalendar)obj;
            if (qCalendar != null)
            {
                qCalendar.UpdateBlockoutMode();
            }
        }
        #endregion;

        /// <summary>
        /// Raised only for a mouse-down whose original source is the header border itself, not one
        /// of its children.
        /// </summary>
        public delegate void HeaderMouseDownDelegate();

        public event HeaderMouseDownDelegate OnHeaderMouseDown;

        /// <summary>
        /// The list is created in the constructor and given this control, so it exists before the
        /// template is applied.
        /// </summary>
        public QCalendar_BlockoutList Blockouts
        {
            get { return m_Blockouts; }
        }

        /// <summary>
        /// Both lists exist before OnApplyTemplate, whose first build adds to m_SelectedList.
        /// </summary>
        public QCalendar()
        {
            m_Blockouts = new QCalendar_BlockoutList(this);
            m_SelectedList = new List<QCalendarItem>();
        }

        /// <summary>
        /// Changes only IsEnabled on the existing cells and never rebuilds them. It must therefore
        /// run again after each rebuild, which UpdateCurrentDate and OnApplyTemplate do. A cell
        /// matches a blockout when any entry falls on its day in the day view, or anywhere in its
        /// month in the month view.
        /// </summary>
        public void UpdateBlockoutMode()
        {
            if (m_RootPanel == null)
            {
                return;
            }
            switch (BlockoutMode)
            {
                case BlockoutModes.None:
                    foreach (FrameworkElement item in m_RootPanel.Children)
                    {
                        item.IsEnabled = true;
                    }
                    break;
                case BlockoutModes.Normal:
                case BlockoutModes.Invert:
                    {
                        foreach (FrameworkElement item in m_RootPanel.Children)
                        {
                            // Children whose DataContext is not a DateTime keep their current
                            // enabled state.
                            if (item.DataContext is DateTime)
                            {
                                int count;
                                // The year view has no case here, so its cells keep whatever
                                // IsEnabled they already had.
                                switch (ShowType)
                                {
                                    case ShowTypes.Day:
                                        {
                                            DateTime date = (DateTime)item.DataContext;
                                            // An entry matches only when its Date equals the
                                            // cell's midnight, so an entry that carries a time of
                                            // day does not match here. The month case below
                                            // compares only year and month.
                                            count = m_Blockouts.Count(x => x.Date == date.Date);
                                            if (count > 0)
                                            {
                                                item.IsEnabled = BlockoutMode == BlockoutModes.Invert;
                                            }
                                            else
                                            {
                                                item.IsEnabled = BlockoutMode == BlockoutModes.Normal;
                                            }
                                        }
                                        break;
                                    case ShowTypes.Month:
                                        {
                                            DateTime date = (DateTime)item.DataContext;
                                            // Any entry in the same year and month counts. For
                                            // example, one entry on the 15th of April makes the
                                            // April cell's count 1.
                                            count = m_Blockouts.Count(x => x.Date.Date.Year == date.Date.Year
                                                & x.Date.Date.Month == date.Date.Month);
                                            if (count > 0)
                                            {
                                                item.IsEnabled = BlockoutMode == BlockoutModes.Invert;
                                            }
                                            else
                                            {
                                                item.IsEnabled = BlockoutMode == BlockoutModes.Normal;
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears every cell's today flag, then sets it on the first cell whose date equals the
        /// local date. The loop stops at that first match. Every child is cast to QCalendarItem and
        /// its DataContext to DateTime.
        /// </summary>
        private void UpdateIsShowToday()
        {
            if (m_RootPanel == null)
            {
                return;
            }
            foreach (QCalendarItem item in m_RootPanel.Children)
            {
                item.IsToday = false;
            }
            if (IsShowToday)
            {
                foreach (QCalendarItem item in m_RootPanel.Children)
                {
                    DateTime dt = (DateTime)item.DataContext;
                    if (dt == DateTime.Now.Date)
                    {
                        item.IsToday = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The order matters. The grids are found first and built at once, then the navigation
        /// parts are wired, and blockouts are applied last to the cells just built.
        /// </summary>
        public override void OnApplyTemplate()
        {
            #region Layout
            m_Layout = GetTemplateChild("PART_Layout") as Grid;
            #endregion

            #region Attributre
            //Root
            m_RootPanel = GetTemplateChild("PART_Root") as UniformGrid;
            m_RootCellName = GetTemplateChild("PART_RootCellName") as UniformGrid;

            // The property callbacks skipped their rebuilds while the grids were null, so the
            // first build happens here. PART_RootCellName must exist, since the day view fills it
            // without a null check.
            UpdateShowType();
            #endregion

            #region Attributre - DatePrevious
            m_DatePrevious = GetTemplateChild("PART_DatePrevious") as FrameworkElement;
            // Steps back one month in the day view and one year in the month view.
            m_DatePrevious.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(m_DatePrevious_PreviewMouseLeftButtonUp);
            #endregion
            #region Attributre - DateNext
            m_DateNext = GetTemplateChild("PART_DateNext") as FrameworkElement;
            m_DateNext.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(m_DateNext_PreviewMouseLeftButtonUp);
            #endregion
            #region Attributre - ShowDate
            m_ShowDate = GetTemplateChild("PART_ShowDate") as FrameworkElement;
            // A boxed copy of CurrentDate as it is when the template is applied.
            m_ShowDate.DataContext = CurrentDate;
            // Clicking the shown date switches to the month view.
            m_ShowDate.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(m_ShowDate_PreviewMouseLeftButtonUp);
            #endregion

            #region Attribirte - Header
            m_Header = GetTemplateChild("PART_Header") as Border;
            // MouseDown bubbles up from the header's children, so the handler filters on
            // OriginalSource.
            m_Header.MouseDown += new MouseButtonEventHandler(m_Header_MouseDown);
            #endregion

            base.OnApplyTemplate();

            // Runs after the grid was built above, so the first cells get their enabled state.
            UpdateBlockoutMode();
        }

        void m_Header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource == m_Header && OnHeaderMouseDown != null)
            {
                OnHeaderMouseDown();
            }
        }

        #region Property
        private UniformGrid m_RootPanel;
        private UniformGrid m_RootCellName;
        private List<QCalendarItem> m_SelectedList;
        private FrameworkElement m_DatePrevious;
        private FrameworkElement m_DateNext;
        private FrameworkElement m_ShowDate;
        private Grid m_Layout;
        private Border m_Header;
        private QCalendar_BlockoutList m_Blockouts;
        #endregion

        #region Method
        /// <summary>
        /// Only a mouse-up that reports a click count of one pages the calendar.
        /// </summary>
        private void m_DateNext_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                UpdateDateNext();
            }
        }

        private void m_DatePrevious_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                UpdateDatePrevious();
            }

        }

        private void m_ShowDate_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                ShowType = ShowTypes.Month;
            }
        }

        /// <summary>
        /// AddMonths clamps the day to the target month's length. For example, March 31 steps back
        /// to February 28 or 29, and stepping forward again gives March 28, not 31. The year view
        /// does not move.
        /// </summary>
        private void UpdateDatePrevious()
        {
            switch (ShowType)
            {
                case ShowTypes.Day:
                    CurrentDate = CurrentDate.AddMonths(-1);
                    break;
                case ShowTypes.Month:
                    CurrentDate = CurrentDate.AddYears(-1);
                    break;
            }
        }

        /// <summary>
        /// AddMonths clamps the day in the same way as UpdateDatePrevious; January 31 steps forward
        /// to February 28 or 29. The year view does not move.
        /// </summary>
        private void UpdateDateNext()
        {
            switch (ShowType)
            {
                case ShowTypes.Day:
                    CurrentDate = CurrentDate.AddMonths(1);
                    break;
                case ShowTypes.Month:
                    CurrentDate = CurrentDate.AddYears(1);
                    break;
            }
        }

        /// <summary>
        /// Appends one day cell. If its date is CurrentDate's day, the cell is marked selected and
        /// recorded in m_SelectedList. An exception, for example from LoadContent, is written to
        /// trace output and the cell is not added.
        /// </summary>
        private void AddCell_Day(DateTime date)
        {
            try
            {
                DependencyObject content = ItemTemplaye_Day.LoadContent();
                QCalendarItem item = new QCalendarItem();
                item.Style = ItemContainStyle;
                item.DataContext = date;
                item.Content = content;
                item.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(element_PreviewMouseLeftButtonDown);
                m_RootPanel.Children.Add(item);

                // Cell dates are midnight while CurrentDate may carry a time of day, as its
                // DateTime.Now default does, so only the date parts are compared.
                if (date == CurrentDate.Date)
                {
                    item.IsSelected = true;
                    m_SelectedList.Add(item);
                }

                if (IsShowToday)
                {
                    if (date == DateTime.Now.Date)
                    {
                        item.IsToday = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Same as AddCell_Day, but it inserts at a given position: the leading days of the
        /// previous month, which are marked as today like any other cell.
        /// </summary>
        private void InsertCell_Day(int index, DateTime date)
        {
            // No try/catch here, so an exception from LoadContent goes up to
            // UpdateCurrentDate_Day.
            DependencyObject content = ItemTemplaye_Day.LoadContent();
            QCalendarItem item = new QCalendarItem();
            item.Style = ItemContainStyle;
            item.DataContext = date;
            item.Content = content;
            item.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(element_PreviewMouseLeftButtonDown);
            // Each insert pushes the current-month cells right. Inserting at indexes 0, 1, 2 and
            // so on, in date order, keeps the leading days in order.
            m_RootPanel.Children.Insert(index, item);

            if (date == CurrentDate.Date)
            {
                item.IsSelected = true;
                m_SelectedList.Add(item);
            }

            if (IsShowToday && date == DateTime.Now.Date)
            {
                item.IsToday = true;
            }
        }

        /// <summary>
        /// Single replaces the selection and sets CurrentDate. In the day view this rebuilds the
        /// whole grid through the property callback, so clicking a leading or trailing day shows
        /// that day's month. Multiple only marks the cell and raises the event. Extended raises the
        /// event first, then adds the cell when the left Ctrl key is down, selects a range when the
        /// left Shift key is down, and otherwise replaces the selection.
        /// </summary>
        private void SelectChange_Day(QCalendarItem item)
        {
            switch (SelectMode)
            {
                case SelectionMode.Single:
                    {
                        foreach (QCalendarItem calItem in m_SelectedList)
                        {
                            calItem.IsSelected = false;
                        }
                        m_SelectedList.Clear();
                        item.IsSelected = true;
                        m_SelectedList.Add(item);
                        DateTime newDate = (DateTime)item.DataContext;
                        // Clicking the day that is already current raises no event and causes no
                        // rebuild.
                        if (CurrentDate != newDate)
                        {
                            CurrentDate = newDate;
                            RaiseEvent(new RoutedEventArgs(CurrentDateChangeEvent));
                        }
                    }
                    break;
                case SelectionMode.Multiple:
                    item.IsSelected = true;
                    RaiseEvent(new RoutedEventArgs(CurrentDateChangeEvent));
                    break;
                case SelectionMode.Extended:
                    RaiseEvent(new RoutedEventArgs(CurrentDateChangeEvent));
                    if (Keyboard.IsKeyDown(Key.LeftCtrl))
                    {
                        item.IsSelected = true;
                        m_SelectedList.Add(item);
                    }
                    else if (Keyboard.IsKeyDown(Key.LeftShift))
                    {
                        // The range runs from the last selected cell up to the clicked one, or
                        // from the clicked one up to the first selected cell. For example, with
                        // the last selection at index 10, clicking index 14 selects indexes 10 to
                        // 14. A click between the first and last selections, or with nothing
                        // selected, changes nothing.
                        int index = m_RootPanel.Children.IndexOf(item);
                        int mIndex = 0;
                        int mIndex_2 = 0;
                        if (m_SelectedList.Count > 0)
                        {
                            mIndex = m_RootPanel.Children.IndexOf(m_SelectedList.Last());
                            mIndex_2 = m_RootPanel.Children.IndexOf(m_SelectedList.First());
                            if (index >= mIndex)
                            {
                                for (int i = mIndex; i < index + 1; i++)
                                {
                                    ((QCalendarItem)m_RootPanel.Children[i]).IsSelected = true;
                                    m_SelectedList.Add((QCalendarItem)m_RootPanel.Children[i]);
                                }
                                return;
                            }
                            else if (mIndex_2 > index)
                            {
                                for (int i = index; i < mIndex_2 + 1; i++)
                                {
                                    ((QCalendarItem)m_RootPanel.Children[i]).IsSelected = true;
                                    m_SelectedList.Add((QCalendarItem)m_RootPanel.Children[i]);
                                }
                                return;
                            }
                        }

                    }
                    else
                    {
                        foreach (QCalendarItem calItem in m_SelectedList)
                        {
                            calItem.IsSelected = false;
                        }
                        m_SelectedList.Clear();
                        item.IsSelected = true;
                        m_SelectedList.Add(item);
                    }
                    break;
            }
        }

        /// <summary>
        /// CurrentDate is set before the view changes, so the day grid that UpdateShowType builds
        /// is for the chosen month. In the month view the date change stays within the year and
        /// does not rebuild by itself. The month cell's date keeps the day number it was built
        /// with, so that day is selected in the new grid.
        /// </summary>
        private void SelectChange_Month(QCalendarItem item)
        {
            item.IsSelected = true;
            CurrentDate = (DateTime)item.DataContext;
            ShowType = ShowTypes.Day;
        }

        /// <summary>
        /// One handler serves every cell in both views. The sender is the clicked QCalendarItem,
        /// and its DataContext holds the cell's date.
        /// </summary>
        void element_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            QCalendarItem item = sender as QCalendarItem;
            switch (ShowType)
            {
                case ShowTypes.Day:
                    SelectChange_Day(item);
                    break;
                case ShowTypes.Month:
                    SelectChange_Month(item);
                    // Raised after SelectChange_Month has already switched to the day view, even
                    // when the chosen month was already current.
                    RaiseEvent(new RoutedEventArgs(CurrentDateChangeEvent));
                    break;
                case ShowTypes.Year:
                    break;
            }
        }

        /// <summary>
        /// Fills 42 cells, six rows of seven. The number of leading cells from the previous month
        /// is the DayOfWeek of the 1st, counted from Sunday as 0. For example, a 30-day month that
        /// starts on a Wednesday gets 3 leading cells, 30 current-month cells, and 42 - 30 - 3 = 9
        /// trailing cells from the next month.
        /// </summary>
        private void UpdateCurrentDate_Day()
        {
            int count = 42;
            int cMonth = CurrentDate.Month;
            DateTime idate = new DateTime(CurrentDate.Year, CurrentDate.Month, 1);
            int lastCount = (int)idate.DayOfWeek;
            // add current month data
            m_RootPanel.Children.Clear();
            while (idate.Month == cMonth)
            {
                AddCell_Day(idate);
                idate = idate.AddDays(1);
            }
            // Children holds only the current month's cells at this point, because the leading
            // cells are inserted afterwards.
            int addCount = count - m_RootPanel.Children.Count - lastCount;
            for (int i = 0; i < addCount; i++)
            {
                AddCell_Day(idate);
                idate = idate.AddDays(1);
            }

            // Starts again from the 1st and steps back lastCount days to reach the first leading
            // day.
            idate = new DateTime(CurrentDate.Year, CurrentDate.Month, 1);
            idate = idate.AddDays(-(lastCount));
            for (int i = 0; i < lastCount; i++)
            {
                InsertCell_Day(i, idate);
                idate = idate.AddDays(1);
            }
        }

        private void UpdateCurrentDate_Month()
        {
            // Keeps CurrentDate.Day so that choosing a month keeps the day; each cell is counted
            // from January, so AddMonths clamps it to that month's length only (31 becomes 30 in
            // April, 28 or 29 in February) and March is the 31st again.
            DateTime idate = new DateTime(CurrentDate.Year, 1, CurrentDate.Day);
            // i is fixed at the next year. Each pass builds the following cell as January of the
            // shown year plus the current cell's month number, so the months run January to
            // December. After December, adding 12 months reaches the next year and the loop ends,
            // which gives exactly twelve cells.
            for (int i = idate.Year + 1; idate.Year < i; idate = new DateTime(i - 1, 1, CurrentDate.Day).AddMonths(idate.Month))
            {
                DependencyObject content = ItemTemplaye_Month.LoadContent();
                QCalendarItem item = new QCalendarItem();
                item.Style = ItemContainStyle;
                item.DataContext = idate;
                item.Content = content;
                item.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(element_PreviewMouseLeftButtonDown);
                m_RootPanel.Children.Add(item);
                // Only the month of CurrentDate is marked selected.
                if (idate.Month == CurrentDate.Month)
                {
                    item.IsSelected = true;
                    m_SelectedList.Add(item);
                }
            }
        }

        /// <summary>
        /// In the year view the grid is left empty, because no builder runs. Blockouts are applied
        /// afterwards so the new cells get their enabled state.
        /// </summary>
        private void UpdateCurrentDate()
        {
            m_RootPanel.Children.Clear();
            switch (ShowType)
            {
                case ShowTypes.Day:
                    UpdateCurrentDate_Day();
                    break;
                case ShowTypes.Month:
                    UpdateCurrentDate_Month();
                    break;
            }

            UpdateBlockoutMode();
        }

        /// <summary>
        /// In the day view the headers come from the current UI culture's AbbreviatedDayNames,
        /// which always start with Sunday. That matches the Sunday-based offset in
        /// UpdateCurrentDate_Day, and the grid gets 7 columns. In the month and year views the
        /// headers are hidden and the grid gets 4 columns, so twelve months fill three rows. The
        /// cells are then rebuilt.
        /// </summary>
        private void UpdateShowType()
        {
            switch (ShowType)
            {
                case ShowTypes.Day:
                    #region ShowTypes.Day
                    m_RootCellName.Children.Clear();
                    DateTimeFormatInfo format = CultureInfo.CurrentUICulture.DateTimeFormat;
                    foreach (string cellName in format.AbbreviatedDayNames)
                    {
                        TextBlock textBlock = new TextBlock();
                        textBlock.Text = cellName;
                        textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                        m_RootCellName.Children.Add(textBlock);
                    }
                    m_RootCellName.Visibility = Visibility.Visible;
                    m_RootPanel.Columns = 7;
                    #endregion
                    break;
                case ShowTypes.Month:
                case ShowTypes.Year:
                    #region ShowTypes.Month
                    m_RootCellName.Visibility = Visibility.Collapsed;
                    m_RootCellName.Children.Clear();
                    m_RootPanel.Columns = 4;
                    #endregion
                    break;
            }

            UpdateCurrentDate();

            QCalendarItem m_ItemPrevious = new QCalendarItem();
        }
        #endregion

        /// <summary>
        /// Year has no cell builder, so selecting it leaves the grid empty with the header row
        /// hidden.
        /// </summary>
        public enum ShowTypes
        {
            Day,
            Month,
            Year
        }
    }
}
