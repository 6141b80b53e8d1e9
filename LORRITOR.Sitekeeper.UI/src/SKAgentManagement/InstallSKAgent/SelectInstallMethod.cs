/*
 * Install-mode variant of the shared SelectInstallMethod page: it passes true to the base
 * constructor, so Next leads to the install share page, and then sets the agent-installation
 * header image, texts and title.
 */
using BELMEDOR.UI.Common;
using LORRITOR.Sitekeeper.UI.SKAgentManagement;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.InstallSKAgent
{
    public class SelectInstallMethod : 
        LORRITOR.Sitekeeper.UI.SKAgentManagement.SelectInstallMethod
    {
        #region Constructor & initialization

        public SelectInstallMethod() 
            : base(true)
        {
            _pageWizardPanel.HeaderImage = (System.Drawing.Image) LocalizableResources.GetObject("Image.SKApp.AgentInstallation");
            _pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.AgentInstallation.SelectInstallMethod.DescriptionText");
            _pageWizardPanel.HeaderText = LocalizableResources.GetString("string.AgentInstallation.SelectInstallMethod.HeaderText");
            base.TitleText = LocalizableResources.GetString("string.InstallSiteKeeperAgent");

            // The "Install" label makes the base action handler a no-op, and the base constructor
            // already disabled the button.
            _pageWizardPanel.ActionButtonText = "Install";
        }
        #endregion //Constructor & initialization
    }
}
