namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	/// <summary>
	/// Selection numbers of the inventory computer tree: the checks are stored in the group
	/// container under this number (SKApp.TreeSlection.Inventory).
	/// </summary>
	public class SelectComputerControl
	{
		public enum SelectionMode : int
		{
			ReadWrite	= (int)SKApp.TreeSlection.Inventory,
		}
	}
}
