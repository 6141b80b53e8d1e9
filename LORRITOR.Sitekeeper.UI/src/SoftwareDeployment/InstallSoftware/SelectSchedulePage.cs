namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	/// <summary>
	/// Summary description for SelectSchedulePage.
	/// </summary>
	public class SelectSchedulePage : LORRITOR.Sitekeeper.UI.SoftwareDeployment.SelectSchedulePage
	{
		/// <summary>
		/// Fixes the base page to install mode.
		/// </summary>
		public SelectSchedulePage() : base(true)
		{

		}
	}
}
