/*
 * Sets up the uninstall variant of the agent schedule page. The constructor passes false to the
 * base and sets uninstall-flavoured panel texts and image. The two handlers force the shared agent
 * manager into uninstall mode whenever they run with a manager attached.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;
using LORRITOR.Sitekeeper.UI.SKAgentManagement;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.UnInstallSKAgent
{
	/// <summary>
	/// Page to schedule the installation.
	/// </summary>	
    public class SelectSchedulePage : Sitekeeper.UI.SKAgentManagement.SelectSchedulePage
    {
		#region Constructor, Destructor, Initialization
		/// <summary>
		/// False selects the base page's uninstall mode before the panel texts are set.
		/// </summary>
		public SelectSchedulePage() : base(false)
		{
			this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.AgentInstallation.SelectUnInstallMethod.DescriptionText");
			this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.AgentInstallation.SelectInstallMethod.HeaderText");
			this._pageWizardPanel.HeaderImage = ((Image)(LocalizableResources.GetObject("Image.SKApp.AgentUnInstallation")));
			this.TitleText = LocalizableResources.GetString("string.InstallSiteKeeperAgent");
			this._pageWizardPanel.ActionButtonText = "Install";
		}
		#endregion //Constructor, Destructor, Initialization

		#region Public Methods
		#endregion //Public Methods

		#region Protected Members/Methods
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
		#endregion //Protected Members/Methods

		#region Private Methods, Events, States
		#endregion //Private Methods, Events, States
    }
}
