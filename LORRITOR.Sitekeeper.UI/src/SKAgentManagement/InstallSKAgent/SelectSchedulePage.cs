
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.InstallSKAgent
{
	/// <summary>
	/// This page allows user select install options such as install/uninstall now
	/// or later, and begin / end date/time for install job.
	/// </summary>
	public class SelectSchedulePage : LORRITOR.Sitekeeper.UI.SKAgentManagement.SelectSchedulePage
	{
		#region constructor

		public SelectSchedulePage ()
			:base (true)		
		{
			// The base constructor set the schedule header and description, and these replace them
			// with the agent-installation text.
			_pageWizardPanel.DescriptionText = LocalizableResources.GetString ("string.AgentInstallation.SelectInstallMethod.DescriptionText");
			_pageWizardPanel.HeaderText = LocalizableResources.GetString ("string.AgentInstallation.SelectInstallMethod.HeaderText");
			_pageWizardPanel.HeaderImage = (System.Drawing.Image) LocalizableResources.GetObject ("Image.SKApp.AgentInstallation");
			this.TitleText=LocalizableResources.GetString("string.InstallSiteKeeperAgent");			
			// The text is fixed to "Install" to match base(true); InitializePage sets the same
			// text again on each load.
			_pageWizardPanel.ActionButtonText = "Install";
		}

		#endregion // constructor
	}
}
