/*
 * Install-mode version of the shared wizard permissions page: passing true to the base makes its
 * title, action text and Back, Next and Cancel use the install task paths.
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
	public class SpecifyPermissionsPage : LORRITOR.Sitekeeper.UI.SoftwareDeployment.SpecifyPermissionsPage
	{
		public SpecifyPermissionsPage() : base(true)
		{

		}
	}
}
