/*
 * Builds a three-section scheduling panel: a heading with "now" and "later" radio buttons, a begin
 * section holding the remote-install check box, and an end section with a check box, a date picker
 * and a time picker. The constructor runs the designer layout first, then MyInitialization. The
 * class handles no events and reads no values. The owning page reads the user's choices through
 * the read-only properties.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Wizard page for an install schedule: now or later, an optional remote install, and an
	/// optional end date and time. Its controls are exposed through read-only properties so the
	/// owning page can read and localize them.
	/// </summary>
	public class SelectSKInstallScheduleControl : AppPageStandardPanel
	{
		/// <summary>
		/// Fields are protected so subclasses can reach controls that have no public property, such
		/// as _endDateLabel and _endTimeLabel.
		/// </summary>
		protected System.Windows.Forms.Panel _selectSchedulePanel;
		protected System.Windows.Forms.Label _selectScheduleLabel;
		protected LinePanel _selectScheduleLinePanel;
		protected System.Windows.Forms.RadioButton _nowRadioButton;
		protected System.Windows.Forms.RadioButton _laterRadioButton;
		protected System.Windows.Forms.Panel _beginPanel;
		protected System.Windows.Forms.Label _beginLabel;
		protected LinePanel _beginLinePanel;
		protected System.Windows.Forms.Panel _endPanel;
		protected System.Windows.Forms.Label _endLabel;
		protected LinePanel _endLinePanel;
		protected System.Windows.Forms.CheckBox _endCheckBox;
		protected System.Windows.Forms.Label _endDateLabel;
		protected Syncfusion.Windows.Forms.Tools.DateTimePickerExt _endDate;
		protected System.Windows.Forms.Label _endTimeLabel;
		protected Syncfusion.Windows.Forms.Tools.DateTimePickerExt _endTime;
		private System.Windows.Forms.PictureBox pictureBox2;
		/// <summary>
		/// Private, so outside code reaches it only through InstallRemoteCheck.
		/// </summary>
		private System.Windows.Forms.CheckBox _RemoteCheckBox;

		/// <summary>
		/// Each property returns the live control, not a copy of its state, so changes made by the
		/// caller show on the page at once.
		/// </summary>
		public Label SelectScheduleLabel
		{
		    get { return _selectScheduleLabel; }
		}
		public Label BeginLabel
		{
			get{return _beginLabel;}
		}
		public Label EndLabel
		{
			get{return _endLabel;}
		}
		public RadioButton NowRadioButton
		{
			get{return _nowRadioButton;}
		}
		public RadioButton LaterRadioButton
		{
			get{return _laterRadioButton;}
		}
		public Panel BeginPanel
		{
		    get { return _beginPanel; }
		}
        public Panel EndPanel
        {
            get { return _endPanel; }
        }
		public CheckBox EndCheckBox
		{
			get{return _endCheckBox;}
		}
        /// <summary>
        /// Exposes _RemoteCheckBox, which sits inside _beginPanel.
        /// </summary>
        public CheckBox InstallRemoteCheck
        {
            get { return _RemoteCheckBox;}
        }
		public DateTimePickerExt EndDate
		{
			get{return _endDate;}
		}
		/// <summary>
		/// Holds only the time of day, shown in "HH:mm" format; any date part has to come from
		/// EndDate.
		/// </summary>
		public DateTimePickerExt EndTime
		{
			get{return _endTime;}
		}

		#region Win Form Designer Generated Variables.
		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		public SelectSKInstallScheduleControl()
		{
			// The panels are added to Controls with the end panel first. With Top docking the last
			// one added docks highest, so the schedule section sits at the top, with begin and
			// then end below it.
			InitializeComponent();

			// Runs after InitializeComponent so these values replace the designer placeholders
			// ("Test", "Test:") and the designer colours of the calendar title.
			MyInitialization();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Win Form Designer Generated Code
		/// <summary>
		/// This method is required for Win Form Designer support. 
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SelectSKInstallScheduleControl));
            this._selectSchedulePanel = new System.Windows.Forms.Panel();
            this._nowRadioButton = new System.Windows.Forms.RadioButton();
            this._selectScheduleLinePanel = new BELMEDOR.UI.Common.Controls.LinePanel();
            this._selectScheduleLabel = new System.Windows.Forms.Label();
            this._laterRadioButton = new System.Windows.Forms.RadioButton();
            this._beginPanel = new System.Windows.Forms.Panel();
            this._beginLinePanel = new BELMEDOR.UI.Common.Controls.LinePanel();
            this._beginLabel = new System.Windows.Forms.Label();
            this._endPanel = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this._endCheckBox = new System.Windows.Forms.CheckBox();
            this._endDateLabel = new System.Windows.Forms.Label();
            this._endDate = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
            this._endTime = new Syncfusion.Windows.Forms.Tools.DateTimePickerExt();
            this._endTimeLabel = new System.Windows.Forms.Label();
            this._endLinePanel = new BELMEDOR.UI.Common.Controls.LinePanel();
            this._endLabel = new System.Windows.Forms.Label();
            this._RemoteCheckBox = new System.Windows.Forms.CheckBox();
            _selectSchedulePanel.SuspendLayout();
            _beginPanel.SuspendLayout();
            _endPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_endDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_endDate.Calendar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_endTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_endTime.Calendar)).BeginInit();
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
            this._selectSchedulePanel.Size = new System.Drawing.Size(807, 104);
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
            this._selectScheduleLinePanel.Size = new System.Drawing.Size(767, 1);
            this._selectScheduleLinePanel.TabIndex = 1;
            // 
            // _selectScheduleLabel
            // 
            this._selectScheduleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._selectScheduleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._selectScheduleLabel.Location = new System.Drawing.Point(20, 20);
            this._selectScheduleLabel.Name = "_selectScheduleLabel";
            this._selectScheduleLabel.Size = new System.Drawing.Size(767, 16);
            this._selectScheduleLabel.TabIndex = 0;
            this._selectScheduleLabel.Text = "Test";
            // 
            // _laterRadioButton
            // 
            this._laterRadioButton.Location = new System.Drawing.Point(24, 72);
            this._laterRadioButton.Name = "_laterRadioButton";
            this._laterRadioButton.Size = new System.Drawing.Size(184, 24);
            this._laterRadioButton.TabIndex = 2;
            // 
            // _beginPanel
            // 
            this._beginPanel.BackColor = System.Drawing.Color.Transparent;
            this._beginPanel.Controls.Add(this._RemoteCheckBox);
            this._beginPanel.Controls.Add(this._beginLinePanel);
            this._beginPanel.Controls.Add(this._beginLabel);
            this._beginPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._beginPanel.DockPadding.Left = 20;
            this._beginPanel.DockPadding.Right = 20;
            this._beginPanel.Location = new System.Drawing.Point(0, 104);
            this._beginPanel.Name = "_beginPanel";
            this._beginPanel.Size = new System.Drawing.Size(807, 64);
            this._beginPanel.TabIndex = 1;
            // 
            // _beginLinePanel
            // 
            this._beginLinePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._beginLinePanel.LineAlignment = BELMEDOR.UI.Common.Controls.LineAlignment.Middle;
            this._beginLinePanel.LineType = BELMEDOR.UI.Common.Controls.LineType.Horizontal;
            this._beginLinePanel.LineWidth = 1;
            this._beginLinePanel.Location = new System.Drawing.Point(20, 16);
            this._beginLinePanel.Name = "_beginLinePanel";
            this._beginLinePanel.Size = new System.Drawing.Size(767, 1);
            this._beginLinePanel.TabIndex = 1;
            // 
            // _beginLabel
            // 
            this._beginLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._beginLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._beginLabel.Location = new System.Drawing.Point(20, 0);
            this._beginLabel.Name = "_beginLabel";
            this._beginLabel.Size = new System.Drawing.Size(767, 16);
            this._beginLabel.TabIndex = 0;
            this._beginLabel.Text = "Test";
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
            this._endPanel.Location = new System.Drawing.Point(0, 168);
            this._endPanel.Name = "_endPanel";
            this._endPanel.Size = new System.Drawing.Size(807, 120);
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
            this._endCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._endCheckBox.Location = new System.Drawing.Point(107, 32);
            this._endCheckBox.Name = "_endCheckBox";
            this._endCheckBox.Size = new System.Drawing.Size(646, 24);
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
            this._endDate.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
            this._endDate.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this._endDate.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._endDate.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
            this._endDate.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
            this._endDate.Calendar.Location = new System.Drawing.Point(0, 0);
            this._endDate.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
            this._endDate.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this._endDate.Calendar.Name = "monthCalendar";
            // 
            // monthCalendar.NoneButton
            // 
            this._endDate.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
            this._endDate.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._endDate.Calendar.NoneButton.Location = new System.Drawing.Point(229, 0);
            this._endDate.Calendar.NoneButton.Name = "nullButton";
            this._endDate.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
            this._endDate.Calendar.NoneButton.TabIndex = 1;
            this._endDate.Calendar.NoneButton.Text = "None";
            this._endDate.Calendar.Size = new System.Drawing.Size(301, 174);
            this._endDate.Calendar.SizeToFit = true;
            this._endDate.Calendar.TabIndex = 0;
            this._endDate.Calendar.ThemedEnabledGrid = true;
            // 
            // monthCalendar.TodayButton
            // 
            this._endDate.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._endDate.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._endDate.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
            this._endDate.Calendar.TodayButton.Name = "todayButton";
            this._endDate.Calendar.TodayButton.Size = new System.Drawing.Size(229, 20);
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
            this._endDate.TabStop = true;
            this._endDate.ThemedChildControls = true;
            this._endDate.ThemesEnabled = true;
            // 
            // _endTime
            // 
            this._endTime.BackColor = System.Drawing.SystemColors.Window;
            this._endTime.BorderColor = System.Drawing.Color.Black;
            this._endTime.Calendar.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
            this._endTime.Calendar.Culture = new System.Globalization.CultureInfo("");
            this._endTime.Calendar.DaysHeaderInterior = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.PeachPuff, System.Drawing.Color.AntiqueWhite);
            this._endTime.Calendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this._endTime.Calendar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._endTime.Calendar.ForeColor = System.Drawing.SystemColors.ControlText;
            this._endTime.Calendar.HeadForeColor = System.Drawing.SystemColors.ControlText;
            this._endTime.Calendar.Location = new System.Drawing.Point(0, 0);
            this._endTime.Calendar.MaxValue = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
            this._endTime.Calendar.MinValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this._endTime.Calendar.Name = "monthCalendar";
            // 
            // monthCalendar.NoneButton
            // 
            this._endTime.Calendar.NoneButton.Dock = System.Windows.Forms.DockStyle.Right;
            this._endTime.Calendar.NoneButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._endTime.Calendar.NoneButton.Location = new System.Drawing.Point(229, 0);
            this._endTime.Calendar.NoneButton.Name = "nullButton";
            this._endTime.Calendar.NoneButton.Size = new System.Drawing.Size(72, 20);
            this._endTime.Calendar.NoneButton.TabIndex = 1;
            this._endTime.Calendar.NoneButton.Text = "None";
            this._endTime.Calendar.Size = new System.Drawing.Size(301, 174);
            this._endTime.Calendar.SizeToFit = true;
            this._endTime.Calendar.TabIndex = 0;
            this._endTime.Calendar.ThemedEnabledGrid = true;
            // 
            // monthCalendar.TodayButton
            // 
            this._endTime.Calendar.TodayButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._endTime.Calendar.TodayButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._endTime.Calendar.TodayButton.Location = new System.Drawing.Point(0, 0);
            this._endTime.Calendar.TodayButton.Name = "todayButton";
            this._endTime.Calendar.TodayButton.Size = new System.Drawing.Size(229, 20);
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
            this._endTime.TabStop = true;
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
            this._endLinePanel.Size = new System.Drawing.Size(767, 1);
            this._endLinePanel.TabIndex = 1;
            // 
            // _endLabel
            // 
            this._endLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._endLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._endLabel.Location = new System.Drawing.Point(20, 0);
            this._endLabel.Name = "_endLabel";
            this._endLabel.Size = new System.Drawing.Size(767, 16);
            this._endLabel.TabIndex = 0;
            this._endLabel.Text = "Test";
            // 
            // _RemoteCheckBox
            // 
            this._RemoteCheckBox.Location = new System.Drawing.Point(24, 24);
            this._RemoteCheckBox.Name = "_RemoteCheckBox";
            this._RemoteCheckBox.Size = new System.Drawing.Size(616, 24);
            this._RemoteCheckBox.TabIndex = 2;
            this._RemoteCheckBox.Text = "checkBox1";
            // 
            // SelectSKInstallScheduleControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._endPanel);
            this.Controls.Add(this._beginPanel);
            this.Controls.Add(this._selectSchedulePanel);
            this.Name = "SelectSKInstallScheduleControl";
            this.Size = new System.Drawing.Size(807, 541);
            _selectSchedulePanel.ResumeLayout(false);
            _beginPanel.ResumeLayout(false);
            _endPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_endDate.Calendar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_endDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_endTime.Calendar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_endTime)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region Private helper
		private void MyInitialization()
		{
			// The page opens with "now" selected. Both radio buttons share _selectSchedulePanel,
			// so checking one clears the other.
			_nowRadioButton.Checked=true;
			// Only these two field labels are localized here. The section headings and check boxes
			// keep their designer text ("Test", "Testing", "checkBox1") until the owner replaces
			// it through the properties.
			_endDateLabel.Text=LocalizableResources.GetString("string.SoftwareScheduleControl.DateLabelText");
			_endTimeLabel.Text=LocalizableResources.GetString("string.SoftwareScheduleControl.TimeLabelText");
			// Only _endDate gets the application title colours; _endTime keeps ActiveCaption
			// because it shows spin buttons instead of a drop-down calendar.
			_endDate.CalendarTitleBackColor=UIManager.Color.AppTitle1;
			_endDate.CalendarTitleForeColor=UIManager.Color.AppTitleText;
		}
		#endregion
	}
}
