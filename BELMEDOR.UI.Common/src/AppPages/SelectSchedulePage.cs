/*
 * Wraps a schedule control in a wizard panel and copies the control's settings into the page
 * manager's shared data whenever focus leaves the panel or the user presses Back or Action. Each
 * button handler does its own work first and then calls a protected virtual hook for subclasses;
 * the hooks here are empty. The page is marked complete from construction. Copying is skipped
 * while no page manager is attached.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace BELMEDOR.UI.Common.AppPages
{
	/// <summary>
	/// Summary description for SelectSchedulePage.
	/// </summary>
	public class SelectSchedulePage : UuiAppPage
	{
		protected AppPageWizardPanel _pageWizardPanel;
		protected AppPageContentPanel _contentPanel;
		protected Controls.AppPageComponents.ScheduleControl _scheduleControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectSchedulePage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			MyInitialization();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		private void MyInitialization()
		{
			this._pageWizardPanel = new AppPageWizardPanel();
			this._contentPanel = new AppPageContentPanel();
			this._scheduleControl = new Controls.AppPageComponents.ScheduleControl();
			this._pageWizardPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// _contentPanel
			//
			this._contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._contentPanel.ShowTitle = false;
			this._contentPanel.UseSpecialPaintBackground = true;
			//
			// _pageWizardPanel
			//
			this._pageWizardPanel.NextButtonEnabled = false;
			this._pageWizardPanel.InnerPanel.Controls.Add(this._scheduleControl);
			this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SelectSchedule.DescriptionText");
			this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.SelectSchedule.HeaderText");
			this._scheduleControl.BringToFront();
			this._pageWizardPanel.ActionButtonClicked += new EventHandler(_pageWizardPanel_ActionButtonClicked);
			this._pageWizardPanel.CancelButtonClicked += new System.EventHandler(this._pageWizardPanel_CancelButtonClicked);
			this._pageWizardPanel.BackButtonClicked += new System.EventHandler(this._pageWizardPanel_BackButtonClicked);
			this._pageWizardPanel.HelpButtonClicked += new System.EventHandler(this._pageWizardPanel_HelpButtonClicked);
			// Focus leaving the panel also copies the schedule, so the shared data is refreshed
			// without a button click as well.
			this._pageWizardPanel.Leave += new System.EventHandler(this._pageWizardPanel_OnLeave);
			this.InnerPanel.Controls.Add(this._pageWizardPanel);
			//
			// SelectSchedulePage
			//
			this.IsRequirementCompleted = true;
			// Forwards ParentChanged to OnParentChanged, which this class leaves empty for
			// subclasses to override.
			this.ParentChanged += new EventHandler(SelectSchedulePage_ParentChanged);
			this._pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void SelectSchedulePage_ParentChanged(object sender, EventArgs e)
		{
			this.OnParentChanged(e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
		}

		/// <summary>
		/// Back and Action hooks run after the schedule has been copied into shared data; Cancel
		/// and Help hooks run without copying.
		/// </summary>
		protected virtual void OnBackButtonClicked(EventArgs e)
		{
		}

		protected virtual void OnHelpButtonClicked(EventArgs e)
		{
		}

		protected virtual void OnNextButtonClicked(EventArgs e)
		{
		}

		protected virtual void OnActionButtonClicked(EventArgs e)
		{
		}

		protected virtual void OnCancelButtonClicked(EventArgs e)
		{
		}


		private void _pageWizardPanel_OnLeave(object sender, System.EventArgs e)
		{
			UpdateScheduleData();
		}

		private void _pageWizardPanel_BackButtonClicked(object sender, EventArgs e)
		{
			// Copying first means a subclass hook that reads ShareData sees the current schedule.
			UpdateScheduleData();
			OnBackButtonClicked(e);
		}

		private void _pageWizardPanel_ActionButtonClicked(object sender, EventArgs e)
		{
			UpdateScheduleData();
			this.OnActionButtonClicked(e);
		}

		private void _pageWizardPanel_CancelButtonClicked(object sender, EventArgs e)
		{
			// Cancel goes straight to the hook, leaving whatever schedule was last copied in
			// shared data.
			this.OnCancelButtonClicked(e);
		}

		private void UpdateScheduleData()
		{
			// Without a page manager there is nowhere to store the values, and the Action button
			// keeps its state.
			if(this._appPageManager == null)
				return;

			// The Action button follows the manager's overall completion check, refreshed each
			// time the schedule is copied.
			this._pageWizardPanel.ActionButtonEnabled = this.AppPageManager.AreAllRequirementsCompleted;
			// Writes 21 keys, each named after the schedule control property it holds; readers
			// must use these exact spellings, including RunRecuring.
			this._appPageManager.ShareData["JobName"] = this._scheduleControl.JobName;
			this._appPageManager.ShareData["RunNow"] = this._scheduleControl.RunNow;
			this._appPageManager.ShareData["RunLater"] = this._scheduleControl.RunLater;
			this._appPageManager.ShareData["RunOnce"] = this._scheduleControl.RunOnce;
			this._appPageManager.ShareData["RunRecuring"] = this._scheduleControl.RunRecuring;
			this._appPageManager.ShareData["RunDaily"] = this._scheduleControl.RunDaily;
			this._appPageManager.ShareData["RunMonthly"] = this._scheduleControl.RunMonthly;
			this._appPageManager.ShareData["RunWeekly"] = this._scheduleControl.RunWeekly;
			this._appPageManager.ShareData["RunWeeklySelectedDays"] = this._scheduleControl.RunWeeklySelectedDays;
			this._appPageManager.ShareData["RunMonthlySpecificDay"] = this._scheduleControl.RunMonthlySpecificDay;
			this._appPageManager.ShareData["RunMonthlySpecificWeek"] = this._scheduleControl.RunMonthlySpecificWeek;
			this._appPageManager.ShareData["RunMonthlySpecificWeekday"] = this._scheduleControl.RunMonthlySpecificWeekday;
			this._appPageManager.ShareData["RunMonthlyBySpecificDay"] = this._scheduleControl.RunMonthlyBySpecificDay;
			this._appPageManager.ShareData["RunMonthlyBySpecificWeekday"] = this._scheduleControl.RunMonthlyBySpecificWeekday;
			// The run-once date and time and the recurring time are stored as separate numeric
			// parts, not as one value.
			this._appPageManager.ShareData["RunOnceDateYear"] = this._scheduleControl.RunOnceDateYear;
			this._appPageManager.ShareData["RunOnceDateMonth"] = this._scheduleControl.RunOnceDateMonth;
			this._appPageManager.ShareData["RunOnceDateDay"] = this._scheduleControl.RunOnceDateDay;
			this._appPageManager.ShareData["RunOnceTimeHour"] = this._scheduleControl.RunOnceTimeHour;
			this._appPageManager.ShareData["RunOnceTimeMinute"] = this._scheduleControl.RunOnceTimeMinute;
			this._appPageManager.ShareData["RunRecuringTimeHour"] = this._scheduleControl.RunRecuringTimeHour;
			this._appPageManager.ShareData["RunRecuringTimeMinute"] = this._scheduleControl.RunRecuringTimeMinute;
		}

		private void _pageWizardPanel_HelpButtonClicked(object sender, EventArgs e)
		{
			this.OnHelpButtonClicked(e);
		}
	}
}
