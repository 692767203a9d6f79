#region Using Directives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace MultiPlayBack.UI
{
	/// <summary>
	/// 選擇時間
	/// </summary>
	public partial class Window_GotoDateTime : Window
	{

		/// <summary>
		/// Dialog for choosing a date and time to jump to; the caller reads IsChange and
		/// CurrentDateTime after it closes.
		/// </summary>
		public Window_GotoDateTime()
		{
			this.InitializeComponent();
		}


		/// <summary>
		/// Set true only when the confirm button picks a value different from CurrentDateTime; the
		/// dialog never resets it to false.
		/// </summary>
		public bool IsChange { get; set; }

		public DateTime CurrentDateTime { get; set; }

		private bool m_IsClosing;

		protected override void OnClosing(CancelEventArgs e)
		{
			this.m_IsClosing = true;
			base.OnClosing(e);
		}
	

		#region EVENT

		/// <summary>
		/// Clicking outside the dialog closes it without applying the picked value.
		/// </summary>
		private void Window_Deactivated(object sender, EventArgs e)
		{
           // 關閉視窗
			if (this.m_IsClosing)
				return;
			this.Close();
		}


		private void button_setdatetime_Click(object sender, RoutedEventArgs e)
		{
			// Date parts come from the calendar and time parts, milliseconds included, from the time
			// selector, so confirming without edits gives back CurrentDateTime unchanged.
			DateTime dt = new DateTime(calendar_date.CurrentDate.Year, calendar_date.CurrentDate.Month, calendar_date.CurrentDate.Day
				, timeselect_time.CurrentTime.Hour, timeselect_time.CurrentTime.Minute, timeselect_time.CurrentTime.Second, timeselect_time.CurrentTime.Millisecond);

            // 如果與原本的時間不一樣，更新時間，設定為已改變
			if (dt != this.CurrentDateTime)
			{
				this.IsChange = true;
				this.CurrentDateTime = dt;
			}

            // 視窗關閉
			this.Close();
		}


		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            // 設定時間
			calendar_date.CurrentDate = this.CurrentDateTime;
			// Both controls start from the same CurrentDateTime, so confirming without edits
			// leaves IsChange untouched.
			timeselect_time.CurrentTime = this.CurrentDateTime;
		}

		#endregion


		/// <summary>
		/// 設定視窗位置，讓使用者可以拖拉
		/// </summary>
		private void calendar_date_OnHeaderMouseDown()
		{
			this.DragMove();
		}

	}
}
