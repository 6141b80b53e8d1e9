/*
 * Sets up the agent scheduling manager for installation by passing true to the base constructor.
 */
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.InstallSKAgent
{
	public class AppPageManager:LORRITOR.Sitekeeper.UI.SKAgentManagement.AppPageManager
	{
		public AppPageManager():base(true)
		{
		}
	}
}
