/*
 * Registers the service with Windows so it runs as LocalSystem and starts automatically at boot,
 * under the same configured name that SKService assigns itself.
 */
using System.Configuration.Install;
using System.ServiceProcess;
using LORRITOR.Sitekeeper.SKDefs;


namespace LORRITOR.Sitekeeper.SKeeper
{
	/// <summary>
	/// Marks this class so installation tools such as installutil run it.
	/// </summary>
	[System.ComponentModel.RunInstallerAttribute(true)]
	public class SKeeperInstaller : System.Configuration.Install.Installer
	{
		private ServiceInstaller serviceInstaller;
		private ServiceProcessInstaller processInstaller;
		
		public SKeeperInstaller()
		{
			serviceInstaller=null;
			processInstaller=null;
			serviceInstaller = new ServiceInstaller();
			processInstaller = new ServiceProcessInstaller();
			processInstaller.Account = ServiceAccount.LocalSystem;
			serviceInstaller.StartType=ServiceStartMode.Automatic;
			// This must match the ServiceName the service sets at construction.
			serviceInstaller.ServiceName = Config.SKServiceName;
			Installers.Add(serviceInstaller);
			Installers.Add(processInstaller);
		}
	}
}
