using System;
using System.Drawing;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	/// <summary>
	/// Page to manage the computer groups of the Create Report wizard.
	/// </summary>
	public class ManageGroupsPage : BELMEDOR.UI.Common.AppPages.ManageGroupsPage
	{
		/// <summary>
		/// Takes the inventory feature and the selection mode of the Select Computers page.
		/// </summary>
		public ManageGroupsPage() : base(SKApp.GroupContainer, (int)SKDefs.Features.Inventory, (int)SelectComputerControl.SelectionMode.ReadWrite)
		{
		}

		#region Overrides
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			if (base.ParentApp != null)
			{
				_pageDialogPanel.HeaderImage = (Image)ParentApp.GetObject("Image.SKApp.ManageGroups");
			}
		}
		#endregion //Overrides
	}
}
