/*
 * Sets up the edit variant of the install software page: the base runs in install mode and edit
 * mode, so the dialog loads the shared package's values rather than blanking them.
 */
using System.Windows.Forms;

using BELMEDOR.CommHandler;
using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;

using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.Scheduler;
using LORRITOR.Sitekeeper.Task;
using LORRITOR.Sitekeeper.UI.SoftwareDeployment;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	/// <summary>
	/// Page to edit an existing software package for installation.
	/// </summary>
	public class EditSoftwarePage : AddEditSoftwarePage
	{
		#region Constructor, Destructor, Initialization
		/// <summary>
		/// True selects install, false selects edit mode.
		/// </summary>
		public EditSoftwarePage() : base(true, false)
		{
		}
		#endregion //Constructor, Destructor, Initialization
	}
}
