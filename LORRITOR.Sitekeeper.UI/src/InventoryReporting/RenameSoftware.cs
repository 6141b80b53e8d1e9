namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	/// <summary>
	/// The program picked for renaming in a report: its id and its current name.
	/// </summary>
	public class RenameSoftware
	{
		public int		SoftwareID;
		public string	SoftwareName;
	}
}
