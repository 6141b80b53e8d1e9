/*
 * Install-mode computer selection page: passes true and selection number 3 to the shared page.
 */
namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	public class SelectComputersPage : Sitekeeper.UI.SoftwareDeployment.SelectComputersPage
	{
		public SelectComputersPage() :base(true, 3)
		{
		}
	}
}
