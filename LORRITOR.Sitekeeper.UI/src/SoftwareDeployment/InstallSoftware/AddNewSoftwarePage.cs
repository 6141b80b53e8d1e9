/*
 * Sets up the add-new install variant of the software edit page: both base flags are true, so the
 * dialog uses the install image and starts with blank publisher and title.
 */
using System.Windows.Forms;

using BELMEDOR.CommHandler;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;
using BELMEDOR.Grouping;

using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Scheduler;
using LORRITOR.Sitekeeper.Task;
using LORRITOR.Sitekeeper.UI.SoftwareDeployment;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	/// <summary>
	/// Page to add a new software package for installation.
	/// </summary>
	public class AddNewSoftwarePage : AddEditSoftwarePage
	{
		#region Constructor, Destructor, Initialization
		/// <summary>
		/// The first true selects install, the second selects add-new mode.
		/// </summary>
		public AddNewSoftwarePage() : base(true, true)
		{
		}
		#endregion //Constructor, Destructor, Initialization

	}
}
