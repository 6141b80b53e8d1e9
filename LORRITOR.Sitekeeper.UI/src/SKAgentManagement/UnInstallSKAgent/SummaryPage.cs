/*
 * Sets up the uninstall variant of the agent summary page. It passes false to the shared summary
 * base, which makes Back lead to the uninstall schedule page and the default job name start with
 * "Uninstall". The action button is labelled "Uninstall". Its two handlers clear the shared agent
 * manager's install flag when a manager is attached.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Scheduler;
using LORRITOR.Sitekeeper.Task;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.UI.SKAgentManagement;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;


namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.UnInstallSKAgent
{
	/// <summary>
    /// Summary of the Agent Installation  page.
    /// </summary>
    public class SummaryPage : Sitekeeper.UI.SKAgentManagement.SummaryPage
    {
        /// <summary>
        /// Uninstall mode is chosen through the base constructor before the panel texts and image
        /// are set.
        /// </summary>
        public SummaryPage() : base(false)
        {
            this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.AgentInstallation.SelectUnInstallMethod.DescriptionText");
            this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.AgentInstallation.SelectInstallMethod.HeaderText");
            this._pageWizardPanel.HeaderImage = ((Image)(LocalizableResources.GetObject("Image.SKApp.AgentUnInstallation")));
            this.TitleText = LocalizableResources.GetString("string.InstallSiteKeeperAgent");

            this._pageWizardPanel.ActionButtonText = "Uninstall";
        }
		#region Protected Methods
		/// <summary>
		/// Sets the manager's install flag to false. The cast requires an agent-management
		/// AppPageManager; with no manager attached, nothing happens.
		/// </summary>
		protected void OnAppPageManagerChanged(object sender, EventArgs e)
		{
			if (_appPageManager != null)
			{
				((SKAgentManagement.AppPageManager)_appPageManager)._bInstall = false;
			}
			else
			{
				//
			//There is no AppPageManager.
			//
			}
		}


		/// <summary>
		/// Same effect as OnAppPageManagerChanged: it clears the manager's install flag when a
		/// manager is attached.
		/// </summary>
		protected void OnPageLoaded(object sender, EventArgs e)
		{
			if (_appPageManager != null)
			{
				((SKAgentManagement.AppPageManager)_appPageManager)._bInstall = false;
			}
			else
			{
				//
			//There is no AppPageManager.
			//
			}

		}
		#endregion //Protected Methods
   }
}
