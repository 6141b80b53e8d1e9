/*
 * Drives the wizard step where the user sets the remote-machine options that an agent install
 * uses. When the page loads, GetRemoteInformation reads the stored RemoteMachineConfig into the
 * InstallRemoteMachineControl. It also sets the wizard buttons, depending on whether
 * SKApp.AgentRequired is set. Next and the "Finish" action both save through SaveRemoteInformation
 * and move on only if the save succeeds. Next also stores "remoteConfigured" in the page manager's
 * ShareData, which SelectInstallMethod checks to enable its Back button. Cancel clears the page
 * stack and returns to the agent computers page.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LORRITOR.Sitekeeper.SKDefs;
using SKAPI = LORRITOR.Sitekeeper.SKAPI;
using MngIn = LORRITOR.Sitekeeper.ManagedInterface;
#endregion

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.InstallSKAgent
{
    public class InstallRemoteMachinePage: UuiAppPage
    {
        #region Data members

        /// <summary>
        /// Wizard frame holding the header, the navigation buttons and the inner panel that hosts
        /// the options control.
        /// </summary>
        protected AppPageWizardPanel _pageWizardPanel;
        /// <summary>
        /// Options control whose AdminEMail, BandWidth, ScheduleType, ScanFrequency, Hrs and Mins
        /// properties are copied to and from RemoteMachineConfig.
        /// </summary>
        protected InstallRemoteMachineControl _installRemoteMachineControl;

        #endregion //Data members

        #region Constructor & initialization

        public InstallRemoteMachinePage() 
        {
            MyInitialization();
        }

        private void MyInitialization()
        {
            this._pageWizardPanel = new AppPageWizardPanel();
            this._installRemoteMachineControl = new InstallRemoteMachineControl();
                                                
            // Layout is suspended while children are added and texts are set, and resumed with
            // ResumeLayout(false) below, so the panel is laid out once.
            this._pageWizardPanel.SuspendLayout();
            this.SuspendLayout();
            
            this._pageWizardPanel.HeaderImage = (Image) LocalizableResources.GetObject("Image.SKApp.AgentInstallation");
            this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.AgentInstallation.SetAsRemote.DescriptionText");
            this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.AgentInstallation.SetAsRemote.HeaderText");
            this.TitleText = LocalizableResources.GetString("string.InstallSiteKeeperAgent");

            // Fills the wizard's inner panel, so the options control resizes with the page.
            this._installRemoteMachineControl.Dock = DockStyle.Fill;
            this._pageWizardPanel.InnerPanel.Controls.Add(this._installRemoteMachineControl);
            this._installRemoteMachineControl.BringToFront();
            // Back is disabled on this page, and OnBackButtonClicked does nothing.
            this._pageWizardPanel.BackButtonEnabled = false;
            this.InnerPanel.Controls.Add(this._pageWizardPanel);

            this.IsRequired = true;
            this.IsRequirementCompleted = true;

            this._pageWizardPanel.ResumeLayout(false);
            this.ResumeLayout(false);

            // Handlers are attached only after the controls exist, because they use
            // _pageWizardPanel and _installRemoteMachineControl.
            SubscribeToEvents();
            SetControlText();
        }

        private void SetControlText()
        {
        }

        private void SubscribeToEvents()
        {
            this.PageLoaded += new EventHandler(OnPageLoaded);
            this.AppPageManagerChanged += new EventHandler(OnAppPageManagerChanged);
            this._pageWizardPanel.ActionButtonClicked += new EventHandler(OnActionButtonClicked);
            this._pageWizardPanel.BackButtonClicked += new EventHandler(OnBackButtonClicked);
            this._pageWizardPanel.NextButtonClicked += new EventHandler(OnNextButtonClicked);
            this._pageWizardPanel.CancelButtonClicked += new EventHandler(OnCancelButtonClicked);
            this._pageWizardPanel.HelpButtonClicked += new EventHandler(_pageWizardPanel_HelpButtonClicked);
        }
        #endregion //Constructor & initialization

        #region Private event handlers

        protected void OnPageLoaded(object sender, EventArgs e)
        {
            // The control is refilled from the stored configuration each time the page loads, so
            // values that were edited but not saved are replaced.
            this.GetRemoteInformation();
        }

        protected void OnBackButtonClicked(object sender, System.EventArgs e)
        {

        }

        protected void OnNextButtonClicked(object sender, System.EventArgs e)
        {
            // A failed save has already shown a message box, so the user stays on this page to
            // correct the values.
            if (false == SaveRemoteInformation())
                return;

            // Any non-null value here enables Back on SelectInstallMethod; that page goes back to
            // this one.
            this.AppPageManager.ShareData["remoteConfigured"] = true;

            this.PerformTaskItemClick("SKAgentManagement.SelectInstallMethod");
        }

        protected void OnActionButtonClicked(object sender, System.EventArgs e)
        {
            // The action label is compared as literal text: it reads "Finish" only when
            // GetRemoteInformation found the agent not required, and a click while it reads
            // "Install" does nothing.
            if (this._pageWizardPanel.ActionButtonText == "Finish")
            {
                if (false == SaveRemoteInformation())
                    return;

                // Unlike Cancel, this path does not clear the page stack before navigating.
                this.PerformTaskItemClick("Configure.ManageAgentComputersPage");
            }
        }

        protected void OnCancelButtonClicked(object sender, System.EventArgs e)
        {
            // Pages are cleared first, so the wizard pages are gone before the agent computers
            // page is shown.
            this.AppPageManager.ClearPages();
            this.PerformTaskItemClick("Configure.ManageAgentComputersPage");
        }

        private void OnAppPageManagerChanged(object sender, System.EventArgs e)
        {
        }

        private void _pageWizardPanel_HelpButtonClicked(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, SKApp.HelpFile, 
                          LocalizableResources.GetString("string.Help.Configuration.RemoteComputers"));
        }
        #endregion //Private event handlers

        #region Private methods

        /// <summary>
        /// Sets the button state, then loads the stored configuration into the control; any
        /// exception is shown in a message box and leaves the control partly filled.
        /// </summary>
        private void GetRemoteInformation()
        {
            try
            {
                // Default agent-required state: the action button reads "Install" but is disabled,
                // and the user continues with Next.
                this._pageWizardPanel.ActionButtonText = "Install";
                this._pageWizardPanel.ActionButtonEnabled = false;
                this._pageWizardPanel.NextButtonEnabled = true;

                if (SKApp.AgentRequired == false)
                {
                    // Without a required agent this page ends the wizard: "Finish" saves in
                    // OnActionButtonClicked, and Next is disabled.
                    this._pageWizardPanel.ActionButtonText = "Finish";
                    this._pageWizardPanel.ActionButtonEnabled = true;
                    this._pageWizardPanel.NextButtonEnabled = false;
                }

                // The session creates the config object, Load fills it from storage, and
                // DeleteObject hands it back to the session once the values are copied.
                MngIn::RemoteMachineConfig rmc = SKApp.SKSession.NewRemoteMachineConfig();

                rmc.Load();

                this._installRemoteMachineControl.AdminEMail = rmc.AdminEmail;
                this._installRemoteMachineControl.BandWidth = rmc.Bandwidth;

                // Index 0 of the control means sending on a network connection, and 1 means
                // sending on a schedule; SaveRemoteInformation maps them back the same way.
                if (rmc.SendOnNetConnection) // NetMonitor
                    this._installRemoteMachineControl.ScheduleType = 0;
                else // schedule
                    this._installRemoteMachineControl.ScheduleType = 1;

                // A Never trigger shows as scan frequency index 0.
                if (rmc.ScheduleType == LORRITOR.Sitekeeper.Scheduler.TriggerType.Never)
                {
                    this._installRemoteMachineControl.ScanFrequency = 0;
                }
                else
                {
                    rmc.ScheduleType = LORRITOR.Sitekeeper.Scheduler.TriggerType.Weeks;
                    // The raw integer value of Weeks selects the control index, for example 8
                    // gives index 3 and 1 gives index 7.
                    int nWeek = (int) rmc.Weeks;

                    // Keep this table in step with the one in SaveRemoteInformation; any other
                    // value falls to default and leaves ScanFrequency as it was.
                    switch (nWeek)
                    {
                        case 2:
                            this._installRemoteMachineControl.ScanFrequency = 1;
                            break;
                        case 4:
                            this._installRemoteMachineControl.ScanFrequency = 2;
                            break;
                        case 8:
                            this._installRemoteMachineControl.ScanFrequency = 3;
                            break;
                        case 16:
                            this._installRemoteMachineControl.ScanFrequency = 4;
                            break;
                        case 32:
                            this._installRemoteMachineControl.ScanFrequency = 5;
                            break;
                        case 64:
                            this._installRemoteMachineControl.ScanFrequency = 6;
                            break;
                        case 1:
                            this._installRemoteMachineControl.ScanFrequency = 7;
                            break;
                        default:
                            break;
                    }
                }

                int nHours = 0;
                int nMins = 0;

                // GetTimeStart writes the hour and the minute into the two ref variables, which
                // start at 0.
                rmc.GetTimeStart(ref nHours, ref nMins);

                // An hour of 24 is shown as 0; for example, 24 becomes 0 and 13 stays 13.
                if (nHours != 24)
                    this._installRemoteMachineControl.Hrs = nHours; // hours
                else
                    this._installRemoteMachineControl.Hrs = 0;

                SKApp.SKSession.DeleteObject(rmc);
            }
            catch (System.Exception ex)
            {
               MessageBox.Show(" Error Occured - " + ex.Message);
            }
        }
        
        /// <summary>
        /// Returns false only when an exception was thrown and shown; callers use false to stay on
        /// the page.
        /// </summary>
        private bool SaveRemoteInformation()
        {
            bool bRet = true;

            try
            {
                // A new config object is filled from the control and saved; it is not loaded
                // first.
                MngIn::RemoteMachineConfig rmc = SKApp.SKSession.NewRemoteMachineConfig();

                rmc.AdminEmail = this._installRemoteMachineControl.AdminEMail;
                rmc.Bandwidth = this._installRemoteMachineControl.BandWidth;

                if (this._installRemoteMachineControl.ScheduleType == 0) // NetMonitor
                    rmc.SendOnNetConnection = true;
                else // schedule
                    rmc.SendOnNetConnection = false;

                // Index 0 stores a Never trigger and leaves Weeks unset; indexes 1 to 7 store a
                // Weeks trigger.
                if (this._installRemoteMachineControl.ScanFrequency == 0)
                {
                    rmc.ScheduleType = LORRITOR.Sitekeeper.Scheduler.TriggerType.Never;
                }
                else
                {
                    rmc.ScheduleType = LORRITOR.Sitekeeper.Scheduler.TriggerType.Weeks;

                    // For example, index 3 writes EveryEightWeeks and index 7 writes Once; any
                    // index outside 1 to 7 leaves Weeks as the new object had it.
                    switch (this._installRemoteMachineControl.ScanFrequency)
                    {
                        case 1:
                            rmc.Weeks = LORRITOR.Sitekeeper.Scheduler.DaysOfTheWeek.EveryTwoWeeks;
                            break;
                        case 2:
                            rmc.Weeks = LORRITOR.Sitekeeper.Scheduler.DaysOfTheWeek.EveryFourWeeks;
                            break;
                        case 3:
                            rmc.Weeks = LORRITOR.Sitekeeper.Scheduler.DaysOfTheWeek.EveryEightWeeks;
                            break;
                        case 4:
                            rmc.Weeks = LORRITOR.Sitekeeper.Scheduler.DaysOfTheWeek.EverySixteenWeeks;
                            break;
                        case 5:
                            rmc.Weeks = LORRITOR.Sitekeeper.Scheduler.DaysOfTheWeek.EveryThirtyTwoWeeks;
                            break;
                        case 6:
                            rmc.Weeks = LORRITOR.Sitekeeper.Scheduler.DaysOfTheWeek.EverySixtyFourWeeks;
                            break;
                        case 7:
                            rmc.Weeks = LORRITOR.Sitekeeper.Scheduler.DaysOfTheWeek.Once;
                            break;
                        default:
                            break;
                    }
                }

                // Unlike the load path, the minutes from the control are written here together
                // with the hour.
                rmc.SetTimeStart(this._installRemoteMachineControl.Hrs,
                                 this._installRemoteMachineControl.Mins);

                rmc.Save();

                // Released only after Save returns, so a throwing Save skips this line and goes to
                // the catch.
                SKApp.SKSession.DeleteObject(rmc);
            }
            catch (System.Exception ex)
            {
                bRet = false;
                MessageBox.Show(" Error Occured - " + ex.Message);
            }

            return bRet;
        }
        #endregion //Private methods
    }
}
