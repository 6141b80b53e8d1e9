using System;
using System.Drawing;
using LORRITOR.Sitekeeper.SKAPI;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using System.Windows.Forms;
using Microsoft.Win32;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment // LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	/// <summary>
	/// Summary description for SelectSchedulePage.
	/// </summary>
	public class SelectSchedulePage : UuiAppPage
	{
		/// <summary>
		/// True for install, false for uninstall; picks every title, button text and task item key
		/// on this page.
		/// </summary>
		protected bool _bInstall;
		protected AppPageWizardPanel _pageWizardPanel;
		protected SoftwareScheduleControl _softwareScheduleControl;
		protected TaskItem _selectOptionsTaskItem;

		// True while ReloadOldSettings restores the controls, so their handlers do not save.
		private bool _bReloading = false;

		/// <summary>
		/// bInstall is fixed for the life of the page; the install subclass passes true.
		/// </summary>
		public SelectSchedulePage(bool bInstall)
		{
			_bInstall = bInstall;
			MyInitialization();

		}

		/// <summary>
		/// Builds the layout with suspended layout, then subscribes to events, then pushes the
		/// initial schedule to ShareData.
		/// </summary>
		private void MyInitialization()
        {
			/*
			 * Create new pageWizardPanel with SoftwareScheduleControl inside, and fill 
			 * InnerPanel with the pageWizardPanel.
			 */
			_pageWizardPanel = new AppPageWizardPanel();
			_softwareScheduleControl = new SoftwareScheduleControl();
			_pageWizardPanel.SuspendLayout();
			this.SuspendLayout();

			//
			// _softwareScheduleControl
			//
			_softwareScheduleControl.Dock = DockStyle.Fill;

			//
			// _pageWizardPanel
			//
			_pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.SoftwareDeployment.SelectSchedule.DescriptionText");
			_pageWizardPanel.HeaderText = LocalizableResources.GetString("string.SoftwareDeployment.SelectSchedule.HeaderText");
			_pageWizardPanel.HeaderImage = (Image) LocalizableResources.GetObject("Image.SKApp.SelectSchedule");

			_pageWizardPanel.InnerPanel.Controls.Add(_softwareScheduleControl);
			_softwareScheduleControl.BringToFront();

			// These texts are set again in InitializePage each time the page loads.
			if (_bInstall)
			{
				this.TitleText = LocalizableResources.GetString("string.InstallSoftware");
				_pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.InstallSoftwareAction");
			}
			else
			{
				this.TitleText = LocalizableResources.GetString("string.UninstallSoftware");
				_pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.UninstallSoftwareAction");
			}

			InnerPanel.Controls.Add(_pageWizardPanel);

			// The page is required but counts as completed from the start, so it never holds back
			// the action button.
			this.IsRequired = true;
			this.IsRequirementCompleted = true;

			/*
			 * Resume layout.
			 */
			_pageWizardPanel.ResumeLayout(false);
			this.ResumeLayout(false);

			/*
			 * Subscribe to events.
			 */

			SubscribeToEvents();

			// Does nothing while no page manager is attached, since UpdateScheduleInformation
			// checks for null first.
			UpdateScheduleInformation();
		}

		private void SubscribeToEvents()
		{
			/*
			 * From UuiAppPage
			 */
			this.PageLoaded           += new EventHandler(OnPageLoaded);
			this.AppPageManagerChanged        += new EventHandler(OnAppPageManagerChanged);
			/*
			 * From the pageWizardPanel
			 */
			_pageWizardPanel.ActionButtonClicked += new EventHandler(OnActionButtonClicked);
			_pageWizardPanel.BackButtonClicked   += new EventHandler(OnBackButtonClicked);
			_pageWizardPanel.NextButtonClicked   += new EventHandler(OnNextButtonClicked);
			_pageWizardPanel.CancelButtonClicked += new EventHandler(OnCancelButtonClicked);
			_pageWizardPanel.HelpButtonClicked	 += new EventHandler(_pageWizardPanel_HelpButtonClicked);
			/*
			 * On softwareScheduleControl
			 */
			_softwareScheduleControl.NowRadioButton.CheckedChanged += new EventHandler(OnNowRadioButton);
			_softwareScheduleControl.LaterRadioButton.CheckedChanged += new EventHandler(OnLaterRadioButton);
			_softwareScheduleControl.EndCheckBox.CheckedChanged += new EventHandler(OnEndCheckBox);

			_softwareScheduleControl.BeginDate.ValueChanged += new EventHandler(BeginDate_ValueChanged);
			_softwareScheduleControl.BeginTime.ValueChanged += new EventHandler(BeginTime_ValueChanged);
			_softwareScheduleControl.EndDate.ValueChanged += new EventHandler(EndDate_ValueChanged);
			_softwareScheduleControl.EndTime.ValueChanged += new EventHandler(EndTime_ValueChanged);

		}

		private void InitializePage()
		{
			/*
			 * Initialize texts.
			 */
			if (_bInstall)
			{
				this.TitleText = LocalizableResources.GetString("string.InstallSoftware");
				_pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.InstallSoftwareAction");

				_softwareScheduleControl.SelectScheduleLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.SelectScheduleLabelText");
				_softwareScheduleControl.NowRadioButton.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallNowRadioButtonText");
				_softwareScheduleControl.LaterRadioButton.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallLaterRadioButtonText");
				_softwareScheduleControl.BeginLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallBeginLabelText");
				_softwareScheduleControl.EndLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallEndLabelText");
				_softwareScheduleControl.EndCheckBox.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.InstallEndCheckBoxText");
			}
			else
			{
				this.TitleText = LocalizableResources.GetString("string.UninstallSoftware");
				_pageWizardPanel.ActionButtonText = LocalizableResources.GetString("string.UninstallSoftwareAction");

				_softwareScheduleControl.SelectScheduleLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.SelectScheduleLabelText");
				_softwareScheduleControl.NowRadioButton.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallNowRadioButtonText");
				_softwareScheduleControl.LaterRadioButton.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallLaterRadioButtonText");
				_softwareScheduleControl.BeginLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallBeginLabelText");
				_softwareScheduleControl.EndLabel.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallEndLabelText");
				_softwareScheduleControl.EndCheckBox.Text = LocalizableResources.GetString("string.SoftwareScheduleControl.UninstallEndCheckBoxText");
			}

			UpdateControlState();

			ReloadOldSettings();
		}


		/// <summary>
		/// Saves the group container, then either sends the operator to the permissions step or
		/// fills the controls; only one of the two happens per load.
		/// </summary>
		protected void OnPageLoaded(object sender, EventArgs e)
		{
			if (SKApp.GroupContainer != null)
			{
				SKApp.GroupContainer.Save();
			}
			// When permissions need updating, InitializePage is skipped, so controls keep their
			// previous state until a later load.
			if (NeedUpdatePermission())
			{
				if (_bInstall)
				{
					PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers.SpecifyPermissions");
				}
				else
				{
					PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers.SpecifyPermissions");
				}

			}
			else
			{
				InitializePage();
			}
		}


		/// <summary>
		/// Any exception while asking is swallowed and read as "no update needed", so the page goes
		/// on to InitializePage.
		/// </summary>
		private bool NeedUpdatePermission()
		{
			bool b = false;
			try
			{
				PermissionManager pm =
					SKApp.SKSession.NewPermissionManager(2);
				b = pm.NeedUpdatePermission();
				// DeleteObject is only reached when NeedUpdatePermission does not throw.
				SKApp.SKSession.DeleteObject(pm);
			}
			catch
			{
			}
			return b;
		}


		/// <summary>
		/// Each navigation handler stores the schedule first, so the next step reads current values
		/// from ShareData.
		/// </summary>
		protected void OnBackButtonClicked(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			if (_bInstall)
			{
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectComputers");
			}
			else
			{
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectComputers");
			}
		}


		protected void OnNextButtonClicked(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			if (_bInstall)
			{
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectOptions");
			}
			else
			{
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectOptions");
			}
		}


		protected void OnActionButtonClicked(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			// With no page manager there is nothing to run; the schedule was not stored either.
			if (_appPageManager == null)
				return;

			// The cast must match the manager type for the mode; a mismatch throws
			// InvalidCastException.
			if (_bInstall)
			{
				((InstallSoftware.AppPageManager)_appPageManager).PerformOperation();
			}
			else
			{
				((UninstallSoftware.AppPageManager)_appPageManager).PerformOperation();
			}
		}


		/// <summary>
		/// Stores the schedule and then clears the pages, returning the wizard to software
		/// selection.
		/// </summary>
		protected void OnCancelButtonClicked(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			AppPageManager.ClearPages();

			if (_bInstall)
			{
				PerformTaskItemClick("SoftwareDeployment.InstallSoftware.SelectSoftware");
			}
			else
			{
				PerformTaskItemClick("SoftwareDeployment.UninstallSoftware.SelectSoftware");
			}
		}


		/// <summary>
		/// CheckedChanged fires on both the radio being cleared and the one being set, so each
		/// handler acts only when its own button is checked.
		/// </summary>
		private void OnNowRadioButton(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			// The stored value is taken before the panel changes, so it reflects the state at the
			// moment of the event.
			if (_softwareScheduleControl.NowRadioButton.Checked == true)
			{
				_softwareScheduleControl.BeginPanel.Enabled = false;
				// Resets the end to the current time so a stale end from a "later" schedule is not
				// kept.
				_softwareScheduleControl.EndDate.Value = DateTime.Now;
				_softwareScheduleControl.EndTime.Value = DateTime.Now;
			}
		}
        
        
		private void OnLaterRadioButton(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			if (_softwareScheduleControl.LaterRadioButton.Checked == true)
			{
				_softwareScheduleControl.BeginPanel.Enabled = true;
				// Moves the end to the chosen begin so the end never starts before it.
				_softwareScheduleControl.EndDate.Value = _softwareScheduleControl.BeginDate.Value;
				_softwareScheduleControl.EndTime.Value = _softwareScheduleControl.BeginTime.Value;
			}
		}


		private void OnEndCheckBox(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			if (_softwareScheduleControl.EndCheckBox.Checked == true)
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


		/// <summary>
		/// Setting EndDate here raises EndDate_ValueChanged, which only clamps while "later" is
		/// checked.
		/// </summary>
		private void BeginDate_ValueChanged(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			_softwareScheduleControl.EndDate.Value = _softwareScheduleControl.BeginDate.Value;
		}


		private void BeginTime_ValueChanged(object sender, EventArgs e)
		{
			UpdateScheduleInformation();

			_softwareScheduleControl.EndTime.Value = _softwareScheduleControl.BeginTime.Value;
		}


		/// <summary>
		/// The clamp applies only in "later" mode; in "now" mode the end may be any value.
		/// </summary>
		private void EndDate_ValueChanged(object sender, EventArgs e)
		{
			if (_softwareScheduleControl.LaterRadioButton.Checked == true)
			{
				UpdateScheduleInformation();

				// Date and time are held in separate pickers and compared separately. The end time is
				// only held back to the begin time when the end date is not after the begin date.
				if (_softwareScheduleControl.EndDate.Value < _softwareScheduleControl.BeginDate.Value)
				{
					_softwareScheduleControl.EndDate.Value = _softwareScheduleControl.BeginDate.Value;
				}
			}
		}


		private void EndTime_ValueChanged(object sender, EventArgs e)
		{
			if (_softwareScheduleControl.LaterRadioButton.Checked == true)
			{
				UpdateScheduleInformation();

				if (_softwareScheduleControl.EndDate.Value.Date <= _softwareScheduleControl.BeginDate.Value.Date &&
					_softwareScheduleControl.EndTime.Value < _softwareScheduleControl.BeginTime.Value)
				{
					_softwareScheduleControl.EndTime.Value = _softwareScheduleControl.BeginTime.Value;
				}
			}
		}


		/// <summary>
		/// ShareData keys: beginDateSpecified and endDateSpecified hold "yes" or "no"; beginDate,
		/// beginTime, endDate and endTime hold DateTime. Values are only written when the matching
		/// flag is "yes", so older values can stay behind when the flag is "no".
		/// </summary>
		private void UpdateScheduleInformation()
		{
			if (_appPageManager != null && !_bReloading)
			{
				/*
				 * First the beginDateSpecified and beginDate.
				 */
				if (_softwareScheduleControl.NowRadioButton.Checked == true)
				{
					_appPageManager.ShareData["beginDateSpecified"] = "no";
				}
				else if (_softwareScheduleControl.LaterRadioButton.Checked == true)
				{
					_appPageManager.ShareData["beginDateSpecified"] = "yes";
					_appPageManager.ShareData["beginDate"] = _softwareScheduleControl.BeginDate.Value;
					_appPageManager.ShareData["beginTime"] = _softwareScheduleControl.BeginTime.Value;
				}
				
				/*
				 * Now the endtDateSpecified  and endDate.
				 */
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

				// The summary is rebuilt on every update so it always matches the stored schedule.
				FormJobDescriptionString();
			}
		}

		/// <summary>
		/// Builds the readable summary for the other steps. Example: "You chose to install the
		/// software later at &lt;begin date&gt;, ends at &lt;end date&gt;". Only the date pickers
		/// are used; the time pickers are ignored.
		/// </summary>
		private void FormJobDescriptionString()
		{				
			string jobDescriptionString = "";
			if (_bInstall)
			{
				jobDescriptionString += "You chose to install the software";
			}
			else
			{
				jobDescriptionString += "You chose to uninstall the software";
			}

			if (_softwareScheduleControl.NowRadioButton.Checked == true)
			{
				jobDescriptionString += " now";
			}
			else
			{
				jobDescriptionString += " later at " + _softwareScheduleControl.BeginDate.Value;
			}

			if (_softwareScheduleControl.EndCheckBox.Checked == true)
			{
				jobDescriptionString += ", ends at " + _softwareScheduleControl.EndDate.Value;
			}

            // Callers reach this only after checking that _appPageManager is not null.
            _appPageManager.ShareData["SetItAndForgetIt"] = jobDescriptionString;
        }

		/*
		 * Function ReloadOldSettings:
		 * Gets called any time the SoftwareScheduleControl needs to be
		 * updated.  Goes through the ShareData checking for
		 * beginDateSpecified, beginDate, endDateSpecified, endDate to
		 * reset the SoftwareScheduleControl to the old values.
		 */
		private void ReloadOldSettings()
		{
			/*
			 * Checks to see if there are any settings to reset.
			 */
			if (_appPageManager != null)
			{
				_bReloading = true;
				try
				{
				/*
				 * Start with the beginDate, which has three options.
				 * Now, later with a date specified or later with
				 * no date specified-use now.
				 */
				string beginDateSpecified = _appPageManager.ShareData["beginDateSpecified"] as string;
			
				// Anything other than "yes", including a missing key, falls back to "now".
				if (beginDateSpecified != null && beginDateSpecified.Equals("yes"))
				{
					/*  SET "LATER" RADIOBUTTON FOR USER INPUT */
					_softwareScheduleControl.LaterRadioButton.Checked = true;
				
					/*  GET BEGINDATE from ShareData at "beginDate"  */
					DateTime beginDate = (DateTime)_appPageManager.ShareData["beginDate"];
					DateTime beginTime = (DateTime)_appPageManager.ShareData["beginTime"];

					/*  SET BEGINDATE TEXTBOX TO "BEGINDATE" VALUE */
					_softwareScheduleControl.BeginDate.Value = beginDate;
					_softwareScheduleControl.BeginTime.Value = beginTime;
				}
				else
				{
					/*  SET "NOW" RADIOBUTTON FOR USER  */
					_softwareScheduleControl.NowRadioButton.Checked = true;

					/*  	SET BEGINDATE TEXTBOX TO DateTime.Now VALUE		*/
					_softwareScheduleControl.BeginDate.Value = DateTime.Now;
					_softwareScheduleControl.BeginTime.Value = DateTime.Now;

					/*	TURN BEGIN PANEL OFF	for No date specified */
					_softwareScheduleControl.BeginPanel.Enabled = false;
				}

				/*
				 * Now do the EndDate, which can only be YES or NO.  If the
				 * user specified an EndDate, it will be at "endDate" in the
				 * ShareData.
				 */
				string endDateSpecified = _appPageManager.ShareData["endDateSpecified"] as string;
			
				if (endDateSpecified != null && endDateSpecified.Equals("yes"))
				{
					/*  SET ENDDATE CHECKBOX TO CHECKED */
					_softwareScheduleControl.EndCheckBox.Checked = true;
				
					/*  GET ENDDATE from ShareData at "endDate"  */
					DateTime endDate = (DateTime)_appPageManager.ShareData["endDate"];
					DateTime endTime = (DateTime)_appPageManager.ShareData["endTime"];

					/*  SET TEXTBOX TO "ENDDATE" XFERDATE VALUE */
					_softwareScheduleControl.EndDate.Value = endDate;
					_softwareScheduleControl.EndTime.Value = endTime;
				
					/*	TURN ENDPANEL ON	for date specified */
					_softwareScheduleControl.EndDate.Enabled = true;
					_softwareScheduleControl.EndTime.Enabled = true;
				}
				else
				{
					/*  SET ENDDATE CHECKBOX TO UNCHECKED */
					_softwareScheduleControl.EndCheckBox.Checked = false;

					/*  	SET ENDDATE TEXTBOX TO DateTime.Now VALUE		*/
					_softwareScheduleControl.EndDate.Value = DateTime.Now;
					_softwareScheduleControl.EndTime.Value = DateTime.Now;
				
					/*	TURN END DATE PANEL OFF	for No date specified */
					_softwareScheduleControl.EndDate.Enabled = false;
					_softwareScheduleControl.EndTime.Enabled = false;
				}
				}
				finally
				{
					_bReloading = false;
				}
			}
			/*
			 * This else is here for the first time through the
			 * series of selections.  First time initializations
			 * have to occur.
			 */
			else
			{
				// When there is no page manager, only the defaults are applied and nothing is
				// stored.
				FirstTimeInitialization();
			}
		}


		/*
		 * Function:	FirstTimeInitialization
		 * Description:	This function gets called by the ReloadOldSettings function.
		 *				If the ReloadOldSettings gets called and there are no
		 *				existing settings in the ShareData, this function
		 *				will be called to make sure we start off with a sane, initialized
		 *				control at the beginning of a configuration operation.  Default
		 *				will be set to "Now".
		 */
		private void FirstTimeInitialization()
		{
			/*  SET "NOW" RADIOBUTTON FOR USER  */
			_softwareScheduleControl.NowRadioButton.Checked = true;

			/*	TURN BEGIN PANEL OFF	for No date specified */
			_softwareScheduleControl.BeginPanel.Enabled = false;

			/*  TURN OFF ENDDATE PANEL AND END TIME PANEL */
			_softwareScheduleControl.EndDate.Enabled = false;
			_softwareScheduleControl.EndTime.Enabled = false;

			/*  SET MINVALUES TO "DateTime.Now" VALUE	*/
			_softwareScheduleControl.BeginDate.MinValue = DateTime.Now;
			_softwareScheduleControl.EndDate.MinValue = DateTime.Now;
			_softwareScheduleControl.BeginTime.MinValue = DateTime.Now;
			_softwareScheduleControl.EndTime.MinValue = DateTime.Now;		
		}


		/// <summary>
		/// Refreshes the action button and stores the schedule once a page manager is attached.
		/// </summary>
		private void OnAppPageManagerChanged(object sender, EventArgs e)
		{
			this.UpdateControlState();
			UpdateScheduleInformation();
		}


		private void UpdateControlState()
		{
			/*
			 * Update the button.
			 */
			if (_appPageManager != null)
			{
				// The action button follows whether every page in the manager has met its
				// requirements.
				_pageWizardPanel.ActionButtonEnabled = AppPageManager.AreAllRequirementsCompleted;
			}
			else
			{
				return;
			}

			// The task item is looked up once and cached; later calls only enable it.
			if(_selectOptionsTaskItem == null && LinkedTaskItem != null)
			{
				if(_bInstall)
				{
                    _selectOptionsTaskItem = this.LinkedTaskItem.ParentTaskNavigator.GetTaskItem("SoftwareDeployment.InstallSoftware.SelectOptions");
				}
				else
				{
                    _selectOptionsTaskItem = this.LinkedTaskItem.ParentTaskNavigator.GetTaskItem("SoftwareDeployment.UninstallSoftware.SelectOptions");
				}
            }

            if(_selectOptionsTaskItem != null)
            {
                _selectOptionsTaskItem.Enabled = true;
            }
		}

		private void _pageWizardPanel_HelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.PI.SIFI"));
		}
	}
}
