/*
 * Builds a form section for choosing when something runs: a now-or-later radio pair, a begin date
 * and time, and an end date and time with a check box. InitializeComponent creates every child
 * control, places them in three top-docked panels and gives labels placeholder text.
 * MyInitialization then swaps in localized strings and theme title colours. Nothing here reads,
 * links or validates the chosen values. The read-only properties return the child controls, so
 * that work happens through them.
 */
namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	#region Using Directives

	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using Syncfusion.Windows.Forms.Tools;
	using Syncfusion.Windows.Forms.Grid;
	using Syncfusion.Windows.Forms.Grid.Grouping;
	using Syncfusion.Windows.Forms.Tools;
	
	#endregion

	/// <summary>
	/// This control stacks three top-docked panels: the now-or-later choice, the begin date and
	/// time, and the end date and time.
	/// </summary>
	public class SoftwareScheduleControl : AppPageStandardPanel
	{
		#region Public Properties

		public Label SelectScheduleLabel
		{
			get { return _selectScheduleLabel; }
		}

		public Label BeginLabel
		{
			get { return _beginLabel; }
		}

		public Label EndLabel
		{
			get { return _endLabel; }
		}

		public RadioButton NowRadioButton
		{
			get { return _nowRadioButton; }
		}

		public RadioButton LaterRadioButton
		{
			get { return _laterRadioButton; }
		}

		/// <summary>
		/// Hiding or disabling this panel affects every child in it, including BeginDate and
		/// BeginTime.
		/// </summary>
		public Panel BeginPanel
		{
			get { return _beginPanel; }
		}

		/// <summary>
		/// Only the date part is meant to come from this picker, which uses the Short format. The
		/// time of day comes from BeginTime.
		/// </summary>
		public DateTimePickerExt BeginDate
		{
			get { return _beginDate; }
		}

		/// <summary>
		/// This picker shows only hours and minutes ("HH:mm") and uses up-down arrows instead of a
		/// calendar drop-down.
		/// </summary>
		public DateTimePickerExt BeginTime
		{
			get { return _beginTime; }
		}
		
		public Panel EndPanel
		{
			get { return _endPanel; }
		}

		/// <summary>
		/// The getters hand out the child controls themselves, so callers can read and change their
		/// state directly.
		/// </summary>
		public CheckBox EndCheckBox
		{
			get { return _endCheckBox; }
		}

		public DateTimePickerExt EndDate
		{
			get { return _endDate; }
		}

		public DateTimePickerExt EndTime
		{
			get { return _endTime; }
		}

		#endregion
		
		#region Component Designer generated code
		
		/// <summary>
		/// The three panels are added to the control in reverse order because WinForms docks the
		/// last-added control first. The result is this panel at y 0 (96 high), then the begin
		/// panel at 96 (104 high), then the end panel at 200 (120 high). Together they fill 320 of
		/// the control's 594 pixels.
		/// </summary>
		protected Panel _selectSchedulePanel;
		protected Label _selectScheduleLabel;
		protected LinePanel _selectScheduleLinePanel;
		
		/// <summary>
		/// Both radio buttons sit in _selectSchedulePanel, at x 24 and x 216. Sharing one parent
		/// makes WinForms uncheck one when the other is checked.
		/// </summary>
		protected RadioButton _nowRadioButton;
		protected RadioButton _laterRadioButton;
		
		protected Panel _beginPanel;
		protected Label _beginLabel;
		protected LinePanel _beginLinePanel;
        protected Label _beginDateLabel;
        protected DateTimePickerExt _beginDate;
        protected Label _beginTimeLabel;
		/// <summary>
		/// Unlike the date pickers, this picker's culture is en-US. Its "HH:mm" format shows a
		/// 24-hour clock.
		/// </summary>
		protected DateTimePickerExt _beginTime;
		
		protected Panel _endPanel;
		protected Label _endLabel;
		protected LinePanel _endLinePanel;
		/// <summary>
		/// Anchored left and right, so its 820-pixel width grows and shrinks with the end panel.
		/// </summary>
		protected CheckBox _endCheckBox;
		protected Label _endDateLabel;
		protected DateTimePickerExt _endDate;
		protected Label _endTimeLabel;
		protected DateTimePickerExt _endTime;
		/// <summary>
		/// Each picture box loads its image from the class resources under its own name key and
		/// shows it at 56 by 56 on the left of its panel.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;

		private System.ComponentModel.Container components = null;
		#endregion
	
		#region Constructors And Destructors

		/// <summary>
		/// InitializeComponent must run first, because MyInitialization sets text and colours on
		/// controls that only exist after it has run.
		/// </summary>
		public SoftwareScheduleControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			//
			// Custom initialization
			//
			MyInitialization();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The child controls are disposed through the base class. Only the components
			// container is released here.
			if( disposing )
			{
				// The container may be null, so it is only disposed when present.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base call runs whether disposing is true or false, after the container is
			// released.
			base.Dispose( disposing );
		}
		#endregion Constructors And Destructors
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SoftwareScheduleControl));
			this._selectSchedulePanel = new System.Windows.Forms.Panel();
			this._nowRadioButton = new System.Windows.Forms.RadioButton();
			this._selectScheduleLinePanel = new LinePanel();
			this._selectScheduleLabel = new System.Windows.Forms.Label();
			this._laterRadioButton = new System.Windows.Forms.RadioButton();
			this._beginPanel = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._beginLinePanel = new LinePanel();
			this._beginDate = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this._beginDateLabel = new System.Windows.Forms.Label();
			this._beginLabel = new System.Windows.Forms.Label();
			this._beginTimeLabel = new System.Windows.Forms.Label();
			this._beginTime = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this._endPanel = new System.Windows.Forms.Panel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this._endCheckBox = new System.Windows.Forms.CheckBox();
			this._endDateLabel = new System.Windows.Forms.Label();
			this._endDate = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this._endTime = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
			this._endTimeLabel = new System.Windows.Forms.Label();
			this._endLinePanel = new LinePanel();
			this._endLabel = new System.Windows.Forms.Label();
			this._selectSchedulePanel.SuspendLayout();
			this._beginPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._beginDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._beginDate.Calendar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._beginTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._beginTime.Calendar)).BeginInit();
			this._endPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._endDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._endDate.Calendar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._endTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._endTime.Calendar)).BeginInit();
			this.SuspendLayout();
			// 
			// _selectSchedulePanel
			// 
			this._selectSchedulePanel.BackColor = System.Drawing.Color.Transparent;
			this._selectSchedulePanel.Controls.Add(this._nowRadioButton);
			this._selectSchedulePanel.Controls.Add(this._selectScheduleLinePanel);
			this._selectSchedulePanel.Controls.Add(this._selectScheduleLabel);
			this._selectSchedulePanel.Controls.Add(this._laterRadioButton);
			this._selectSchedulePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._selectSchedulePanel.DockPadding.Left = 20;
			this._selectSchedulePanel.DockPadding.Right = 20;
			this._selectSchedulePanel.DockPadding.Top = 20;
			this._selectSchedulePanel.Location = new System.Drawing.Point(0, 0);
			this._selectSchedulePanel.Name = "_selectSchedulePanel";
			this._selectSchedulePanel.Size = new System.Drawing.Size(981, 96);
			this._selectSchedulePanel.TabIndex = 0;
			// 
			// _nowRadioButton
			// 
			this._nowRadioButton.Location = new System.Drawing.Point(24, 41);
			this._nowRadioButton.Name = "_nowRadioButton";
			this._nowRadioButton.Size = new System.Drawing.Size(184, 24);
			this._nowRadioButton.TabIndex = 2;
			// 
			// _selectScheduleLinePanel
			// 
			this._selectScheduleLinePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._selectScheduleLinePanel.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Middle;
			this._selectScheduleLinePanel.LineType = BELMEDOR.UI.Common.Controls.LineType.Horizontal;
			this._selectScheduleLinePanel.LineWidth = 1;
			this._selectScheduleLinePanel.Location = new System.Drawing.Point(20, 36);
			this._selectScheduleLinePanel.Name = "_selectScheduleLinePanel";
			this._selectScheduleLinePanel.Size = new System.Drawing.Size(941, 1);
			this._selectScheduleLinePanel.TabIndex = 1;
			// 
			// _selectScheduleLabel
			// 
			this._selectScheduleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._selectScheduleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._selectScheduleLabel.Location = new System.Drawing.Point(20, 20);
			this._selectScheduleLabel.Name = "_selectScheduleLabel";
			this._selectScheduleLabel.Size = new System.Drawing.Size(941, 16);
			this._selectScheduleLabel.TabIndex = 0;
			this._selectScheduleLabel.Text = "Test";
			// 
			// _laterRadioButton
			// 
			this._laterRadioButton.Location = new System.Drawing.Point(216, 41);
			this._laterRadioButton.Name = "_laterRadioButton";
			this._laterRadioButton.Size = new System.Drawing.Size(184, 24);
			this._laterRadioButton.TabIndex = 2;
			// 
			// _beginPanel
			// 
			this._beginPanel.BackColor = System.Drawing.Color.Transparent;
			this._beginPanel.Controls.Add(this.pictureBox1);
			this._beginPanel.Controls.Add(this._beginLinePanel);
			this._beginPanel.Controls.Add(this._beginDate);
			this._beginPanel.Controls.Add(this._beginDateLabel);
			this._beginPanel.Controls.Add(this._beginLabel);
			this._beginPanel.Controls.Add(this._beginTimeLabel);
			this._beginPanel.Controls.Add(this._beginTime);
			this._beginPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._beginPanel.DockPadding.Left = 20;
			this._beginPanel.DockPadding.Right = 20;
			this._beginPanel.Location = new System.Drawing.Point(0, 96);
			this._beginPanel.Name = "_beginPanel";
			this._beginPanel.Size = new System.Drawing.Size(981, 104);
			this._beginPanel.TabIndex = 1;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(24, 29);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(56, 56);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// _beginLinePanel
			// 
			this._beginLinePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._beginLinePanel.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Middle;
			this._beginLinePanel.LineType = BELMEDOR.UI.Common.Controls.LineType.Horizontal;
			this._beginLinePanel.LineWidth = 1;
			this._beginLinePanel.Location = new System.Drawing.Point(20, 16);
			this._beginLinePanel.Name = "_beginLinePanel";
			this._beginLinePanel.Size = new System.Drawing.Size(941, 1);
			this._beginLinePanel.TabIndex = 1;
			// 
			// _beginDate
			// 
			this._beginDate.BackColor = System.Drawing.SystemColors.Window;
			this._beginDate.BorderColor = System.Drawing.Color.Black;
			this._beginDate.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this._beginDate.Calendar.Culture = new System.Globalization.CultureInfo("");
			this._beginDate.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this._beginDate.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this._beginDate.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this._beginDate.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this._beginDate.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._beginDate.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this._beginDate.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this._beginDate.Calendar.Location = new System.Drawing.Point(0, 0);
			this._beginDate.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._beginDate.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._beginDate.Calendar.Name = "monthCalendar";
			this._beginDate.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this._beginDate.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._beginDate.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this._beginDate.Calendar.NoneButton.Name = "nullButton";
			this._beginDate.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this._beginDate.Calendar.NoneButton.TabIndex = 1;
			this._beginDate.Calendar.NoneButton.Text = "None";
			this._beginDate.Calendar.Size = new System.Drawing.Size(266, 174);
			this._beginDate.Calendar.SizeToFit = true;
			this._beginDate.Calendar.TabIndex = 0;
			this._beginDate.Calendar.ThemedEnabledGrid = true;
			this._beginDate.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._beginDate.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._beginDate.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this._beginDate.Calendar.TodayButton.Name = "todayButton";
			this._beginDate.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this._beginDate.Calendar.TodayButton.TabIndex = 0;
			this._beginDate.Calendar.TodayButton.Text = "Today";
			this._beginDate.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._beginDate.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this._beginDate.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this._beginDate.CalendarSize = new System.Drawing.Size(208, 176);
			this._beginDate.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this._beginDate.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this._beginDate.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._beginDate.Culture = new System.Globalization.CultureInfo("");
			this._beginDate.CustomDrop = false;
			this._beginDate.CustomFormat = "";
			this._beginDate.CustomPopupWindow = null;
			this._beginDate.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this._beginDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this._beginDate.Location = new System.Drawing.Point(152, 37);
			this._beginDate.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._beginDate.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._beginDate.MonthImageList = null;
			this._beginDate.Name = "_beginDate";
			this._beginDate.NullString = "No date is selected";
			this._beginDate.ShowCheckBox = false;
			this._beginDate.Size = new System.Drawing.Size(96, 20);
			this._beginDate.TabIndex = 3;
			this._beginDate.ThemedChildControls = true;
			this._beginDate.ThemesEnabled = true;
			// 
			// _beginDateLabel
			// 
			this._beginDateLabel.Location = new System.Drawing.Point(104, 40);
			this._beginDateLabel.Name = "_beginDateLabel";
			this._beginDateLabel.Size = new System.Drawing.Size(48, 16);
			this._beginDateLabel.TabIndex = 2;
			this._beginDateLabel.Text = "Test:";
			// 
			// _beginLabel
			// 
			this._beginLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._beginLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._beginLabel.Location = new System.Drawing.Point(20, 0);
			this._beginLabel.Name = "_beginLabel";
			this._beginLabel.Size = new System.Drawing.Size(941, 16);
			this._beginLabel.TabIndex = 0;
			this._beginLabel.Text = "Test";
			// 
			// _beginTimeLabel
			// 
			this._beginTimeLabel.Location = new System.Drawing.Point(304, 40);
			this._beginTimeLabel.Name = "_beginTimeLabel";
			this._beginTimeLabel.Size = new System.Drawing.Size(48, 16);
			this._beginTimeLabel.TabIndex = 2;
			this._beginTimeLabel.Text = "Test:";
			// 
			// _beginTime
			// 
			this._beginTime.BackColor = System.Drawing.SystemColors.Window;
			this._beginTime.BorderColor = System.Drawing.Color.Black;
			this._beginTime.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this._beginTime.Calendar.Culture = new System.Globalization.CultureInfo("en-US");
			this._beginTime.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this._beginTime.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this._beginTime.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this._beginTime.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this._beginTime.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._beginTime.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this._beginTime.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this._beginTime.Calendar.Location = new System.Drawing.Point(0, 0);
			this._beginTime.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._beginTime.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._beginTime.Calendar.Name = "monthCalendar";
			this._beginTime.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this._beginTime.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._beginTime.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this._beginTime.Calendar.NoneButton.Name = "nullButton";
			this._beginTime.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this._beginTime.Calendar.NoneButton.TabIndex = 1;
			this._beginTime.Calendar.NoneButton.Text = "None";
			this._beginTime.Calendar.Size = new System.Drawing.Size(266, 174);
			this._beginTime.Calendar.SizeToFit = true;
			this._beginTime.Calendar.TabIndex = 0;
			this._beginTime.Calendar.ThemedEnabledGrid = true;
			this._beginTime.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._beginTime.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._beginTime.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this._beginTime.Calendar.TodayButton.Name = "todayButton";
			this._beginTime.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this._beginTime.Calendar.TodayButton.TabIndex = 0;
			this._beginTime.Calendar.TodayButton.Text = "Today";
			this._beginTime.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._beginTime.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this._beginTime.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this._beginTime.CalendarSize = new System.Drawing.Size(208, 176);
			this._beginTime.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this._beginTime.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this._beginTime.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._beginTime.Culture = new System.Globalization.CultureInfo("en-US");
			this._beginTime.CustomDrop = false;
			this._beginTime.CustomFormat = "HH:mm";
			this._beginTime.CustomPopupWindow = null;
			this._beginTime.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this._beginTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._beginTime.Location = new System.Drawing.Point(352, 37);
			this._beginTime.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._beginTime.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._beginTime.MonthImageList = null;
			this._beginTime.Name = "_beginTime";
			this._beginTime.NullString = "No date is selected";
			this._beginTime.ShowCheckBox = false;
			this._beginTime.ShowDropButton = false;
			this._beginTime.ShowUpDown = true;
			this._beginTime.Size = new System.Drawing.Size(56, 20);
			this._beginTime.TabIndex = 3;
			this._beginTime.ThemedChildControls = true;
			this._beginTime.ThemesEnabled = true;
			// 
			// _endPanel
			// 
			this._endPanel.BackColor = System.Drawing.Color.Transparent;
			this._endPanel.Controls.Add(this.pictureBox2);
			this._endPanel.Controls.Add(this._endCheckBox);
			this._endPanel.Controls.Add(this._endDateLabel);
			this._endPanel.Controls.Add(this._endDate);
			this._endPanel.Controls.Add(this._endTime);
			this._endPanel.Controls.Add(this._endTimeLabel);
			this._endPanel.Controls.Add(this._endLinePanel);
			this._endPanel.Controls.Add(this._endLabel);
			this._endPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._endPanel.DockPadding.Left = 20;
			this._endPanel.DockPadding.Right = 20;
			this._endPanel.Location = new System.Drawing.Point(0, 200);
			this._endPanel.Name = "_endPanel";
			this._endPanel.Size = new System.Drawing.Size(981, 120);
			this._endPanel.TabIndex = 2;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(24, 27);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(56, 56);
			this.pictureBox2.TabIndex = 5;
			this.pictureBox2.TabStop = false;
			// 
			// _endCheckBox
			// 
			this._endCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._endCheckBox.Location = new System.Drawing.Point(107, 32);
			this._endCheckBox.Name = "_endCheckBox";
			this._endCheckBox.Size = new System.Drawing.Size(820, 24);
			this._endCheckBox.TabIndex = 4;
			this._endCheckBox.Text = "Testing";
			// 
			// _endDateLabel
			// 
			this._endDateLabel.Location = new System.Drawing.Point(104, 69);
			this._endDateLabel.Name = "_endDateLabel";
			this._endDateLabel.Size = new System.Drawing.Size(48, 23);
			this._endDateLabel.TabIndex = 2;
			this._endDateLabel.Text = "Test:";
			// 
			// _endDate
			// 
			this._endDate.BackColor = System.Drawing.SystemColors.Window;
			this._endDate.BorderColor = System.Drawing.Color.Black;
			this._endDate.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this._endDate.Calendar.Culture = new System.Globalization.CultureInfo("");
			this._endDate.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this._endDate.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this._endDate.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this._endDate.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this._endDate.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._endDate.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this._endDate.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this._endDate.Calendar.Location = new System.Drawing.Point(0, 0);
			this._endDate.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._endDate.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._endDate.Calendar.Name = "monthCalendar";
			this._endDate.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this._endDate.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._endDate.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this._endDate.Calendar.NoneButton.Name = "nullButton";
			this._endDate.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this._endDate.Calendar.NoneButton.TabIndex = 1;
			this._endDate.Calendar.NoneButton.Text = "None";
			this._endDate.Calendar.Size = new System.Drawing.Size(266, 174);
			this._endDate.Calendar.SizeToFit = true;
			this._endDate.Calendar.TabIndex = 0;
			this._endDate.Calendar.ThemedEnabledGrid = true;
			this._endDate.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._endDate.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._endDate.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this._endDate.Calendar.TodayButton.Name = "todayButton";
			this._endDate.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this._endDate.Calendar.TodayButton.TabIndex = 0;
			this._endDate.Calendar.TodayButton.Text = "Today";
			this._endDate.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._endDate.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this._endDate.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this._endDate.CalendarSize = new System.Drawing.Size(208, 176);
			this._endDate.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this._endDate.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this._endDate.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._endDate.Culture = new System.Globalization.CultureInfo("");
			this._endDate.CustomDrop = false;
			this._endDate.CustomFormat = "";
			this._endDate.CustomPopupWindow = null;
			this._endDate.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this._endDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this._endDate.Location = new System.Drawing.Point(152, 66);
			this._endDate.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._endDate.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._endDate.MonthImageList = null;
			this._endDate.Name = "_endDate";
			this._endDate.NullString = "No date is selected";
			this._endDate.ShowCheckBox = false;
			this._endDate.Size = new System.Drawing.Size(96, 20);
			this._endDate.TabIndex = 3;
			this._endDate.ThemedChildControls = true;
			this._endDate.ThemesEnabled = true;
			// 
			// _endTime
			// 
			this._endTime.BackColor = System.Drawing.SystemColors.Window;
			this._endTime.BorderColor = System.Drawing.Color.Black;
			this._endTime.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
			this._endTime.Calendar.Culture = new System.Globalization.CultureInfo("");
			this._endTime.Calendar.DayNamesFont = new System.Drawing.Font("Verdana", 8F);
			this._endTime.Calendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this._endTime.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
			this._endTime.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this._endTime.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._endTime.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
			this._endTime.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
			this._endTime.Calendar.Location = new System.Drawing.Point(0, 0);
			this._endTime.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._endTime.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._endTime.Calendar.Name = "monthCalendar";
			this._endTime.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
			this._endTime.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._endTime.Calendar.NoneButton.Location = new System.Drawing.Point(194, 0);
			this._endTime.Calendar.NoneButton.Name = "nullButton";
			this._endTime.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
			this._endTime.Calendar.NoneButton.TabIndex = 1;
			this._endTime.Calendar.NoneButton.Text = "None";
			this._endTime.Calendar.Size = new System.Drawing.Size(266, 174);
			this._endTime.Calendar.SizeToFit = true;
			this._endTime.Calendar.TabIndex = 0;
			this._endTime.Calendar.ThemedEnabledGrid = true;
			this._endTime.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._endTime.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._endTime.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
			this._endTime.Calendar.TodayButton.Name = "todayButton";
			this._endTime.Calendar.TodayButton.Size = new System.Drawing.Size(194, 20);
			this._endTime.Calendar.TodayButton.TabIndex = 0;
			this._endTime.Calendar.TodayButton.Text = "Today";
			this._endTime.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._endTime.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this._endTime.CalendarMonthBackground = System.Drawing.SystemColors.Window;
			this._endTime.CalendarSize = new System.Drawing.Size(208, 176);
			this._endTime.CalendarTitleBackColor = System.Drawing.SystemColors.ActiveCaption;
			this._endTime.CalendarTitleForeColor = System.Drawing.SystemColors.ControlText;
			this._endTime.CalendarTrailingForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this._endTime.Culture = new System.Globalization.CultureInfo("");
			this._endTime.CustomDrop = false;
			this._endTime.CustomFormat = "HH:mm";
			this._endTime.CustomPopupWindow = null;
			this._endTime.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
			this._endTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._endTime.Location = new System.Drawing.Point(352, 66);
			this._endTime.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			this._endTime.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this._endTime.MonthImageList = null;
			this._endTime.Name = "_endTime";
			this._endTime.NullString = "No date is selected";
			this._endTime.ShowCheckBox = false;
			this._endTime.ShowDropButton = false;
			this._endTime.ShowUpDown = true;
			this._endTime.Size = new System.Drawing.Size(56, 20);
			this._endTime.TabIndex = 3;
			this._endTime.ThemedChildControls = true;
			this._endTime.ThemesEnabled = true;
			// 
			// _endTimeLabel
			// 
			this._endTimeLabel.Location = new System.Drawing.Point(304, 69);
			this._endTimeLabel.Name = "_endTimeLabel";
			this._endTimeLabel.Size = new System.Drawing.Size(48, 23);
			this._endTimeLabel.TabIndex = 2;
			this._endTimeLabel.Text = "Test:";
			// 
			// _endLinePanel
			// 
			this._endLinePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._endLinePanel.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Middle;
			this._endLinePanel.LineType = BELMEDOR.UI.Common.Controls.LineType.Horizontal;
			this._endLinePanel.LineWidth = 1;
			this._endLinePanel.Location = new System.Drawing.Point(20, 16);
			this._endLinePanel.Name = "_endLinePanel";
			this._endLinePanel.Size = new System.Drawing.Size(941, 1);
			this._endLinePanel.TabIndex = 1;
			// 
			// _endLabel
			// 
			this._endLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._endLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._endLabel.Location = new System.Drawing.Point(20, 0);
			this._endLabel.Name = "_endLabel";
			this._endLabel.Size = new System.Drawing.Size(941, 16);
			this._endLabel.TabIndex = 0;
			this._endLabel.Text = "Test";
			// 
			// SoftwareScheduleControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._endPanel);
			this.Controls.Add(this._beginPanel);
			this.Controls.Add(this._selectSchedulePanel);
			this.Name = "SoftwareScheduleControl";
			this.Size = new System.Drawing.Size(981, 594);
			this._selectSchedulePanel.ResumeLayout(false);
			this._beginPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._beginDate.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._beginDate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._beginTime.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._beginTime)).EndInit();
			this._endPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._endDate.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._endDate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._endTime.Calendar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._endTime)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region My Code
		//----- My Code ---------------------------------
		private void MyInitialization()
		{
			// The labels hold "Test" placeholder text from the designer until this point. The
			// begin and end panels share the same date and time resource keys.
			_beginDateLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.DateLabelText");
			_beginTimeLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.TimeLabelText");
			// The end labels reuse the begin labels' resource keys, so both panels always show the
			// same captions.
			_endDateLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.DateLabelText");
			_endTimeLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.TimeLabelText");

			// This replaces the system title colours set by the designer with the application
			// theme. Moving it before InitializeComponent would let the designer values win.
			_beginDate.CalendarTitleBackColor = UIManager.Color.AppTitle1;
			_beginDate.CalendarTitleForeColor = UIManager.Color.AppTitleText;

			// The end date picker gets the same theme colours as the begin one. The time pickers
			// keep the designer's system colours, since they show no drop-down calendar.
			_endDate.CalendarTitleBackColor = UIManager.Color.AppTitle1;
			_endDate.CalendarTitleForeColor = UIManager.Color.AppTitleText;
			
		}
		#endregion
	}
}
