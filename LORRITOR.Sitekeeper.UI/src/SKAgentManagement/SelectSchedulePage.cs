using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement
{
	/// <summary>
	/// This page allows user select install options such as install/uninstall now
	/// or later, and begin / end date/time for install job.
	/// </summary>
	public class SelectSchedulePage : UuiAppPage
	{
		#region Data members
		protected AppPageWizardPanel _pageWizardPanel = null;
		protected SoftwareScheduleControl _softwareScheduleControl = null;

		// This is the _selectOptionsTaskItem associated with this page. We cannot use
		// the LinkedTaskItem provided by the framework due to circular reference issues.
		// _selectOptionsTaskItem will maintain the state status of separate SelectOptionsPage(s)
		// regardless of install/uninstall.
		protected TaskItem _selectOptionsTaskItem = null;
		
		/// <summary>
		/// True builds the install variant and false the uninstall variant; it picks the button
		/// text, resource strings and the task items navigated to.
		/// </summary>
		protected bool _bInstall = true;

		// True while ReloadOldSettings restores the controls, so their handlers do not save.
		private bool _bReloading = false;

		#endregion


		#region constructor

		/// <summary>
		/// The flag is stored before MyInitialization runs, because initialization reads it to set
		/// the action button text.
		/// </summary>
		public SelectSchedulePage (bool bInstall)		
		{
			_bInstall = bInstall;
			// Initialize pieces of the main control collection
			MyInitialization();
		}

		#endregion // constructor

		
		
		#region methods

		/// <summary>
		/// use the initializer to initialize this page
		/// </summary>
		private void MyInitialization ()
		{
			this._pageWizardPanel = new BELMEDOR.UI.Common.Controls.AppPageWizardPanel();
			this._softwareScheduleControl = new SoftwareScheduleControl();
			
			// Layout is suspended on both the panel and the page while the children are added, and
			// resumed at the end, so the page lays out once instead of per control.
			this._pageWizardPanel.SuspendLayout();
			this.SuspendLayout();

			// 
			// _softwareScheduleControl
			// 
			this._softwareScheduleControl.Dock = DockStyle.Fill;

			// 
			// _pageWizardPanel
			// 
			_pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SoftwareDeployment.SelectSchedule.DescriptionText");
			_pageWizardPanel.HeaderText = LocalizableResources.GetString("string.SoftwareDeployment.SelectSchedule.HeaderText");
			_pageWizardPanel.HeaderImage = (System.Drawing.Image)LocalizableResources.GetObject("Image.SKApp.SelectSchedule");
			this._pageWizardPanel.InnerPanel.Controls.Add(this._softwareScheduleControl);
			this._softwareScheduleControl.BringToFront();
			if (_bInstall)
			{
				_pageWizardPanel.ActionButtonText = "Install";
			}
			else
			{
				_pageWizardPanel.ActionButtonText = "UnInstall";
			}
			// The action button starts disabled; UpdateControlState is the only method that
			// enables it, and only when the page manager reports all requirements completed.
			_pageWizardPanel.ActionButtonEnabled = false;
			this.InnerPanel.Controls.Add(this._pageWizardPanel);

			// The page counts as required but is already marked complete, since "now" with no end
			// time is a valid schedule without any user input.
			this.IsRequired = true;
			this.IsRequirementCompleted = true;
			
			this._pageWizardPanel.ResumeLayout (false);
			this.ResumeLayout (false);
			
			// Subscribe to events such as when this page becomes active
			SubscribeToEvents();
			
			// This runs before any page manager is attached, so it returns at its null check and
			// writes nothing.
			UpdateScheduleInformation();
		}


		/// <summary>
		/// This method subscribes to some useful events in this page.
		/// </summary>
		private void SubscribeToEvents ()
		{
			// Subscribe to when the page state has been updated (without the user actually 
			// explicitly requesting the Next or Back buttons)
			this.PageLoaded += new EventHandler(OnPageLoaded);
			this.AppPageManagerChanged += new EventHandler (OnAppPageManagerChanged);
			// Events of AppPageWizardPanel control
			this._pageWizardPanel.ActionButtonClicked += new EventHandler (this.OnActionButtonClicked);
			this._pageWizardPanel.BackButtonClicked += new System.EventHandler(this.OnBackButtonClicked);
			this._pageWizardPanel.NextButtonClicked += new System.EventHandler(this.OnNextButtonClicked);
			this._pageWizardPanel.CancelButtonClicked += new System.EventHandler(this.OnCancelButtonClicked);
			this._pageWizardPanel.HelpButtonClicked += new System.EventHandler(this._pageWizardPanel_HelpButtonClicked);
			// Events of SoftwareScheduleControl control
			this._softwareScheduleControl.NowRadioButton.CheckedChanged += new EventHandler(this.OnNowRadioButton);
			this._softwareScheduleControl.LaterRadioButton.CheckedChanged += new EventHandler(this.OnLaterRadioButton);
			this._softwareScheduleControl.EndCheckBox.CheckedChanged += new EventHandler(this.OnEndCheckBox);
			this._softwareScheduleControl.BeginDate.ValueChanged += new EventHandler(this.BeginDate_ValueChanged);
			this._softwareScheduleControl.BeginTime.ValueChanged += new EventHandler(this.BeginTime_ValueChanged);
			this._softwareScheduleControl.EndDate.ValueChanged += new EventHandler(this.EndDate_ValueChanged);
			this._softwareScheduleControl.EndTime.ValueChanged += new EventHandler(this.EndTime_ValueChanged);
		}


		/// <summary>
		/// Initializes the page
		/// </summary>
		private void InitializePage ()
		{
			// The button text and labels are set again on every load, so the install or uninstall
			// wording is restored each time the page is shown.
			if (_bInstall)
			{
				_pageWizardPanel.ActionButtonText = "Install";
				_softwareScheduleControl.SelectScheduleLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.SelectScheduleLabelText");
				_softwareScheduleControl.NowRadioButton.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallNowRadioButtonText");
				_softwareScheduleControl.LaterRadioButton.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallLaterRadioButtonText");
				_softwareScheduleControl.BeginLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallBeginLabelText");
				_softwareScheduleControl.EndLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallEndLabelText");
				_softwareScheduleControl.EndCheckBox.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallEndCheckBoxText");
			}
			else
			{
				_pageWizardPanel.ActionButtonText = "Uninstall";
				_softwareScheduleControl.SelectScheduleLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.SelectScheduleLabelText");
				_softwareScheduleControl.NowRadioButton.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallNowRadioButtonText");
				_softwareScheduleControl.LaterRadioButton.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallLaterRadioButtonText");
				_softwareScheduleControl.BeginLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallBeginLabelText");
				_softwareScheduleControl.EndLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallEndLabelText");
				_softwareScheduleControl.EndCheckBox.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallEndCheckBoxText");
			}
			// Saved choices are reloaded last, after the labels, so the controls reflect the
			// shared data and not the defaults.
			ReloadOldSettings();
		}

		/// <summary>
		/// Occurs when the page is loaded. "Loading" the page does not mean rendering the control
		/// on the screen, but whenever the task item is activated before the page is displayed on the screen.
		/// </summary>
		protected void OnPageLoaded (object sender, EventArgs e)
		{
			// The group container is saved before the page reinitializes its controls from shared
			// data.
			if (SKApp.GroupContainer != null)
			{
				SKApp.GroupContainer.Save();
			}
			InitializePage();
			// The result is not used; the call only runs the permission check.
			NeedUpdatePermission();
		}

		/// <summary>
		/// Any exception from the permission manager is swallowed and reported as false, so page
		/// loading is never stopped by it.
		/// </summary>
		private bool NeedUpdatePermission()
		{
			bool retValue = false;

			try{
				LORRITOR.Sitekeeper.SKAPI.PermissionManager oPermissionManager = SKApp.SKSession.NewPermissionManager (1);
				retValue = oPermissionManager.NeedUpdatePermission();
				// DeleteObject is skipped if NeedUpdatePermission throws, because it is inside the
				// same try.
				SKApp.SKSession.DeleteObject(oPermissionManager);
			} catch {;}
			return retValue;
		}

		/// <summary>
		/// Occurs when the back button is enabled and clicked. Note: The AppPageWizardPanel control
		/// automatically handles hooking up the back/next buttons to the necessary validation code and
		/// calling this method based on the result.
		/// </summary>
		protected void OnBackButtonClicked(object sender, EventArgs e)
		{
			// Save info on page to shared data
			UpdateScheduleInformation();

			// Schedule data is saved before navigating, so returning to this page restores the
			// same choices.
			if(_bInstall)
			{
				// Move to the previous page
				this.PerformTaskItemClick("SKAgentManagement.InstallSpecifySharePage");
			}
			else
			{
				// Move to the previous page
				this.PerformTaskItemClick("SKAgentManagement.UnInstallSpecifySharePage");
			}
		}


		/// <summary>
		/// Occurs when the next button is enabled and clicked. Note: The AppPageWizardPanel control
		/// automatically handles hooking up the back/next buttons to the necessary validation code and
		/// calling this method based on the result.
		/// </summary>
		protected void OnNextButtonClicked(object sender, EventArgs e)
		{
			// Save info on page to shared data
			UpdateScheduleInformation();

			if(_bInstall)
			{
				// Move to the next page
				this.PerformTaskItemClick("SKAgentManagement.InstallSummaryPage");
			}
			else
			{
				// Move to the next page
				this.PerformTaskItemClick("SKAgentManagement.UnInstallSummaryPage");
			}
		}

		/// <summary>
		/// Occurs when the button is enabled and clicked.
		/// </summary>
		protected void OnActionButtonClicked(object sender, EventArgs e)
		{
			UpdateScheduleInformation();
			// Without a page manager there is no shared data and no operation to run, so the click
			// does nothing.
			if (_appPageManager == null)
			{
				return;
			}
			if (_bInstall)
			{
				((LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware.AppPageManager)_appPageManager).PerformOperation();
			}
			else
			{
				((LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware.AppPageManager)_appPageManager).PerformOperation();
			}
		}


		/// <summary>
		/// Occurs when the Cancel action has been clicked
		/// </summary>
		protected void OnCancelButtonClicked (object sender, EventArgs e)
		{
			// Shared data is updated even on cancel; ClearPages then runs immediately after.
			UpdateScheduleInformation ();

			// Clear all app pages
			this.AppPageManager.ClearPages();
			// Move back to first page
			this.PerformTaskItemClick ("Configure.ManageAgentComputersPage");
		}

		private void OnNowRadioButton (object sender, EventArgs e)
		{
			// This handler fires both for the button being checked and for it being unchecked, so
			// shared data is saved on either change.
			UpdateScheduleInformation ();// save update

			if (_softwareScheduleControl.NowRadioButton.Checked)
			{
				_softwareScheduleControl.BeginPanel.Enabled = false;
				// Choosing "now" resets the end date and time to the current moment, so an end
				// time left over from a later schedule is dropped.
				_softwareScheduleControl.EndDate.Value = System.DateTime.Now;
				_softwareScheduleControl.EndTime.Value = System.DateTime.Now; 
			}

		}

		private void OnLaterRadioButton (object sender, EventArgs e)
		{
			UpdateScheduleInformation ();// save update

			if (_softwareScheduleControl.LaterRadioButton.Checked)
			{
				_softwareScheduleControl.BeginPanel.Enabled = true;
				// Choosing "later" copies the begin values into the end fields, so the end time
				// starts equal to the begin time.
				_softwareScheduleControl.EndDate.Value = _softwareScheduleControl.BeginDate.Value;
				_softwareScheduleControl.EndTime.Value = _softwareScheduleControl.BeginTime.Value;
			}
		}

		/// <summary>
		/// The end date and time pickers are editable only while the end check box is checked.
		/// </summary>
		private void OnEndCheckBox (object sender, EventArgs e)
		{
			UpdateScheduleInformation ();// save update

			if (_softwareScheduleControl.EndCheckBox.Checked)
			{
				_softwareScheduleControl.EndDate.Enabled = true;
				_softwareScheduleControl.EndTime.Enabled = true;
			}
			else
			{
				_softwareScheduleControl.EndDate.Enabled = false;
				_softwareScheduleControl.EndTime.Enabled = false;
			}
		}

		private void BeginDate_ValueChanged (object sender, EventArgs e)
		{
			UpdateScheduleInformation ();// save update

			// Changing the begin date always moves the end date to match it, so any end date
			// entered earlier is overwritten.
			_softwareScheduleControl.EndDate.Value = _softwareScheduleControl.BeginDate.Value;
		}

		private void BeginTime_ValueChanged (object sender, EventArgs e)
		{
			UpdateScheduleInformation ();// save update

			_softwareScheduleControl.EndTime.Value = _softwareScheduleControl.BeginTime.Value;
		}

		private void EndDate_ValueChanged (object sender, EventArgs e)
		{
			// The check that the end time is not before the begin time applies only to "later";
			// with "now" the end fields are compared to nothing.
			if (_softwareScheduleControl.LaterRadioButton.Checked)
			{
				UpdateScheduleInformation ();// save update

				// Setting the value inside its own ValueChanged handler fires the event again.
				// That second call stops, because the dates are then equal.
				if(_softwareScheduleControl.EndDate.Value < _softwareScheduleControl.BeginDate.Value)
				{
					_softwareScheduleControl.EndDate.Value = _softwareScheduleControl.BeginDate.Value;
				}
			}
		}

		private void EndTime_ValueChanged (object sender, EventArgs e)
		{
			if (_softwareScheduleControl.LaterRadioButton.Checked)
			{
				UpdateScheduleInformation ();// save update

				// The times are compared only when the end date is not after the begin date, so an
				// earlier clock time on a later day is kept.
				if(_softwareScheduleControl.EndDate.Value.Date <= _softwareScheduleControl.BeginDate.Value.Date && _softwareScheduleControl.EndTime.Value.TimeOfDay < _softwareScheduleControl.BeginTime.Value.TimeOfDay)
				{
					_softwareScheduleControl.EndTime.Value = _softwareScheduleControl.BeginTime.Value;
				}
			}

		}
		
		/// <summary>
		/// The flags are stored as the strings "yes" and "no", and ReloadOldSettings tests for
		/// exactly "yes". When the flag is "no", the stored date values are left in place, not
		/// removed.
		/// </summary>
		private void UpdateScheduleInformation ()
		{
			if (_appPageManager == null || _bReloading)
			{
				return;
			}
			if (_softwareScheduleControl.NowRadioButton.Checked)
			{
				_appPageManager.ShareData["beginDateSpecified"] = "no";
			}
			else if (_softwareScheduleControl.LaterRadioButton.Checked)
			{
				_appPageManager.ShareData["beginDateSpecified"] = "yes";
				_appPageManager.ShareData["beginDate"] = _softwareScheduleControl.BeginDate.Value;
				_appPageManager.ShareData["beginTime"] = _softwareScheduleControl.BeginTime.Value;
			}

			// This tests CheckState.Checked, while FormJobDescriptionString tests Checked; both
			// are true together for a two-state check box.
			if (_softwareScheduleControl.EndCheckBox.CheckState == CheckState.Checked)
			{
				_appPageManager.ShareData["endDateSpecified"] = "yes";
				_appPageManager.ShareData["endDate"] = _softwareScheduleControl.EndDate.Value;
				_appPageManager.ShareData["endTime"] = _softwareScheduleControl.EndTime.Value;
			}
			else
			{
				_appPageManager.ShareData["endDateSpecified"] = "no";
			}

			// This runs after the null check above, which FormJobDescriptionString relies on
			// because it has no check of its own for _appPageManager.
			FormJobDescriptionString();
		}

		private void FormJobDescriptionString()
		{
			string descriptionString = "";

			if (_bInstall)
			{
				descriptionString += "You chose to install the software";
			}
			else
			{
				descriptionString += "You chose to uninstall the software";
			}

			if (_softwareScheduleControl.NowRadioButton.Checked)
			{
				descriptionString += " now";
			}
			else
			{
				descriptionString += " later at ";
				// Only the begin date picker's value is shown, not the separate time picker.
				// Example: "You chose to install the software later at " followed by that date's
				// ToString().
				descriptionString += _softwareScheduleControl.BeginDate.Value.ToString();
			}

			if (_softwareScheduleControl.EndCheckBox.Checked)
			{
				descriptionString += ", ends at ";
				descriptionString += _softwareScheduleControl.EndDate.Value.ToString();
			}

			// The summary sentence is published under this key for later pages to read.
			_appPageManager.ShareData["SetItAndForgetIt"] = descriptionString;
		}

		// Load previous Job Schedule info if any
		private void ReloadOldSettings()
		{
			if (_appPageManager != null)
			{
				_bReloading = true;
				try
				{
				// The "as string" cast makes a missing or non-string entry count as "now" rather
				// than throw.
				string specified = _appPageManager.ShareData["beginDateSpecified"] as string;
				if(specified != null && specified.Equals("yes")) // Job was scheduled for later
				{
					_softwareScheduleControl.LaterRadioButton.Checked = true;

					// These casts throw if the flag is "yes" but the date entries are absent or
					// are not DateTime.
					DateTime beginDate = (DateTime)_appPageManager.ShareData["beginDate"];
					DateTime beginTime = (DateTime)_appPageManager.ShareData["beginTime"];
					_softwareScheduleControl.BeginDate.Value = beginDate;
					_softwareScheduleControl.BeginTime.Value = beginTime;
				}
				else // Job was not scheduled for later (it is now)
				{
					_softwareScheduleControl.NowRadioButton.Checked = true;

					// Resetting the pickers to the current time changes their values, which fires
					// the ValueChanged handlers; their saves into shared data are skipped while this
					// method is still running.
					_softwareScheduleControl.BeginDate.Value = System.DateTime.Now;
					_softwareScheduleControl.BeginTime.Value = System.DateTime.Now;
					_softwareScheduleControl.BeginPanel.Enabled=false;
				}

				specified = _appPageManager.ShareData["endDateSpecified"] as string;
				if(specified != null && specified.Equals("yes"))	// Job has ending date
				{
					_softwareScheduleControl.EndCheckBox.Checked = true;

					DateTime endDate = (DateTime)_appPageManager.ShareData["endDate"];
					DateTime endTime = (DateTime)_appPageManager.ShareData["endTime"];
					_softwareScheduleControl.EndDate.Value = endDate;
					_softwareScheduleControl.EndTime.Value = endTime;
					_softwareScheduleControl.EndDate.Enabled=true;
					_softwareScheduleControl.EndTime.Enabled=true;
				}
				else // Job has no ending date
				{
					_softwareScheduleControl.EndCheckBox.Checked=false;
					_softwareScheduleControl.EndDate.Value=System.DateTime.Now;
					_softwareScheduleControl.EndTime.Value=System.DateTime.Now;
					_softwareScheduleControl.EndDate.Enabled=false;
					_softwareScheduleControl.EndTime.Enabled=false;
				}
				}
				finally
				{
					_bReloading = false;
				}
			}
			else //first time through
			{	
				// A page with no manager gets defaults; the minimum values set there stop the user
				// from picking a time earlier than page creation.
				FirstTimeInitialization();
			}
		}
		
		private void FirstTimeInitialization ()
		{
			_softwareScheduleControl.NowRadioButton.Checked = true;
			_softwareScheduleControl.BeginPanel.Enabled = false;
			_softwareScheduleControl.EndDate.Enabled = false;
			_softwareScheduleControl.EndTime.Enabled = false;

			// MinValue is set to the time at the moment this runs. A later restore of an earlier
			// saved value would make the DateTimePicker throw.
			_softwareScheduleControl.BeginDate.MinValue = System.DateTime.Now;
			_softwareScheduleControl.EndDate.MinValue = System.DateTime.Now;
			_softwareScheduleControl.BeginTime.MinValue = System.DateTime.Now;
			_softwareScheduleControl.EndTime.MinValue = System.DateTime.Now;
		}

		// Saves the schedule information when the page manager changes
		private void OnAppPageManagerChanged (object sender, System.EventArgs e)
		{
			UpdateScheduleInformation ();
		}

		private void UpdateControlState ()
		{
			if (_appPageManager == null)
			{
				return;
			}

			// The action button is enabled only when every required page in the manager is
			// complete.
			_pageWizardPanel.ActionButtonEnabled = this.AppPageManager.AreAllRequirementsCompleted;
			
			// If we ever remove the temporary _selectOptionsTaskItem, this code will detect it
			// and we will try get it again using the LinkedTaskItem provided by the framework.
			if (_selectOptionsTaskItem == null && LinkedTaskItem != null)
			{
				//Determine which page was the previous page
				if(_bInstall)
				{
					_selectOptionsTaskItem = LinkedTaskItem.ParentTaskNavigator.GetTaskItem("SoftwareDeployment.InstallSoftware.SelectOptions");
				}
				else
				{
					_selectOptionsTaskItem = LinkedTaskItem.ParentTaskNavigator.GetTaskItem("SoftwareDeployment.UninstallSoftware.SelectOptions");
				}
				
			}
			if (_selectOptionsTaskItem != null)
			{
				// Re-enable TaskItem in the required app page manager to allow navigation back to that page
				_selectOptionsTaskItem.Enabled = true;
			}
		}
		private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
		{
			if (_bInstall)
			{
				Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.SIFI"));
			}
			else
			{
				Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.SIFI"));
			}
		}

		#endregion
	
	} // end class

}
