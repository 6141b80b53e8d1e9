/****************************************************************************
 *  SKService.cs                                                            *
 *                                                                          *
 *  Description: This module contains the definition of the SKService       * 
 *               class. The SKService class handles the start and stop of   *
 *               the service.                                               *
 *                                                                          *
 ****************************************************************************/

using System;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.SKDefs;
using BELMEDOR.CommHandler;

namespace LORRITOR.Sitekeeper.SKeeper 
{
	public class SKService : System.ServiceProcess.ServiceBase
	{
		private ulong handle;
		private CommHandlerServer commServer = null;
		private bool bWait = false;

		public SKService() 
        {
			ServiceName = LORRITOR.Sitekeeper.SKDefs.Config.SKServiceName;
		}

		public SKService(bool bwait)
		{
			ServiceName = LORRITOR.Sitekeeper.SKDefs.Config.SKServiceName;
			bWait = bwait;
		}

		/// <summary>
		/// The main entry point for the process
		/// </summary>
		static void Main()
		{
			System.ServiceProcess.ServiceBase[] ServicesToRun;

			LORRITOR.Sitekeeper.SKeeper.SKService skSvr = new LORRITOR.Sitekeeper.SKeeper.SKService();
											
			ServicesToRun = new System.ServiceProcess.ServiceBase[] { skSvr};
			SKService.Run(ServicesToRun);
		}

		protected override void OnStart(string[] args) 
        {
			try 
            {
				Sitekeeper.ManagedInterface.SKHelper.CreateKeys();
				Sitekeeper.ManagedInterface.SKCore.StartLicensingServer();
				StartCommHandler();
				Sitekeeper.ManagedInterface.SKCore.StartServer(ref handle, bWait);
				Sitekeeper.Scheduler.JobScheduler.GetInstance();
			}
			catch(Exception) 
            {
				// A service has no desktop for a message; the failure goes back to the service
				// host, which logs it and reports that the service did not start.
				throw;
			}
		}

		
		protected override void OnStop()
		{
			try 
            {
				Sitekeeper.ManagedInterface.SKCore.StopServer(handle);

				StopCommHandler();
				Sitekeeper.ManagedInterface.SKCore.StopLicensingServer();
				}

			catch(Exception e) 
            {
				MessageBox.Show(e.ToString());
			}		
		}

		private void StartCommHandler()
		{
			// Creating to access CommHandler class methods
			commServer = new CommHandlerServer();
			commServer.SetEnableSecurity(false);

			// Setting the CommHandler channel configuration file.
			commServer.SetConfigFile(Config.CommServerConfigName);

			// Initialize the CommHandler port with channels configuration.
			commServer.Start();
		}

		private void StopCommHandler()
		{
			if (commServer != null)
			{
				commServer.Stop();
			}
		}
	} 
}
