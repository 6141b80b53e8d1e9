/*
 * Sets up the uninstall variant of the agent install-method selection page by passing false to the
 * shared base page. It then applies the uninstall description, header, header image and title.
 */
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using LORRITOR.Sitekeeper.UI.SKAgentManagement;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.UnInstallSKAgent
{
	/// <summary>
	/// Allow the user to user to select the agent uninstall package.
	/// </summary>
	public class SelectInstallMethod : Sitekeeper.UI.SKAgentManagement.SelectInstallMethod
	{
		#region Constructor, Destructor
		/// <summary>
		/// False selects the base page's uninstall mode; the texts and image below are then set on
		/// the base's wizard panel.
		/// </summary>
		public SelectInstallMethod() : base (false)
		{
			this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.AgentInstallation.SelectUnInstallMethod.DescriptionText");
			this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.AgentInstallation.SelectUnInstallMethod.HeaderText");
			this._pageWizardPanel.HeaderImage = ((Image)(LocalizableResources.GetObject("Image.SKApp.AgentUnInstallation")));
			this.TitleText = LocalizableResources.GetString("string.UnInstallSiteKeeperAgent");
			this._pageWizardPanel.ActionButtonText = "Install";
		}
		#endregion //Constructor, Destructor

	}
}
