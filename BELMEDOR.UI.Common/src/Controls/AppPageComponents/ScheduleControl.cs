/*
 * A WinForms panel that collects a report schedule: run now or later, and if later, either once at
 * a date and time or recurring daily, weekly or monthly at a time of day. The designer code builds
 * nested panels docked to the top. The radio-button handlers call AdjustPanelVisible and then
 * AdjustPanelHeights, so only the relevant sections show and the outer panel shrinks to fit them.
 * Callers read the choices through read-only properties that query the controls directly, so each
 * read reflects what the controls hold at that moment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	#region {ScheduleControl}

	/// <summary>
	/// Summary description for ScheduleControl.
	/// </summary>
	
	public class ScheduleControl : BELMEDOR.UI.Common.Controls.AppPageStandardPanel
	{
		#region { Member Variables }

		/// <summary>
		/// Both top-level radio buttons are added straight to this control, so they form one group
		/// and exactly one is checked; run now starts checked.
		/// </summary>
		protected System.Windows.Forms.RadioButton _runNowRadioButton;
		protected System.Windows.Forms.RadioButton _runLaterRadioButton;
		protected System.Windows.Forms.Panel _runLaterPanel;
			protected System.Windows.Forms.Panel _jobNamePanel;
				protected System.Windows.Forms.Label _jobNameLabel;
				protected System.Windows.Forms.TextBox _jobNameTextBox;
			protected System.Windows.Forms.Panel _whenToRunPanel;
				private System.Windows.Forms.Label _whenToRunTitleLabel;
				private LinePanel _linePanel1;
				/// <summary>
				/// Run once and run recurring share _whenToRunPanel, so checking one clears the
				/// other.
				/// </summary>
				protected System.Windows.Forms.RadioButton _runRecuringRadioButton;
				protected System.Windows.Forms.RadioButton _runOnceRadioButton;
			private LinePanel linePanel1;
				private System.Windows.Forms.Label _runDataTimeTitleLabel;
				protected System.Windows.Forms.Panel panel1;
			private LinePanel linePanel2;
				private System.Windows.Forms.Label label5;
		protected System.Windows.Forms.RadioButton _runWeeklyRadioButton;
			private LinePanel linePanel3;
			private LinePanel linePanel4;
			private System.Windows.Forms.Label label9;
			private Syncfusion.Windows.Forms.Tools.DateTimePickerExt dateTimePickerExt4;
			protected System.Windows.Forms.Label label8;
			private System.Windows.Forms.RadioButton radioButton3;
			private System.Windows.Forms.RadioButton radioButton4;
			protected System.Windows.Forms.Label label7;
			protected System.Windows.Forms.TextBox textBox2;
			private System.Windows.Forms.RadioButton radioButton5;
				private Syncfusion.Windows.Forms.Tools.DateTimePickerExt dateTimePickerExt3;
			protected System.Windows.Forms.Panel _recurringRangePanel;
			protected System.Windows.Forms.Panel _recuringPatternPanel;
		/// <summary>
		/// Uses a 24-hour "HH:mm" custom format with an up-down spinner and no drop button, so only
		/// its time part is meaningful.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.DateTimePickerExt _startTimePicker;
		protected System.Windows.Forms.Label _startTimeLabel;
		/// <summary>
		/// Uses the short date format and has EnableNullDate off, so its Value always holds a date.
		/// </summary>
		private Syncfusion.Windows.Forms.Tools.DateTimePickerExt _startDatePicker;
		protected System.Windows.Forms.Label _startDateLabel;
		protected System.Windows.Forms.Panel _runRecuringFreqPanel;
		protected System.Windows.Forms.RadioButton _runMonthlyRadioButton;
		/// <summary>
		/// Daily, weekly and monthly share _runRecuringFreqPanel as one radio group; daily starts
		/// checked.
		/// </summary>
		protected System.Windows.Forms.RadioButton _runDailyRadioButton;
			protected System.Windows.Forms.Panel _runOncePanel;

		protected System.Windows.Forms.Panel panel2;
		private Syncfusion.Windows.Forms.Tools.DateTimePickerExt _recuringTimePicker;
		protected System.Windows.Forms.Label _recuringTimeLabel;
		/// <summary>
		/// This panel and _recuringMonthlyPanel both dock Fill in the same area of the pattern
		/// panel, so their visibility must be kept exclusive.
		/// </summary>
		private System.Windows.Forms.Panel _runRecuringWeekdayPanel;
		private System.Windows.Forms.Panel _recuringMonthlyPanel;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Label label1;
		/// <summary>
		/// A DropDownList, so its text can only become one of its seven weekday names, or stay
		/// empty.
		/// </summary>
		private System.Windows.Forms.ComboBox _runMonthlySpecifyWeekday;
		private System.Windows.Forms.ComboBox _runMonthlySpecifyWeek;
		/// <summary>
		/// ReadOnly blocks typing, so only the arrows change the value, within the designer's 1 to
		/// 31.
		/// </summary>
		private System.Windows.Forms.NumericUpDown _runMonthlySpecifyDay;
		private System.Windows.Forms.RadioButton _runMonthlyBySpecificWeekdayRadioButton;
		private System.Windows.Forms.RadioButton _runMonthlyBySpecificDayRadioButton;
		protected System.Windows.Forms.CheckBox _runWeeklyTue;
		protected System.Windows.Forms.CheckBox _runWeeklyMon;
		protected System.Windows.Forms.CheckBox _runWeeklySun;
		protected System.Windows.Forms.CheckBox _runWeeklySat;
		protected System.Windows.Forms.CheckBox _runWeeklyFri;
		protected System.Windows.Forms.CheckBox _runWeeklyThu;
		protected System.Windows.Forms.CheckBox _runWeeklyWed;
		protected System.Windows.Forms.Label label3;

		#endregion

		#region { Public properties }

		/// <summary>
		/// The text box sits in a panel the designer hides, but getting and setting the text works
		/// whether or not it shows.
		/// </summary>
		public string JobName
		{
			get {return _jobNameTextBox.Text; }
			set {this._jobNameTextBox.Text = value; }
		}

		public bool RunNow
		{
			get {return this._runNowRadioButton.Checked; }
		}

		public bool RunLater
		{
			get {return this._runLaterRadioButton.Checked; }
		}

		/// <summary>
		/// Keeps its state even when RunNow is true, so a caller should check RunLater first.
		/// </summary>
		public bool RunOnce
		{
			get {return this._runOnceRadioButton.Checked; }
		}

		public bool RunRecuring
		{
			get {return this._runRecuringRadioButton.Checked; }
		}

		/// <summary>
		/// Date parts come from the date picker and time parts from a separate time picker, so a
		/// caller must combine both. A year of at most 9999 always fits in a short.
		/// </summary>
		public short RunOnceDateYear
		{
			get { DateTime d = this._startDatePicker.Value; return (short)d.Year; }
		}

		public short RunOnceDateMonth
		{
			get { DateTime d = this._startDatePicker.Value; return (short)d.Month; }
		}

		public short RunOnceDateDay
		{
			get { DateTime d = this._startDatePicker.Value; return (short)d.Day; }
		}

		/// <summary>
		/// The picker shows 24-hour time, so 14:05 gives an hour of 14 and a minute of 5.
		/// </summary>
		public short RunOnceTimeHour
		{
			get { DateTime d = this._startTimePicker.Value; return (short)d.Hour; }
		}

		public short RunOnceTimeMinute
		{
			get { DateTime d = this._startTimePicker.Value; return (short)d.Minute; }
		}

		/// <summary>
		/// Read from its own picker, separate from the run-once time picker, so the two times can
		/// differ.
		/// </summary>
		public short RunRecuringTimeHour
		{
			get { DateTime d = this._recuringTimePicker.Value; return (short)d.Hour; }
		}

		public short RunRecuringTimeMinute
		{
			get { DateTime d = this._recuringTimePicker.Value; return (short)d.Minute; }
		}

		public bool RunDaily
		{
			get {return this._runDailyRadioButton.Checked; }
		}

		public bool RunWeekly
		{
			get {return this._runWeeklyRadioButton.Checked; }
		}

		public bool RunMonthly
		{
			get {return this._runMonthlyRadioButton.Checked; }
		}

		/// <summary>
		/// Builds a bit set from the DayOfWeeks flags of the ticked boxes. With no box ticked, the
		/// result is 0.
		/// </summary>
		public int RunWeeklySelectedDays
		{
			get
			{
				int selectedDays = 0;
				if (_runWeeklySun.Checked) selectedDays = selectedDays | (int)DayOfWeeks.Sunday;
				if (_runWeeklyMon.Checked) selectedDays = selectedDays | (int)DayOfWeeks.Monday;
				if (_runWeeklyTue.Checked) selectedDays = selectedDays | (int)DayOfWeeks.Tuesday;
				if (_runWeeklyWed.Checked) selectedDays = selectedDays | (int)DayOfWeeks.Wednesday;
				if (_runWeeklyThu.Checked) selectedDays = selectedDays | (int)DayOfWeeks.Thursday;
				if (_runWeeklyFri.Checked) selectedDays = selectedDays | (int)DayOfWeeks.Friday;
				if (_runWeeklySat.Checked) selectedDays = selectedDays | (int)DayOfWeeks.Saturday;
				return selectedDays;
			}
		}

		/// <summary>
		/// The up-down control is limited to 1 through 31, so the result stays in that range.
		/// </summary>
		public int RunMonthlySpecificDay
		{
			get { return (int)this._runMonthlySpecifyDay.Value; }
		}

		/// <summary>
		/// Maps the combo text to a week number; "third" gives 3. Any text other than second, third
		/// or fourth, including "first", gives 1.
		/// </summary>
		public int RunMonthlySpecificWeek
		{
			get 
			{ 
				string savedWeek = this._runMonthlySpecifyWeek.Text;
				if (savedWeek == "fourth") return 4;
				if (savedWeek == "third") return 3;
				if (savedWeek == "second") return 2;
				return 1;
			}
		}

		/// <summary>
		/// Returns the System.DayOfWeek number of the chosen name, from Sunday 0 to Saturday 6;
		/// "Wednesday" gives 3. The Sunday test ORs in 0, so it leaves the value unchanged.
		/// </summary>
		public int RunMonthlySpecificWeekday
		{
			get 
			{ 
				System.DayOfWeek selectedDays = (DayOfWeek) 0;
				// If the text is empty, no test matches and the result is 0, the same number as
				// Sunday.
				string savedWeekday = this._runMonthlySpecifyWeekday.Text;
				if (savedWeekday == "Sunday") selectedDays = selectedDays | DayOfWeek.Sunday;
				if (savedWeekday == "Monday") selectedDays = selectedDays | DayOfWeek.Monday;
				if (savedWeekday == "Tuesday") selectedDays = selectedDays | DayOfWeek.Tuesday;
				if (savedWeekday == "Wednesday") selectedDays = selectedDays | DayOfWeek.Wednesday;
				if (savedWeekday == "Thursday") selectedDays = selectedDays | DayOfWeek.Thursday;
				if (savedWeekday == "Friday") selectedDays = selectedDays | DayOfWeek.Friday;
				if (savedWeekday == "Saturday") selectedDays = selectedDays | DayOfWeek.Saturday;
				return (int)selectedDays;
			}
		}

		/// <summary>
		/// The two monthly mode buttons share _recuringMonthlyPanel, so at most one is checked; the
		/// by-day button starts checked.
		/// </summary>
		public bool RunMonthlyBySpecificDay
		{
			get {return this._runMonthlyBySpecificDayRadioButton.Checked; }
		}

		public bool RunMonthlyBySpecificWeekday
		{
			get {return this._runMonthlyBySpecificWeekdayRadioButton.Checked; }
		}
		#endregion

		private System.ComponentModel.Container components = null;

		#region { public methods }

		public ScheduleControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Application sizing and colours are applied here, after the designer settings, so
			// they take precedence over them.
			MyInitialization();
		}

		/// <summary>
		/// Clears the shown text of all three pickers; it does not set their values.
		/// </summary>
		public void ResetDateTime()
		{
			this._startDatePicker.ResetText();
			this._startTimePicker.ResetText();
			this._recuringTimePicker.ResetText();
		}
		
		/// <summary>
		/// Returns the date picker's value as it stands, so its time of day is not the time chosen
		/// in the time picker.
		/// </summary>
		public DateTime GetStartTime()
		{
			return this._startDatePicker.Value;
		}

		#endregion

		#region { protect methods }

		/// <summary>
		/// Disposes the components container when one exists, then lets the base class dispose the
		/// child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region { private methods }

		/// <summary>
		/// Controls docked to the top are added in reverse of their on-screen order, because the
		/// last one added sits highest; reordering the Controls.Add calls reorders the layout. The
		/// SuspendLayout and BeginInit calls at the start, with the matching ResumeLayout and
		/// EndInit calls at the end, keep layout and picker setup from running on half-set
		/// properties. The run-later panel starts disabled.
		/// </summary>
		private void InitializeComponent()
		{
			this._runNowRadioButton = new System.Windows.Forms.RadioButton();
			this._runLaterRadioButton = new System.Windows.Forms.RadioButton();
			this._runLaterPanel = new System.Windows.Forms.Panel();
			this._recurringRangePanel = new System.Windows.Forms.Panel();
			this.dateTimePickerExt3 = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this.radioButton5 = new System.Windows.Forms.RadioButton();
			this.label7 = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.radioButton4 = new System.Windows.Forms.RadioButton();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.dateTimePickerExt4 = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this.label8 = new System.Windows.Forms.Label();
			this.linePanel4 = new LinePanel();
			this.label9 = new System.Windows.Forms.Label();
			this._recuringPatternPanel = new System.Windows.Forms.Panel();
			this._recuringMonthlyPanel = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this._runMonthlySpecifyWeekday = new System.Windows.Forms.ComboBox();
			this._runMonthlySpecifyWeek = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this._runMonthlySpecifyDay = new System.Windows.Forms.NumericUpDown();
			this._runMonthlyBySpecificWeekdayRadioButton = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this._runMonthlyBySpecificDayRadioButton = new System.Windows.Forms.RadioButton();
			this._runRecuringWeekdayPanel = new System.Windows.Forms.Panel();
			this._runWeeklySun = new System.Windows.Forms.CheckBox();
			this._runWeeklySat = new System.Windows.Forms.CheckBox();
			this._runWeeklyFri = new System.Windows.Forms.CheckBox();
			this._runWeeklyThu = new System.Windows.Forms.CheckBox();
			this._runWeeklyWed = new System.Windows.Forms.CheckBox();
			this._runWeeklyTue = new System.Windows.Forms.CheckBox();
			this._runWeeklyMon = new System.Windows.Forms.CheckBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this._recuringTimePicker = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this._recuringTimeLabel = new System.Windows.Forms.Label();
			this.linePanel3 = new LinePanel();
			this._runRecuringFreqPanel = new System.Windows.Forms.Panel();
			this._runMonthlyRadioButton = new System.Windows.Forms.RadioButton();
			this._runWeeklyRadioButton = new System.Windows.Forms.RadioButton();
			this._runDailyRadioButton = new System.Windows.Forms.RadioButton();
			this.linePanel2 = new LinePanel();
			this.label5 = new System.Windows.Forms.Label();
			this._runOncePanel = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this._startTimePicker = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this._startTimeLabel = new System.Windows.Forms.Label();
			this._startDatePicker = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this._startDateLabel = new System.Windows.Forms.Label();
			this.linePanel1 = new LinePanel();
			this._runDataTimeTitleLabel = new System.Windows.Forms.Label();
			this._whenToRunPanel = new System.Windows.Forms.Panel();
			this._runRecuringRadioButton = new System.Windows.Forms.RadioButton();
			this._runOnceRadioButton = new System.Windows.Forms.RadioButton();
			this._linePanel1 = new LinePanel();
			this._whenToRunTitleLabel = new System.Windows.Forms.Label();
			this._jobNamePanel = new System.Windows.Forms.Panel();
			this._jobNameTextBox = new System.Windows.Forms.TextBox();
			this._jobNameLabel = new System.Windows.Forms.Label();
			this._runLaterPanel.SuspendLayout();
			this._recurringRangePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt3.Calendar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt4.Calendar)).BeginInit();
			this._recuringPatternPanel.SuspendLayout();
			this._recuringMonthlyPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._runMonthlySpecifyDay)).BeginInit();
			this._runRecuringWeekdayPanel.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._recuringTimePicker)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._recuringTimePicker.Calendar)).BeginInit();
			this._runRecuringFreqPanel.SuspendLayout();
			this._runOncePanel.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._startTimePicker)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._startTimePicker.Calendar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._startDatePicker)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._startDatePicker.Calendar)).BeginInit();
			this._whenToRunPanel.SuspendLayout();
			this._jobNamePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _runNowRadioButton
			// 
			this._runNowRadioButton.Checked = true;
			this._runNowRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._runNowRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._runNowRadioButton.Location = new System.Drawing.Point(0, 0);
			this._runNowRadioButton.Name = "_runNowRadioButton";
			this._runNowRadioButton.Size = new System.Drawing.Size(923, 30);
			this._runNowRadioButton.TabIndex = 0;
			this._runNowRadioButton.TabStop = true;
			this._runNowRadioButton.Text = "Create report now";
			// 
			// _runLaterRadioButton
			// 
			this._runLaterRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._runLaterRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._runLaterRadioButton.Location = new System.Drawing.Point(0, 30);
			this._runLaterRadioButton.Name = "_runLaterRadioButton";
			this._runLaterRadioButton.Size = new System.Drawing.Size(923, 30);
			this._runLaterRadioButton.TabIndex = 1;
			this._runLaterRadioButton.Text = "Create report later";
			this._runLaterRadioButton.CheckedChanged += new System.EventHandler(this._runLaterRadioButton_CheckedChanged);
			// 
			// _runLaterPanel
			// 
			this._runLaterPanel.Controls.Add(this._recurringRangePanel);
			this._runLaterPanel.Controls.Add(this._recuringPatternPanel);
			this._runLaterPanel.Controls.Add(this._runOncePanel);
			this._runLaterPanel.Controls.Add(this._whenToRunPanel);
			this._runLaterPanel.Controls.Add(this._jobNamePanel);
			this._runLaterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._runLaterPanel.DockPadding.Left = 14;
			this._runLaterPanel.DockPadding.Top = 10;
			this._runLaterPanel.Enabled = false;
			this._runLaterPanel.Location = new System.Drawing.Point(0, 60);
			this._runLaterPanel.Name = "_runLaterPanel";
			this._runLaterPanel.Size = new System.Drawing.Size(923, 540);
			this._runLaterPanel.TabIndex = 2;
			// 
			// _recurringRangePanel
			// 
			this._recurringRangePanel.Controls.Add(this.dateTimePickerExt3);
			this._recurringRangePanel.Controls.Add(this.radioButton5);
			this._recurringRangePanel.Controls.Add(this.label7);
			this._recurringRangePanel.Controls.Add(this.textBox2);
			this._recurringRangePanel.Controls.Add(this.radioButton4);
			this._recurringRangePanel.Controls.Add(this.radioButton3);
			this._recurringRangePanel.Controls.Add(this.dateTimePickerExt4);
			this._recurringRangePanel.Controls.Add(this.label8);
			this._recurringRangePanel.Controls.Add(this.linePanel4);
			this._recurringRangePanel.Controls.Add(this.label9);
			this._recurringRangePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._recurringRangePanel.DockPadding.Top = 10;
			this._recurringRangePanel.Location = new System.Drawing.Point(14, 336);
			this._recurringRangePanel.Name = "_recurringRangePanel";
			this._recurringRangePanel.Size = new System.Drawing.Size(909, 124);
			this._recurringRangePanel.TabIndex = 4;
			this._recurringRangePanel.Visible = false;
			// 
			// dateTimePickerExt3
			// 
			this.dateTimePickerExt3.BackColor = System.Drawing.SystemColors.Window;
			this.dateTimePickerExt3.BorderColor = System.Drawing.Color.Black;
			this.dateTimePickerExt3.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this.dateTimePickerExt3.Calendar.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this.dateTimePickerExt3.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this.dateTimePickerExt3.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.dateTimePickerExt3.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this.dateTimePickerExt3.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dateTimePickerExt3.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dateTimePickerExt3.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTimePickerExt3.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTimePickerExt3.Calendar.Location = new System.Drawing.Point(0, 0);
			this.dateTimePickerExt3.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this.dateTimePickerExt3.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateTimePickerExt3.Calendar.Name = "monthCalendar";
			this.dateTimePickerExt3.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.dateTimePickerExt3.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.dateTimePickerExt3.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this.dateTimePickerExt3.Calendar.NoneButton.Name = "nullButton";
			this.dateTimePickerExt3.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this.dateTimePickerExt3.Calendar.NoneButton.TabIndex = 1;
			this.dateTimePickerExt3.Calendar.NoneButton.Text = "None";
			this.dateTimePickerExt3.Calendar.Size = new System.Drawing.Size(266, 174);
			this.dateTimePickerExt3.Calendar.SizeToFit = true;
			this.dateTimePickerExt3.Calendar.TabIndex = 0;
			this.dateTimePickerExt3.Calendar.ThemedEnabledGrid = true;
			this.dateTimePickerExt3.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dateTimePickerExt3.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.dateTimePickerExt3.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this.dateTimePickerExt3.Calendar.TodayButton.Name = "todayButton";
			this.dateTimePickerExt3.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this.dateTimePickerExt3.Calendar.TodayButton.TabIndex = 0;
			this.dateTimePickerExt3.Calendar.TodayButton.Text = "Today";
			this.dateTimePickerExt3.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dateTimePickerExt3.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTimePickerExt3.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this.dateTimePickerExt3.CalendarSize = new System.Drawing.Size(208, 176);
			this.dateTimePickerExt3.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.dateTimePickerExt3.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTimePickerExt3.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.dateTimePickerExt3.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this.dateTimePickerExt3.CustomDrop = false;
			this.dateTimePickerExt3.CustomFormat = "hh:mm";
			this.dateTimePickerExt3.CustomPopupWindow = null;
			this.dateTimePickerExt3.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.dateTimePickerExt3.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerExt3.Location = new System.Drawing.Point(231, 94);
			this.dateTimePickerExt3.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this.dateTimePickerExt3.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateTimePickerExt3.MonthImageList = null;
			this.dateTimePickerExt3.Name = "dateTimePickerExt3";
			this.dateTimePickerExt3.NullString = "No date is selected";
			this.dateTimePickerExt3.ShowCheckBox = false;
			this.dateTimePickerExt3.Size = new System.Drawing.Size(84, 24);
			this.dateTimePickerExt3.TabIndex = 12;
			this.dateTimePickerExt3.TabStop = true;
			this.dateTimePickerExt3.ThemedChildControls = true;
			this.dateTimePickerExt3.ThemesEnabled = true;
			// 
			// radioButton5
			// 
			this.radioButton5.Location = new System.Drawing.Point(172, 93);
			this.radioButton5.Name = "radioButton5";
			this.radioButton5.TabIndex = 11;
			this.radioButton5.Text = "End by ";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(272, 70);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(88, 21);
			this.label7.TabIndex = 10;
			this.label7.Text = "recurrance(s)";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(240, 70);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(28, 20);
			this.textBox2.TabIndex = 9;
			this.textBox2.Text = "1";
			this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// radioButton4
			// 
			this.radioButton4.Location = new System.Drawing.Point(172, 68);
			this.radioButton4.Name = "radioButton4";
			this.radioButton4.TabIndex = 8;
			this.radioButton4.Text = "End after ";
			// 
			// radioButton3
			// 
			this.radioButton3.Checked = true;
			this.radioButton3.Location = new System.Drawing.Point(172, 44);
			this.radioButton3.Name = "radioButton3";
			this.radioButton3.TabIndex = 7;
			this.radioButton3.TabStop = true;
			this.radioButton3.Text = "No end date";
			// 
			// dateTimePickerExt4
			// 
			this.dateTimePickerExt4.BackColor = System.Drawing.SystemColors.Window;
			this.dateTimePickerExt4.BorderColor = System.Drawing.Color.Black;
			this.dateTimePickerExt4.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this.dateTimePickerExt4.Calendar.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this.dateTimePickerExt4.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this.dateTimePickerExt4.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.dateTimePickerExt4.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this.dateTimePickerExt4.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dateTimePickerExt4.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dateTimePickerExt4.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTimePickerExt4.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTimePickerExt4.Calendar.Location = new System.Drawing.Point(0, 0);
			this.dateTimePickerExt4.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this.dateTimePickerExt4.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateTimePickerExt4.Calendar.Name = "monthCalendar";
			this.dateTimePickerExt4.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.dateTimePickerExt4.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.dateTimePickerExt4.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this.dateTimePickerExt4.Calendar.NoneButton.Name = "nullButton";
			this.dateTimePickerExt4.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this.dateTimePickerExt4.Calendar.NoneButton.TabIndex = 1;
			this.dateTimePickerExt4.Calendar.NoneButton.Text = "None";
			this.dateTimePickerExt4.Calendar.Size = new System.Drawing.Size(266, 174);
			this.dateTimePickerExt4.Calendar.SizeToFit = true;
			this.dateTimePickerExt4.Calendar.TabIndex = 0;
			this.dateTimePickerExt4.Calendar.ThemedEnabledGrid = true;
			this.dateTimePickerExt4.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dateTimePickerExt4.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.dateTimePickerExt4.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this.dateTimePickerExt4.Calendar.TodayButton.Name = "todayButton";
			this.dateTimePickerExt4.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this.dateTimePickerExt4.Calendar.TodayButton.TabIndex = 0;
			this.dateTimePickerExt4.Calendar.TodayButton.Text = "Today";
			this.dateTimePickerExt4.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dateTimePickerExt4.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTimePickerExt4.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this.dateTimePickerExt4.CalendarSize = new System.Drawing.Size(208, 176);
			this.dateTimePickerExt4.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this.dateTimePickerExt4.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTimePickerExt4.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.dateTimePickerExt4.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this.dateTimePickerExt4.CustomDrop = false;
			this.dateTimePickerExt4.CustomFormat = "hh:mm";
			this.dateTimePickerExt4.CustomPopupWindow = null;
			this.dateTimePickerExt4.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this.dateTimePickerExt4.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerExt4.Location = new System.Drawing.Point(64, 44);
			this.dateTimePickerExt4.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this.dateTimePickerExt4.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateTimePickerExt4.MonthImageList = null;
			this.dateTimePickerExt4.Name = "dateTimePickerExt4";
			this.dateTimePickerExt4.NullString = "No date is selected";
			this.dateTimePickerExt4.ShowCheckBox = false;
			this.dateTimePickerExt4.Size = new System.Drawing.Size(84, 24);
			this.dateTimePickerExt4.TabIndex = 6;
			this.dateTimePickerExt4.TabStop = true;
			this.dateTimePickerExt4.ThemedChildControls = true;
			this.dateTimePickerExt4.ThemesEnabled = true;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(0, 44);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(64, 24);
			this.label8.TabIndex = 5;
			this.label8.Text = "Start Date:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// linePanel4
			// 
			this.linePanel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.linePanel4.LineAlignment = LineAlignment.Middle;
			this.linePanel4.LineType = LineType.Horizontal;
			this.linePanel4.LineWidth = 1;
			this.linePanel4.Location = new System.Drawing.Point(0, 33);
			this.linePanel4.Name = "linePanel4";
			this.linePanel4.Size = new System.Drawing.Size(909, 1);
			this.linePanel4.TabIndex = 3;
			// 
			// label9
			// 
			this.label9.Dock = System.Windows.Forms.DockStyle.Top;
			this.label9.Location = new System.Drawing.Point(0, 10);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(909, 23);
			this.label9.TabIndex = 2;
			this.label9.Text = "Range of recurrance";
			this.label9.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _recuringPatternPanel
			// 
			this._recuringPatternPanel.Controls.Add(this._recuringMonthlyPanel);
			this._recuringPatternPanel.Controls.Add(this._runRecuringWeekdayPanel);
			this._recuringPatternPanel.Controls.Add(this.panel2);
			this._recuringPatternPanel.Controls.Add(this.linePanel3);
			this._recuringPatternPanel.Controls.Add(this._runRecuringFreqPanel);
			this._recuringPatternPanel.Controls.Add(this.linePanel2);
			this._recuringPatternPanel.Controls.Add(this.label5);
			this._recuringPatternPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._recuringPatternPanel.DockPadding.Top = 10;
			this._recuringPatternPanel.Location = new System.Drawing.Point(14, 196);
			this._recuringPatternPanel.Name = "_recuringPatternPanel";
			this._recuringPatternPanel.Size = new System.Drawing.Size(909, 140);
			this._recuringPatternPanel.TabIndex = 3;
			this._recuringPatternPanel.Visible = false;
			// 
			// _recuringMonthlyPanel
			// 
			this._recuringMonthlyPanel.Controls.Add(this.label3);
			this._recuringMonthlyPanel.Controls.Add(this._runMonthlySpecifyWeekday);
			this._recuringMonthlyPanel.Controls.Add(this._runMonthlySpecifyWeek);
			this._recuringMonthlyPanel.Controls.Add(this.label2);
			this._recuringMonthlyPanel.Controls.Add(this._runMonthlySpecifyDay);
			this._recuringMonthlyPanel.Controls.Add(this._runMonthlyBySpecificWeekdayRadioButton);
			this._recuringMonthlyPanel.Controls.Add(this.label1);
			this._recuringMonthlyPanel.Controls.Add(this._runMonthlyBySpecificDayRadioButton);
			this._recuringMonthlyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._recuringMonthlyPanel.Location = new System.Drawing.Point(136, 68);
			this._recuringMonthlyPanel.Name = "_recuringMonthlyPanel";
			this._recuringMonthlyPanel.Size = new System.Drawing.Size(773, 72);
			this._recuringMonthlyPanel.TabIndex = 9;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 14);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 23;
			this.label3.Text = "Day:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _runMonthlySpecifyWeekday
			// 
			this._runMonthlySpecifyWeekday.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._runMonthlySpecifyWeekday.Enabled = false;
			this._runMonthlySpecifyWeekday.Items.AddRange(new object[] {
                                                                                "Monday",
                                                                                "Tuesday",
                                                                                "Wednesday",
                                                                                "Thursday",
                                                                                "Friday",
                                                                                "Saturday",
                                                                                "Sunday"});
			this._runMonthlySpecifyWeekday.Location = new System.Drawing.Point(132, 40);
			this._runMonthlySpecifyWeekday.Name = "_runMonthlySpecifyWeekday";
			this._runMonthlySpecifyWeekday.Size = new System.Drawing.Size(67, 21);
			this._runMonthlySpecifyWeekday.TabIndex = 22;
			this._runMonthlySpecifyWeekday.Visible = false;
			// 
			// _runMonthlySpecifyWeek
			// 
			this._runMonthlySpecifyWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._runMonthlySpecifyWeek.Enabled = false;
			this._runMonthlySpecifyWeek.Items.AddRange(new object[] {
                                                                             "first",
                                                                             "second",
                                                                             "third",
                                                                             "fourth"});
			this._runMonthlySpecifyWeek.Location = new System.Drawing.Point(73, 40);
			this._runMonthlySpecifyWeek.Name = "_runMonthlySpecifyWeek";
			this._runMonthlySpecifyWeek.Size = new System.Drawing.Size(55, 21);
			this._runMonthlySpecifyWeek.TabIndex = 21;
			this._runMonthlySpecifyWeek.Visible = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(204, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 20;
			this.label2.Text = "of every month";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label2.Visible = false;
			// 
			// _runMonthlySpecifyDay
			// 
			this._runMonthlySpecifyDay.Location = new System.Drawing.Point(56, 13);
			this._runMonthlySpecifyDay.Maximum = new System.Decimal(new int[] {
                                                                                  31,
                                                                                  0,
                                                                                  0,
                                                                                  0});
			this._runMonthlySpecifyDay.Minimum = new System.Decimal(new int[] {
                                                                                  1,
                                                                                  0,
                                                                                  0,
                                                                                  0});
			this._runMonthlySpecifyDay.Name = "_runMonthlySpecifyDay";
			this._runMonthlySpecifyDay.ReadOnly = true;
			this._runMonthlySpecifyDay.Size = new System.Drawing.Size(36, 20);
			this._runMonthlySpecifyDay.TabIndex = 17;
			this._runMonthlySpecifyDay.Value = new System.Decimal(new int[] {
                                                                                1,
                                                                                0,
                                                                                0,
                                                                                0});
			// 
			// _runMonthlyBySpecificWeekdayRadioButton
			// 
			this._runMonthlyBySpecificWeekdayRadioButton.Enabled = false;
			this._runMonthlyBySpecificWeekdayRadioButton.Location = new System.Drawing.Point(32, 42);
			this._runMonthlyBySpecificWeekdayRadioButton.Name = "_runMonthlyBySpecificWeekdayRadioButton";
			this._runMonthlyBySpecificWeekdayRadioButton.Size = new System.Drawing.Size(104, 20);
			this._runMonthlyBySpecificWeekdayRadioButton.TabIndex = 15;
			this._runMonthlyBySpecificWeekdayRadioButton.Text = "The";
			this._runMonthlyBySpecificWeekdayRadioButton.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 14;
			this.label1.Text = "of every month";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _runMonthlyBySpecificDayRadioButton
			// 
			this._runMonthlyBySpecificDayRadioButton.Checked = true;
			this._runMonthlyBySpecificDayRadioButton.Location = new System.Drawing.Point(244, 20);
			this._runMonthlyBySpecificDayRadioButton.Name = "_runMonthlyBySpecificDayRadioButton";
			this._runMonthlyBySpecificDayRadioButton.Size = new System.Drawing.Size(96, 16);
			this._runMonthlyBySpecificDayRadioButton.TabIndex = 13;
			this._runMonthlyBySpecificDayRadioButton.TabStop = true;
			this._runMonthlyBySpecificDayRadioButton.Text = "Day";
			this._runMonthlyBySpecificDayRadioButton.Visible = false;
			// 
			// _runRecuringWeekdayPanel
			// 
			this._runRecuringWeekdayPanel.Controls.Add(this._runWeeklySun);
			this._runRecuringWeekdayPanel.Controls.Add(this._runWeeklySat);
			this._runRecuringWeekdayPanel.Controls.Add(this._runWeeklyFri);
			this._runRecuringWeekdayPanel.Controls.Add(this._runWeeklyThu);
			this._runRecuringWeekdayPanel.Controls.Add(this._runWeeklyWed);
			this._runRecuringWeekdayPanel.Controls.Add(this._runWeeklyTue);
			this._runRecuringWeekdayPanel.Controls.Add(this._runWeeklyMon);
			this._runRecuringWeekdayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._runRecuringWeekdayPanel.Location = new System.Drawing.Point(136, 68);
			this._runRecuringWeekdayPanel.Name = "_runRecuringWeekdayPanel";
			this._runRecuringWeekdayPanel.Size = new System.Drawing.Size(773, 72);
			this._runRecuringWeekdayPanel.TabIndex = 8;
			// 
			// _runWeeklySun
			// 
			this._runWeeklySun.Location = new System.Drawing.Point(236, 40);
			this._runWeeklySun.Name = "_runWeeklySun";
			this._runWeeklySun.Size = new System.Drawing.Size(100, 24);
			this._runWeeklySun.TabIndex = 12;
			this._runWeeklySun.Text = "Sunday";
			// 
			// _runWeeklySat
			// 
			this._runWeeklySat.Location = new System.Drawing.Point(132, 40);
			this._runWeeklySat.Name = "_runWeeklySat";
			this._runWeeklySat.Size = new System.Drawing.Size(100, 24);
			this._runWeeklySat.TabIndex = 11;
			this._runWeeklySat.Text = "Saturday";
			// 
			// _runWeeklyFri
			// 
			this._runWeeklyFri.Location = new System.Drawing.Point(28, 40);
			this._runWeeklyFri.Name = "_runWeeklyFri";
			this._runWeeklyFri.Size = new System.Drawing.Size(100, 24);
			this._runWeeklyFri.TabIndex = 10;
			this._runWeeklyFri.Text = "Friday";
			// 
			// _runWeeklyThu
			// 
			this._runWeeklyThu.Location = new System.Drawing.Point(340, 12);
			this._runWeeklyThu.Name = "_runWeeklyThu";
			this._runWeeklyThu.Size = new System.Drawing.Size(100, 24);
			this._runWeeklyThu.TabIndex = 9;
			this._runWeeklyThu.Text = "Thursday";
			// 
			// _runWeeklyWed
			// 
			this._runWeeklyWed.Location = new System.Drawing.Point(236, 12);
			this._runWeeklyWed.Name = "_runWeeklyWed";
			this._runWeeklyWed.Size = new System.Drawing.Size(100, 24);
			this._runWeeklyWed.TabIndex = 8;
			this._runWeeklyWed.Text = "Wednesday";
			// 
			// _runWeeklyTue
			// 
			this._runWeeklyTue.Location = new System.Drawing.Point(132, 12);
			this._runWeeklyTue.Name = "_runWeeklyTue";
			this._runWeeklyTue.Size = new System.Drawing.Size(100, 24);
			this._runWeeklyTue.TabIndex = 7;
			this._runWeeklyTue.Text = "Tuesday";
			// 
			// _runWeeklyMon
			// 
			this._runWeeklyMon.Location = new System.Drawing.Point(28, 12);
			this._runWeeklyMon.Name = "_runWeeklyMon";
			this._runWeeklyMon.Size = new System.Drawing.Size(100, 24);
			this._runWeeklyMon.TabIndex = 6;
			this._runWeeklyMon.Text = "Monday";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this._recuringTimePicker);
			this.panel2.Controls.Add(this._recuringTimeLabel);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.DockPadding.Top = 10;
			this.panel2.Location = new System.Drawing.Point(136, 34);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(773, 34);
			this.panel2.TabIndex = 6;
			// 
			// _recuringTimePicker
			// 
			this._recuringTimePicker.BackColor = System.Drawing.SystemColors.Window;
			this._recuringTimePicker.BorderColor = System.Drawing.Color.Black;
			this._recuringTimePicker.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this._recuringTimePicker.Calendar.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this._recuringTimePicker.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this._recuringTimePicker.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this._recuringTimePicker.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this._recuringTimePicker.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this._recuringTimePicker.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._recuringTimePicker.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this._recuringTimePicker.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this._recuringTimePicker.Calendar.Location = new System.Drawing.Point(0, 0);
			this._recuringTimePicker.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._recuringTimePicker.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._recuringTimePicker.Calendar.Name = "monthCalendar";
			this._recuringTimePicker.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this._recuringTimePicker.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._recuringTimePicker.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this._recuringTimePicker.Calendar.NoneButton.Name = "nullButton";
			this._recuringTimePicker.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this._recuringTimePicker.Calendar.NoneButton.TabIndex = 1;
			this._recuringTimePicker.Calendar.NoneButton.Text = "None";
			this._recuringTimePicker.Calendar.Size = new System.Drawing.Size(266, 174);
			this._recuringTimePicker.Calendar.SizeToFit = true;
			this._recuringTimePicker.Calendar.TabIndex = 0;
			this._recuringTimePicker.Calendar.ThemedEnabledGrid = true;
			this._recuringTimePicker.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._recuringTimePicker.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._recuringTimePicker.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this._recuringTimePicker.Calendar.TodayButton.Name = "todayButton";
			this._recuringTimePicker.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this._recuringTimePicker.Calendar.TodayButton.TabIndex = 0;
			this._recuringTimePicker.Calendar.TodayButton.Text = "Today";
			this._recuringTimePicker.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._recuringTimePicker.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this._recuringTimePicker.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this._recuringTimePicker.CalendarSize = new System.Drawing.Size(208, 176);
			this._recuringTimePicker.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this._recuringTimePicker.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this._recuringTimePicker.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._recuringTimePicker.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this._recuringTimePicker.CustomDrop = false;
			this._recuringTimePicker.CustomFormat = "HH:mm";
			this._recuringTimePicker.CustomPopupWindow = null;
			this._recuringTimePicker.Dock = System.Windows.Forms.DockStyle.Left;
			this._recuringTimePicker.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this._recuringTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._recuringTimePicker.Location = new System.Drawing.Point(56, 10);
			this._recuringTimePicker.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._recuringTimePicker.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._recuringTimePicker.MonthImageList = null;
			this._recuringTimePicker.Name = "_recuringTimePicker";
			this._recuringTimePicker.NullString = "No date is selected";
			this._recuringTimePicker.ShowCheckBox = false;
			this._recuringTimePicker.ShowDropButton = false;
			this._recuringTimePicker.ShowUpDown = true;
			this._recuringTimePicker.Size = new System.Drawing.Size(60, 24);
			this._recuringTimePicker.TabIndex = 3;
			this._recuringTimePicker.TabStop = true;
			this._recuringTimePicker.ThemedChildControls = true;
			this._recuringTimePicker.ThemesEnabled = true;
			this._recuringTimePicker.ValueChanged += new System.EventHandler(this._recuringTimePicker_ValueChanged);
			// 
			// _recuringTimeLabel
			// 
			this._recuringTimeLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this._recuringTimeLabel.Location = new System.Drawing.Point(0, 10);
			this._recuringTimeLabel.Name = "_recuringTimeLabel";
			this._recuringTimeLabel.Size = new System.Drawing.Size(56, 24);
			this._recuringTimeLabel.TabIndex = 2;
			this._recuringTimeLabel.Text = "Time:             ";
			this._recuringTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// linePanel3
			// 
			this.linePanel3.Dock = System.Windows.Forms.DockStyle.Left;
			this.linePanel3.DockPadding.Bottom = 10;
			this.linePanel3.DockPadding.Top = 10;
			this.linePanel3.LineAlignment = LineAlignment.Middle;
			this.linePanel3.LineType = LineType.Vertical;
			this.linePanel3.LineWidth = 1;
			this.linePanel3.Location = new System.Drawing.Point(112, 34);
			this.linePanel3.Name = "linePanel3";
			this.linePanel3.Size = new System.Drawing.Size(24, 106);
			this.linePanel3.TabIndex = 5;
			// 
			// _runRecuringFreqPanel
			// 
			this._runRecuringFreqPanel.Controls.Add(this._runMonthlyRadioButton);
			this._runRecuringFreqPanel.Controls.Add(this._runWeeklyRadioButton);
			this._runRecuringFreqPanel.Controls.Add(this._runDailyRadioButton);
			this._runRecuringFreqPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this._runRecuringFreqPanel.DockPadding.Top = 10;
			this._runRecuringFreqPanel.Location = new System.Drawing.Point(0, 34);
			this._runRecuringFreqPanel.Name = "_runRecuringFreqPanel";
			this._runRecuringFreqPanel.Size = new System.Drawing.Size(112, 106);
			this._runRecuringFreqPanel.TabIndex = 4;
			// 
			// _runMonthlyRadioButton
			// 
			this._runMonthlyRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._runMonthlyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._runMonthlyRadioButton.Location = new System.Drawing.Point(0, 62);
			this._runMonthlyRadioButton.Name = "_runMonthlyRadioButton";
			this._runMonthlyRadioButton.Size = new System.Drawing.Size(112, 26);
			this._runMonthlyRadioButton.TabIndex = 7;
			this._runMonthlyRadioButton.Text = "Monthly";
			this._runMonthlyRadioButton.CheckedChanged += new System.EventHandler(this._runMonthlyRadioButton_CheckedChanged);
			// 
			// _runWeeklyRadioButton
			// 
			this._runWeeklyRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._runWeeklyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._runWeeklyRadioButton.Location = new System.Drawing.Point(0, 36);
			this._runWeeklyRadioButton.Name = "_runWeeklyRadioButton";
			this._runWeeklyRadioButton.Size = new System.Drawing.Size(112, 26);
			this._runWeeklyRadioButton.TabIndex = 6;
			this._runWeeklyRadioButton.Text = "Weekly";
			this._runWeeklyRadioButton.CheckedChanged += new System.EventHandler(this._runWeeklyRadioButton_CheckedChanged);
			// 
			// _runDailyRadioButton
			// 
			this._runDailyRadioButton.Checked = true;
			this._runDailyRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._runDailyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._runDailyRadioButton.Location = new System.Drawing.Point(0, 10);
			this._runDailyRadioButton.Name = "_runDailyRadioButton";
			this._runDailyRadioButton.Size = new System.Drawing.Size(112, 26);
			this._runDailyRadioButton.TabIndex = 5;
			this._runDailyRadioButton.TabStop = true;
			this._runDailyRadioButton.Text = "Daily";
			this._runDailyRadioButton.CheckedChanged += new System.EventHandler(this._runDailyRadioButton_CheckedChanged);
			// 
			// linePanel2
			// 
			this.linePanel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.linePanel2.LineAlignment = LineAlignment.Middle;
			this.linePanel2.LineType = LineType.Horizontal;
			this.linePanel2.LineWidth = 1;
			this.linePanel2.Location = new System.Drawing.Point(0, 33);
			this.linePanel2.Name = "linePanel2";
			this.linePanel2.Size = new System.Drawing.Size(909, 1);
			this.linePanel2.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.Dock = System.Windows.Forms.DockStyle.Top;
			this.label5.Location = new System.Drawing.Point(0, 10);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(909, 23);
			this.label5.TabIndex = 2;
			this.label5.Text = "Specify recurring pattern";
			this.label5.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _runOncePanel
			// 
			this._runOncePanel.Controls.Add(this.panel1);
			this._runOncePanel.Controls.Add(this.linePanel1);
			this._runOncePanel.Controls.Add(this._runDataTimeTitleLabel);
			this._runOncePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._runOncePanel.DockPadding.Top = 10;
			this._runOncePanel.Location = new System.Drawing.Point(14, 120);
			this._runOncePanel.Name = "_runOncePanel";
			this._runOncePanel.Size = new System.Drawing.Size(909, 76);
			this._runOncePanel.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._startTimePicker);
			this.panel1.Controls.Add(this._startTimeLabel);
			this.panel1.Controls.Add(this._startDatePicker);
			this.panel1.Controls.Add(this._startDateLabel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.DockPadding.Top = 10;
			this.panel1.Location = new System.Drawing.Point(0, 34);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(909, 34);
			this.panel1.TabIndex = 4;
			// 
			// _startTimePicker
			// 
			this._startTimePicker.BackColor = System.Drawing.SystemColors.Window;
			this._startTimePicker.BorderColor = System.Drawing.Color.Black;
			this._startTimePicker.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this._startTimePicker.Calendar.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this._startTimePicker.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this._startTimePicker.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this._startTimePicker.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this._startTimePicker.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this._startTimePicker.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._startTimePicker.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this._startTimePicker.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this._startTimePicker.Calendar.Location = new System.Drawing.Point(0, 0);
			this._startTimePicker.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._startTimePicker.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._startTimePicker.Calendar.Name = "monthCalendar";
			this._startTimePicker.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this._startTimePicker.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._startTimePicker.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this._startTimePicker.Calendar.NoneButton.Name = "nullButton";
			this._startTimePicker.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this._startTimePicker.Calendar.NoneButton.TabIndex = 1;
			this._startTimePicker.Calendar.NoneButton.Text = "None";
			this._startTimePicker.Calendar.Size = new System.Drawing.Size(266, 174);
			this._startTimePicker.Calendar.SizeToFit = true;
			this._startTimePicker.Calendar.TabIndex = 0;
			this._startTimePicker.Calendar.ThemedEnabledGrid = true;
			this._startTimePicker.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._startTimePicker.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._startTimePicker.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this._startTimePicker.Calendar.TodayButton.Name = "todayButton";
			this._startTimePicker.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this._startTimePicker.Calendar.TodayButton.TabIndex = 0;
			this._startTimePicker.Calendar.TodayButton.Text = "Today";
			this._startTimePicker.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._startTimePicker.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this._startTimePicker.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this._startTimePicker.CalendarSize = new System.Drawing.Size(208, 176);
			this._startTimePicker.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this._startTimePicker.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this._startTimePicker.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._startTimePicker.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this._startTimePicker.CustomDrop = false;
			this._startTimePicker.CustomFormat = "HH:mm";
			this._startTimePicker.CustomPopupWindow = null;
			this._startTimePicker.Dock = System.Windows.Forms.DockStyle.Left;
			this._startTimePicker.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this._startTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._startTimePicker.Location = new System.Drawing.Point(258, 10);
			this._startTimePicker.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._startTimePicker.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._startTimePicker.MonthImageList = null;
			this._startTimePicker.Name = "_startTimePicker";
			this._startTimePicker.NullString = "No date is selected";
			this._startTimePicker.ShowCheckBox = false;
			this._startTimePicker.ShowDropButton = false;
			this._startTimePicker.ShowUpDown = true;
			this._startTimePicker.Size = new System.Drawing.Size(56, 24);
			this._startTimePicker.TabIndex = 3;
			this._startTimePicker.TabStop = true;
			this._startTimePicker.ThemedChildControls = true;
			this._startTimePicker.ThemesEnabled = true;
			this._startTimePicker.ValueChanged += new System.EventHandler(this._startTimePicker_ValueChanged);
			// 
			// _startTimeLabel
			// 
			this._startTimeLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this._startTimeLabel.Location = new System.Drawing.Point(134, 10);
			this._startTimeLabel.Name = "_startTimeLabel";
			this._startTimeLabel.Size = new System.Drawing.Size(124, 24);
			this._startTimeLabel.TabIndex = 2;
			this._startTimeLabel.Text = "Time:             ";
			this._startTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _startDatePicker
			// 
			this._startDatePicker.BackColor = System.Drawing.SystemColors.Window;
			this._startDatePicker.BorderColor = System.Drawing.Color.Black;
			this._startDatePicker.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this._startDatePicker.Calendar.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this._startDatePicker.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this._startDatePicker.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this._startDatePicker.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this._startDatePicker.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this._startDatePicker.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._startDatePicker.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this._startDatePicker.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this._startDatePicker.Calendar.Location = new System.Drawing.Point(0, 0);
			this._startDatePicker.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._startDatePicker.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._startDatePicker.Calendar.Name = "monthCalendar";
			this._startDatePicker.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this._startDatePicker.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._startDatePicker.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this._startDatePicker.Calendar.NoneButton.Name = "nullButton";
			this._startDatePicker.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this._startDatePicker.Calendar.NoneButton.TabIndex = 1;
			this._startDatePicker.Calendar.NoneButton.Text = "None";
			this._startDatePicker.Calendar.Size = new System.Drawing.Size(266, 174);
			this._startDatePicker.Calendar.SizeToFit = true;
			this._startDatePicker.Calendar.TabIndex = 0;
			this._startDatePicker.Calendar.ThemedEnabledGrid = true;
			this._startDatePicker.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._startDatePicker.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._startDatePicker.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this._startDatePicker.Calendar.TodayButton.Name = "todayButton";
			this._startDatePicker.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this._startDatePicker.Calendar.TodayButton.TabIndex = 0;
			this._startDatePicker.Calendar.TodayButton.Text = "Today";
			this._startDatePicker.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._startDatePicker.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this._startDatePicker.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this._startDatePicker.CalendarSize = new System.Drawing.Size(208, 176);
			this._startDatePicker.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this._startDatePicker.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this._startDatePicker.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._startDatePicker.Culture = ((System.Globalization.CultureInfo)(new System.Globalization.CultureInfo("en-US")));
			this._startDatePicker.CustomDrop = false;
			this._startDatePicker.CustomFormat = "hh:mm";
			this._startDatePicker.CustomPopupWindow = null;
			this._startDatePicker.Dock = System.Windows.Forms.DockStyle.Left;
			this._startDatePicker.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this._startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this._startDatePicker.Location = new System.Drawing.Point(40, 10);
			this._startDatePicker.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._startDatePicker.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._startDatePicker.MonthImageList = null;
			this._startDatePicker.Name = "_startDatePicker";
			this._startDatePicker.NullString = "No date is selected";
			this._startDatePicker.ShowCheckBox = false;
			this._startDatePicker.Size = new System.Drawing.Size(94, 24);
			this._startDatePicker.TabIndex = 4;
			this._startDatePicker.TabStop = true;
			this._startDatePicker.ThemedChildControls = true;
			this._startDatePicker.ThemesEnabled = true;
			this._startDatePicker.EnableNullDate = false;
			this._startDatePicker.ValueChanged += new System.EventHandler(this._startDatePicker_ValueChanged);
			// 
			// _startDateLabel
			// 
			this._startDateLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this._startDateLabel.Location = new System.Drawing.Point(0, 10);
			this._startDateLabel.Name = "_startDateLabel";
			this._startDateLabel.Size = new System.Drawing.Size(40, 24);
			this._startDateLabel.TabIndex = 0;
			this._startDateLabel.Text = "Date:";
			this._startDateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// linePanel1
			// 
			this.linePanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.linePanel1.LineAlignment = LineAlignment.Middle;
			this.linePanel1.LineType = LineType.Horizontal;
			this.linePanel1.LineWidth = 1;
			this.linePanel1.Location = new System.Drawing.Point(0, 33);
			this.linePanel1.Name = "linePanel1";
			this.linePanel1.Size = new System.Drawing.Size(909, 1);
			this.linePanel1.TabIndex = 3;
			// 
			// _runDataTimeTitleLabel
			// 
			this._runDataTimeTitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._runDataTimeTitleLabel.Location = new System.Drawing.Point(0, 10);
			this._runDataTimeTitleLabel.Name = "_runDataTimeTitleLabel";
			this._runDataTimeTitleLabel.Size = new System.Drawing.Size(909, 23);
			this._runDataTimeTitleLabel.TabIndex = 2;
			this._runDataTimeTitleLabel.Text = "Specify date and time to run";
			this._runDataTimeTitleLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _whenToRunPanel
			// 
			this._whenToRunPanel.Controls.Add(this._runRecuringRadioButton);
			this._whenToRunPanel.Controls.Add(this._runOnceRadioButton);
			this._whenToRunPanel.Controls.Add(this._linePanel1);
			this._whenToRunPanel.Controls.Add(this._whenToRunTitleLabel);
			this._whenToRunPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._whenToRunPanel.DockPadding.Top = 10;
			this._whenToRunPanel.Location = new System.Drawing.Point(14, 32);
			this._whenToRunPanel.Name = "_whenToRunPanel";
			this._whenToRunPanel.Size = new System.Drawing.Size(909, 88);
			this._whenToRunPanel.TabIndex = 1;
			// 
			// _runRecuringRadioButton
			// 
			this._runRecuringRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._runRecuringRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._runRecuringRadioButton.Location = new System.Drawing.Point(0, 64);
			this._runRecuringRadioButton.Name = "_runRecuringRadioButton";
			this._runRecuringRadioButton.Size = new System.Drawing.Size(909, 16);
			this._runRecuringRadioButton.TabIndex = 5;
			this._runRecuringRadioButton.Text = "Run recurring";
			this._runRecuringRadioButton.CheckedChanged += new System.EventHandler(this._runRecuringRadioButton_CheckedChanged);
			// 
			// _runOnceRadioButton
			// 
			this._runOnceRadioButton.Checked = true;
			this._runOnceRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
			this._runOnceRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._runOnceRadioButton.Location = new System.Drawing.Point(0, 34);
			this._runOnceRadioButton.Name = "_runOnceRadioButton";
			this._runOnceRadioButton.Size = new System.Drawing.Size(909, 30);
			this._runOnceRadioButton.TabIndex = 4;
			this._runOnceRadioButton.TabStop = true;
			this._runOnceRadioButton.Text = "Run once";
			// 
			// _linePanel1
			// 
			this._linePanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this._linePanel1.LineAlignment = LineAlignment.Middle;
			this._linePanel1.LineType = LineType.Horizontal;
			this._linePanel1.LineWidth = 1;
			this._linePanel1.Location = new System.Drawing.Point(0, 33);
			this._linePanel1.Name = "_linePanel1";
			this._linePanel1.Size = new System.Drawing.Size(909, 1);
			this._linePanel1.TabIndex = 3;
			// 
			// _whenToRunTitleLabel
			// 
			this._whenToRunTitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._whenToRunTitleLabel.Location = new System.Drawing.Point(0, 10);
			this._whenToRunTitleLabel.Name = "_whenToRunTitleLabel";
			this._whenToRunTitleLabel.Size = new System.Drawing.Size(909, 23);
			this._whenToRunTitleLabel.TabIndex = 2;
			this._whenToRunTitleLabel.Text = "Specify when to run";
			this._whenToRunTitleLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// _jobNamePanel
			// 
			this._jobNamePanel.Controls.Add(this._jobNameTextBox);
			this._jobNamePanel.Controls.Add(this._jobNameLabel);
			this._jobNamePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._jobNamePanel.Location = new System.Drawing.Point(14, 10);
			this._jobNamePanel.Name = "_jobNamePanel";
			this._jobNamePanel.Size = new System.Drawing.Size(909, 22);
			this._jobNamePanel.TabIndex = 0;
			this._jobNamePanel.Visible = false;
			// 
			// _jobNameTextBox
			// 
			this._jobNameTextBox.Dock = System.Windows.Forms.DockStyle.Left;
			this._jobNameTextBox.Location = new System.Drawing.Point(108, 0);
			this._jobNameTextBox.Name = "_jobNameTextBox";
			this._jobNameTextBox.Size = new System.Drawing.Size(272, 20);
			this._jobNameTextBox.TabIndex = 1;
			this._jobNameTextBox.Text = "";
			// 
			// _jobNameLabel
			// 
			this._jobNameLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this._jobNameLabel.Location = new System.Drawing.Point(0, 0);
			this._jobNameLabel.Name = "_jobNameLabel";
			this._jobNameLabel.Size = new System.Drawing.Size(108, 22);
			this._jobNameLabel.TabIndex = 0;
			this._jobNameLabel.Text = "Specify Job Name:";
			this._jobNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ScheduleControl
			// 
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._runLaterPanel);
			this.Controls.Add(this._runLaterRadioButton);
			this.Controls.Add(this._runNowRadioButton);
			this.Name = "ScheduleControl";
			this.Size = new System.Drawing.Size(923, 634);
			this._runLaterPanel.ResumeLayout(false);
			this._recurringRangePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt3.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt4.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateTimePickerExt4)).EndInit();
			this._recuringPatternPanel.ResumeLayout(false);
			this._recuringMonthlyPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._runMonthlySpecifyDay)).EndInit();
			this._runRecuringWeekdayPanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._recuringTimePicker.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._recuringTimePicker)).EndInit();
			this._runRecuringFreqPanel.ResumeLayout(false);
			this._runOncePanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._startTimePicker.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._startTimePicker)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._startDatePicker.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._startDatePicker)).EndInit();
			this._whenToRunPanel.ResumeLayout(false);
			this._jobNamePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Must run after InitializeComponent because it uses the controls created there. Selecting
		/// item 0 makes "first" and "Monday" the defaults, so the monthly getters start from known
		/// text.
		/// </summary>
		private void MyInitialization()
		{
			this._runMonthlySpecifyWeek.Text = (string) this._runMonthlySpecifyWeek.Items[0];
			this._runMonthlySpecifyWeekday.Text = (string) this._runMonthlySpecifyWeekday.Items[0];
			// Fills the host, so the control takes the whole work area it is placed in.
			this.Dock = DockStyle.Fill;

			this.DockPadding.Left = BELMEDOR.UI.Common.Controls.UIManager.Measurement.WorkAreaPaddingLeft;
			this.DockPadding.Right = BELMEDOR.UI.Common.Controls.UIManager.Measurement.WorkAreaPaddingRight;
			this.DockPadding.Top = BELMEDOR.UI.Common.Controls.UIManager.Measurement.WorkAreaPaddingTop;

			// Only the date picker gets these title colours; the two time pickers keep the
			// designer's colours.
			this._startDatePicker.CalendarTitleBackColor = BELMEDOR.UI.Common.Controls.UIManager.Color.AppTitle1;
			this._startDatePicker.CalendarTitleForeColor = BELMEDOR.UI.Common.Controls.UIManager.Color.AppTitleText;

			// Brings the layout into line with the designer defaults, which are run now, run once
			// and daily.
			AdjustPanelVisible();
			AdjustPanelHeights();
		}

		#endregion

		/// <summary>
		/// Only the recurring button is wired. Because unchecking it also raises CheckedChanged,
		/// switching back to run once is handled here too.
		/// </summary>
		private void _runRecuringRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			AdjustPanelVisible();
			AdjustPanelHeights();
		}

		/// <summary>
		/// This fires on both check and uncheck, so choosing run now also passes through here and
		/// disables the panel.
		/// </summary>
		private void _runLaterRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// Seeds all three pickers with the current moment each time scheduling is chosen, so
			// the defaults are never in the past.
			if (this._runLaterRadioButton.Checked)
			{
				this._recuringTimePicker.Value = DateTime.Now;
				this._startDatePicker.Value = DateTime.Now;
				this._startTimePicker.Value = DateTime.Now;
			}
			AdjustPanelVisible();
			AdjustPanelHeights();	
		}

		/// <summary>
		/// Sizes the run-later panel to the sum of its visible children plus the bottom padding. It
		/// reads Visible, so it must run after AdjustPanelVisible. For example, 22 + 88 + 76
		/// visible with padding 10 gives 196.
		/// </summary>
		private void AdjustPanelHeights()
		{
			int totalHeight = 0;
			foreach (Control control in this._runLaterPanel.Controls) 
			{
				if (control.Visible)
				{
					// Hidden children are skipped because docking gives them no space.
					totalHeight += control.Height;
				}		
			}

			this._runLaterPanel.Height = totalHeight + BELMEDOR.UI.Common.Controls.UIManager.Measurement.WorkAreaPaddingBottom;
		}

		/// <summary>
		/// Only visibility changes here, not height. The weekly and monthly panels fill a pattern
		/// panel whose height is fixed, so switching frequency never changes the total height.
		/// </summary>
		private void _runDailyRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			AdjustPanelVisible();
		}

		/// <summary>
		/// Each frequency change raises CheckedChanged on the old and the new button, so
		/// AdjustPanelVisible runs twice. That does no harm, since it only reads the current state.
		/// </summary>
		private void _runWeeklyRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			AdjustPanelVisible();
		}

		private void _runMonthlyRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			AdjustPanelVisible();
		}

		/// <summary>
		/// Shows only the panels that fit the current choices. The weekday and monthly panels both
		/// dock Fill in the same area, so at most one is visible: Weekly shows the weekday boxes,
		/// Monthly shows the day picker, and Daily shows neither.
		/// </summary>
		private void AdjustPanelVisible()
		{
			// Disabling the panel blocks edits but keeps the values the user has set.
			this._runLaterPanel.Enabled = this._runLaterRadioButton.Checked;
			// The run-once and pattern panels take opposite values, so exactly one of them shows,
			// even while the run-later panel is disabled.
			this._recuringPatternPanel.Visible = this._runRecuringRadioButton.Checked;
			this._runOncePanel.Visible = !this._runRecuringRadioButton.Checked;

			// These sub-panels sit inside the pattern panel, so they appear only while recurring
			// is chosen, whatever their own Visible value.
			this._runRecuringWeekdayPanel.Visible = this._runWeeklyRadioButton.Checked;
			this._recuringMonthlyPanel.Visible = this._runMonthlyRadioButton.Checked;
		}

		private void _startDatePicker_ValueChanged(object sender, System.EventArgs e)
		{
		
		}

		private void _startTimePicker_ValueChanged(object sender, System.EventArgs e)
		{
		
		}

		private void _recuringTimePicker_ValueChanged(object sender, System.EventArgs e)
		{
		
		}
	}

	#endregion

}
