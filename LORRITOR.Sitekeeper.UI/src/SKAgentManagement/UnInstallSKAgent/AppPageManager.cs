/*
 * Creates the uninstall page manager for the agent-management wizard. It passes false to the
 * shared manager base so that the base runs in uninstall mode.
 */
using System.Windows.Forms;
using BELMEDOR.CommHandler;
using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.AppPages;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;

using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Scheduler;
using LORRITOR.Sitekeeper.Task;
using LORRITOR.Sitekeeper.UI.SoftwareDeployment;
using LORRITOR.Sitekeeper.UI.SKAgentManagement;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement.UnInstallSKAgent
{
	/// <summary>
	/// Summary description for AppPageManager.
	/// </summary>
	public class AppPageManager :  Sitekeeper.UI.SKAgentManagement.AppPageManager
	{
		public AppPageManager() : base (false)
		{
		}
    	}
 }
