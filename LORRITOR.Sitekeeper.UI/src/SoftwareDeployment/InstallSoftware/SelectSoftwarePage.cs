/*
 * Subclasses the shared select-software page; its only code is a constructor that passes true to
 * the base.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.UI.InventoryReporting;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	/// <summary>
	/// Install variant of the select software page.
	/// </summary>
	public class SelectSoftwarePage : Sitekeeper.UI.SoftwareDeployment.SelectSoftwarePage
	{
		/// <summary>
		/// True is the only difference from the base; the other deployment pages here take true as
		/// install mode.
		/// </summary>
		public SelectSoftwarePage() : base(true)
		{

		}
	}
}
