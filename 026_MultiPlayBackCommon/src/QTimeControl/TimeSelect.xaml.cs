/*
 * A WPF user control that edits the hour, minute and second of a DateTime held in the CurrentTime
 * dependency property, using three text boxes. Every change to CurrentTime runs the property
 * callback, which rewrites the boxes through UpdateCurrentTime. Key presses are filtered to digits
 * and editing keys, and a digit is rejected when it would push the focused field past its limit.
 * Typed text is committed to CurrentTime when a box loses focus, while the mouse wheel and the
 * repeat buttons shift the time by one unit. Two private fields are shared: m_SelectCell, set when
 * a box gains focus, chooses which unit the range check and one pair of buttons act on, and
 * m_Noupdate makes the callback skip the single refresh that follows a commit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace QTimeControl
{
    /// <summary>
    /// 时间选择控件
    /// </summary>
    public partial class TimeSelect : UserControl
    {
        /// <summary>
        /// 当前时间
        /// </summary>
        public static DependencyProperty CurrentTimeProperty;
        /// <summary>
        /// 依赖属性初始化
        /// </summary>
        static TimeSelect()
        {
            // The DateTime.Now default is evaluated once, when the static constructor runs, so
            // every instance shares the same default moment. The callback is not raised for that
            // default value.
            CurrentTimeProperty = DependencyProperty.Register("CurrentTime", typeof(DateTime), typeof(TimeSelect),
                new PropertyMetadata(DateTime.Now, new PropertyChangedCallback(CurrentTimePropertyChange)));
        }

        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime CurrentTime
        {
            get { return (DateTime)GetValue(CurrentTimeProperty); }
            set { SetValue(CurrentTimeProperty, value); }
        }

        /// <summary>
        /// 当前时间属性改变事件
        /// </summary>
        /// <param name="obj">控件</param>
        /// <param name="args">参数</param>
        private static void CurrentTimePropertyChange(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The callback is static and registered for TimeSelect, so the cast only guards
            // against being handed some other object.
            TimeSelect timeselect = obj as TimeSelect;
            if (timeselect != null)
                timeselect.UpdateCurrentTime();
        }

        public TimeSelect()
        {
            // InitializeComponent creates textbox_hour, textbox_min and textbox_sec, which
            // UpdateCurrentTime writes to. The boxes show the current time only after CurrentTime
            // is assigned.
            InitializeComponent();
            // While no box has focus the cell stays None, so the focus-based buttons do nothing
            // and the key filter performs no range check.
            m_SelectCell = SelectCells.None;
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        private void UpdateCurrentTime()
        {
            //防止当CurrentTime依赖组件改变之后发生所有相关联的改变，而只改变一次
            if (m_Noupdate == true)
            {
                // The flag is cleared as it is consumed, so only the one refresh right after a
                // commit is skipped; the Check methods rewrite their own box afterwards.
                m_Noupdate = false;
                return;
            }
            // The "d2" format pads to two digits, so a minute of 7 is shown as "07".
            textbox_hour.Text = CurrentTime.Hour.ToString("d2");
            textbox_min.Text = CurrentTime.Minute.ToString("d2");
            textbox_sec.Text = CurrentTime.Second.ToString("d2");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 控件内部实现
        /// </summary>
        private enum SelectCells
        {
            None = 0,
            Hour,
            Min,
            Second,
        }
        /// <summary>
        /// This records which box last gained focus, and it is not reset when that box loses focus.
        /// </summary>
        private SelectCells m_SelectCell;
        /// <summary>
        /// 在输入框中输入数字之前触发判断并格式化正确输入
        /// </summary>
        private void textbox_check_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The filter runs on PreviewKeyDown, before the text box inserts the character, so
            // setting Handled discards the key.
            TextBox comm = sender as TextBox;
            if (comm != null)
            {
                int result = -1;
                if (CheckInput(e.Key, out result))
                {
                    // Editing keys come back from CheckInput as -1 and pass through without any
                    // range check.
                    if (result != -1)
                    {
                        int check = 0;
                        // The prospective text is built by replacing the current selection with
                        // the digit. For example, with "2" in the hour box and the caret at the
                        // end, typing 5 gives "25", which is above 23, so the key is discarded.
                        if (int.TryParse(comm.Text.Remove(comm.SelectionStart, comm.SelectionLength).Insert(comm.SelectionStart, result.ToString()), out check))
                        {
                            // The limit follows the focused cell: 23 for hours, 59 for minutes and
                            // seconds, and no check when the cell is None.
                            switch (m_SelectCell)
                            {
                                case SelectCells.Hour:
                                    if (check > 23)
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                                case SelectCells.Min:
                                case SelectCells.Second:
                                    if (check > 59)
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // Any key outside CheckInput's list, such as Tab or a letter, is discarded.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 检查输入的合法性,数字和方向键
        /// </summary>
        /// <param name="data">输入</param>
        /// <param name="num">输出数字，如果是方向键则会输出-1</param>
        /// <returns>返回是否合法输入了标志</returns>
        private bool CheckInput(Key data, out int num)
        {
            num = -1;
            bool check = true;
            switch (data)
            {
                case Key.Left:
                case Key.Right:
                case Key.Back:
                case Key.Delete:
                    break;
                case Key.D0:
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                case Key.NumPad0:
                case Key.NumPad1:
                case Key.NumPad2:
                case Key.NumPad3:
                case Key.NumPad4:
                case Key.NumPad5:
                case Key.NumPad6:
                case Key.NumPad7:
                case Key.NumPad8:
                case Key.NumPad9:
                    // The key name ends in its digit, so "D7" or "NumPad7" is cut down to its last
                    // character "7" and parsed into num.
                    string t = data.ToString();
                    t = t.Remove(0, t.Length - 1);
                    int getnum;
                    if (int.TryParse(t, out getnum))
                        num = getnum;
                    break;
                default:
                    check = false;
                    break;

            }
            return check;
        }

        /// <summary>
        /// 鼠标滚轮对应时钟增减
        /// </summary>
        private void textbox_hour_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is TextBox)
            {
                // Only the sign of Delta matters, so each wheel event moves one hour either way.
                // AddHours carries into the date, so 23:00 plus one hour becomes 00:00 of the next
                // day.
                CurrentTime = CurrentTime.AddHours(e.Delta > 0 ? 1 : -1);
            }
        }

        private void textbox_min_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is TextBox)
            {
                CurrentTime = CurrentTime.AddMinutes(e.Delta > 0 ? 1 : -1);
            }
        }

        private void textbox_sec_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is TextBox)
            {
                CurrentTime = CurrentTime.AddSeconds(e.Delta > 0 ? 1 : -1);
            }
        }
        /// <summary>
        /// 防止当CurrentTime依赖组件改变之后发生所有相关联的改变(最后应该只改变一次)
        /// </summary>
        private bool m_Noupdate = false;

        /// <summary>
        /// 检查修改小时.当失去焦点则检查文本框内容
        /// 将显示小时与值相关联
        /// </summary>
        private void CheckHour(TextBox tt)
        {
            // Out-of-range or unparsable text leaves CurrentTime unchanged, and the final line
            // restores the box from CurrentTime.
            int result;
            if (int.TryParse(tt.Text, out result))
            {
                if (result < 24)
                {
                    if (CurrentTime.Hour != result)
                    {
                        // The flag is set before the assignment, so the callback this assignment
                        // raises skips its refresh, and the box is rewritten below instead.
                        m_Noupdate = true;
                        // Shifting by the difference keeps the date, minutes and seconds
                        // unchanged. For example, 10:25:00 with 14 typed gives h = 4 and 14:25:00.
                        int h = result - CurrentTime.Hour;
                        CurrentTime = CurrentTime.AddHours(h);
                    }
                }
            }
            // This runs on every path, so accepted input is normalised to two digits (for example,
            // "5" becomes "05") and rejected input reverts.
            tt.Text = CurrentTime.Hour.ToString("d2");
        }

        /// <summary>
        /// 检查修改分钟.当失去焦点则检查文本框内容
        /// 将显示分钟与值相关联
        /// </summary>
        private void CheckMin(TextBox tt)
        {
            int result;
            if (int.TryParse(tt.Text, out result))
            {
                if (result < 60)
                {
                    if (CurrentTime.Minute != result)
                    {
                        m_Noupdate = true;
                        // For example, 08:50 with 05 typed gives -45, moving back to 08:05 within
                        // the same hour.
                        int h = result - CurrentTime.Minute;
                        CurrentTime = CurrentTime.AddMinutes(h);
                    }
                }
            }
            tt.Text = CurrentTime.Minute.ToString("d2");
        }

        /// <summary>
        /// 检查修改秒.当失去焦点则检查文本框内容
        /// 将显示秒与值相关联
        /// </summary>
        private void CheckSec(TextBox tt)
        {
            int result;
            if (int.TryParse(tt.Text, out result))
            {
                if (result < 60)
                {
                    if (CurrentTime.Second != result)
                    {
                        m_Noupdate = true;
                        int h = result - CurrentTime.Second;
                        CurrentTime = CurrentTime.AddSeconds(h);
                    }
                }
            }
            tt.Text = CurrentTime.Second.ToString("d2");
        }

        /// <summary>
        /// The Add calls throw when the result would fall outside the DateTime range. Here such
        /// exceptions are written to the trace and the box keeps its text.
        /// </summary>
        private void textbox_hour_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox text = sender as TextBox;
            if (text != null)
            {
                try
                {
                    CheckHour(text);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        private void textbox_min_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox text = sender as TextBox;
            if (text != null)
            {
                try
                {
                    CheckMin(text);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        private void textbox_sec_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox text = sender as TextBox;
            if (text != null)
            {
                try
                {
                    CheckSec(text);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                }
            }
        }

        private void textbox_hour_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus decides which unit the key filter limits and which unit repeatbutton_inc and
            // repeatbutton_dec adjust.
            m_SelectCell = SelectCells.Hour;
        }

        private void textbox_min_GotFocus(object sender, RoutedEventArgs e)
        {
            m_SelectCell = SelectCells.Min;
        }

        private void textbox_sec_GotFocus(object sender, RoutedEventArgs e)
        {
            m_SelectCell = SelectCells.Second;
        }

        /// <summary>
        /// 通过上下按钮寻找指定色时钟加减
        /// </summary>
        private void repeatbutton_inc_Click(object sender, RoutedEventArgs e)
        {
            // This pair of buttons acts on whichever box last had focus, and it does nothing while
            // the cell is None.
            switch (m_SelectCell)
            {
                case SelectCells.Hour:
                    CurrentTime = CurrentTime.AddHours(1);
                    break;
                case SelectCells.Min:
                    CurrentTime = CurrentTime.AddMinutes(1);
                    break;
                case SelectCells.Second:
                    CurrentTime = CurrentTime.AddSeconds(1);
                    break;
            }
        }

        private void repeatbutton_dec_Click(object sender, RoutedEventArgs e)
        {
            switch (m_SelectCell)
            {
                case SelectCells.Hour:
                    CurrentTime = CurrentTime.AddHours(-1);
                    break;
                case SelectCells.Min:
                    CurrentTime = CurrentTime.AddMinutes(-1);
                    break;
                case SelectCells.Second:
                    CurrentTime = CurrentTime.AddSeconds(-1);
                    break;
            }
        }

        private void QImageRepeatButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void repeatebutton_inc_Click(object sender, RoutedEventArgs e)
        {
            // This pair of buttons reads the unit from the sender's Tag ("hour", "min" or "sec")
            // instead of from focus. Any other Tag, or no Tag, changes nothing.
            FrameworkElement rpb = sender as FrameworkElement;
            if (rpb != null)
            {
                string t = rpb.Tag as string;
                if (!string.IsNullOrEmpty(t))
                {
                    switch (t)
                    {
                        case "hour":
                            CurrentTime = CurrentTime.AddHours(1);
                            break;
                        case "min":
                            CurrentTime = CurrentTime.AddMinutes(1);
                            break;
                        case "sec":
                            CurrentTime = CurrentTime.AddSeconds(1);
                            break;
                    }
                }
            }
        }

        private void repeatebutton_dec_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement rpb = sender as FrameworkElement;
            if (rpb != null)
            {
                string t = rpb.Tag as string;
                if (!string.IsNullOrEmpty(t))
                {
                    switch (t)
                    {
                        case "hour":
                            CurrentTime = CurrentTime.AddHours(-1);
                            break;
                        case "min":
                            CurrentTime = CurrentTime.AddMinutes(-1);
                            break;
                        case "sec":
                            CurrentTime = CurrentTime.AddSeconds(-1);
                            break;
                    }
                }
            }
        }
    }
}
