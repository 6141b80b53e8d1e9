// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here):
// DateTimePickerExt, the date and time pickers of the schedule controls. Written on the plain
// System.Windows.Forms.DateTimePicker, which already has Value, ValueChanged, Format,
// CustomFormat, ShowUpDown, ShowCheckBox and the calendar colours; MinValue/MaxValue are its
// MinDate/MaxDate. The look-only settings (and the Calendar's, whose drop-down is the plain
// picker's own) are accepted and not used.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The month calendar of a DateTimePickerExt; holds the settings the designer gives it.
	/// </summary>
	public class MonthCalendarAdv : Control, ISupportInitialize
	{
		private Button _noneButton = new Button();
		private Button _todayButton = new Button();

		public MonthCalendarAdv()
		{
			Controls.Add(_todayButton);
			Controls.Add(_noneButton);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public Syncfusion.Windows.Forms.Grid.GridSelectionFlags AllowSelection
		{
			set { }
		}

		public CultureInfo Culture
		{
			set { }
		}

		public Font DayNamesFont
		{
			set { }
		}

		public Font DaysFont
		{
			set { }
		}

		public Syncfusion.Drawing.BrushInfo DaysHeaderInterior
		{
			set { }
		}

		public Color HeadForeColor
		{
			set { }
		}

		public DateTime MaxValue
		{
			set { }
		}

		public DateTime MinValue
		{
			set { }
		}

		public bool SizeToFit
		{
			set { }
		}

		public bool ThemedEnabledGrid
		{
			set { }
		}

		public Button NoneButton
		{
			get { return _noneButton; }
		}

		public Button TodayButton
		{
			get { return _todayButton; }
		}
	}

	public class DateTimePickerExt : DateTimePicker, ISupportInitialize
	{
		private MonthCalendarAdv _calendar = new MonthCalendarAdv();

		public DateTimePickerExt()
		{
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public MonthCalendarAdv Calendar
		{
			get { return _calendar; }
		}

		/// <summary>
		/// Earliest date; values before the plain picker's own limit are held at that limit.
		/// </summary>
		public DateTime MinValue
		{
			set { MinDate = (value < DateTimePicker.MinimumDateTime) ? DateTimePicker.MinimumDateTime : value; }
		}

		/// <summary>
		/// Latest date; the designer's 9999-12-31 is past the plain picker's limit and is held there.
		/// </summary>
		public DateTime MaxValue
		{
			set { MaxDate = (value > DateTimePicker.MaximumDateTime) ? DateTimePicker.MaximumDateTime : value; }
		}

		public Color BorderColor
		{
			set { }
		}

		public Size CalendarSize
		{
			set { }
		}

		public CultureInfo Culture
		{
			set { }
		}

		public bool CustomDrop
		{
			set { }
		}

		public Control CustomPopupWindow
		{
			set { }
		}

		public bool EnableNullDate
		{
			set { }
		}

		public ImageList MonthImageList
		{
			set { }
		}

		public string NullString
		{
			set { }
		}

		public bool ShowDropButton
		{
			set { }
		}

		public bool ThemedChildControls
		{
			set { }
		}

		public bool ThemesEnabled
		{
			set { }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_calendar.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
