/*
 * Install-mode options page: passes true to the shared options page.
 */
namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware
{
	public class SelectOptionsPage : Sitekeeper.UI.SoftwareDeployment.SelectOptionsPage
	{
		public SelectOptionsPage() :base(true)
		{		
		}
	}
}
