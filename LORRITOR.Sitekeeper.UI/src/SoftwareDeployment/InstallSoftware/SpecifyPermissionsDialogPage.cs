/*
 * Install-mode version of the shared permissions dialog: its constructor passes true as the base
 * class's install flag and adds nothing else.
 */
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;


namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	public class SpecifyPermissionsDialogPage : LORRITOR.Sitekeeper.UI.SoftwareDeployment.SpecifyPermissionsDialogPage
	{
		public SpecifyPermissionsDialogPage() : base(true)
		{

		}

	}
}
