/*
 * Sets up the install variant of the agent-management summary page. It passes true to the shared
 * summary base, then sets the wizard panel's description, header, header image and page title from
 * localized install resources, and labels the action button "Install".
 */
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


namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.InstallSKAgent
{
    public class SummaryPage : Sitekeeper.UI.SKAgentManagement.SummaryPage
    {
        /// <summary>
        /// Passing true puts the base into install mode. In that mode Back leads to the install
        /// schedule page and the default job name starts with "Install".
        /// </summary>
        public SummaryPage() : base(true)
        {
            this._pageWizardPanel.DescriptionText = LocalizableResources.GetString("string.AgentInstallation.SelectInstallMethod.DescriptionText");
            this._pageWizardPanel.HeaderText = LocalizableResources.GetString("string.AgentInstallation.SelectInstallMethod.HeaderText");
            this._pageWizardPanel.HeaderImage = ((Image)(LocalizableResources.GetObject("Image.SKApp.AgentInstallation")));
            this.TitleText = LocalizableResources.GetString("string.InstallSiteKeeperAgent");

            this._pageWizardPanel.ActionButtonText = "Install";
        }
     }
}
