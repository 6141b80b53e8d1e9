/*
 * Creates the install page manager for the software-deployment wizard. It passes true to the
 * shared manager, which then schedules jobs with the install executable and command line.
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
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	/// <summary>
	/// Summary description for AppPageManager.
	/// </summary>
	public class AppPageManager : Sitekeeper.UI.SoftwareDeployment.AppPageManager
	{
		/// <summary>
		/// True selects install mode in the shared manager.
		/// </summary>
		public AppPageManager() : base (true)
		{
		}
	}
}
