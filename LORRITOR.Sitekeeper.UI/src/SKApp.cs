/*
 * Hosts the Sitekeeper application inside the shell. It resolves the help file paths next to its
 * assembly, connects to the server through a CommHandler client, and opens the Getting Started
 * task on startup. InitializeSession creates the session and reloads the group container, keeping
 * both in static fields that other code can reach. CheckSystemStatus updates the try/buy banner,
 * hands off to the configure app when the database needs setup, access or migration, and disables
 * this app when the check fails. Any connection failure shows a server error and disables the UI.
 */
namespace LORRITOR.Sitekeeper.UI
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.Reflection;
	using System.Runtime.Remoting;
	using System.Windows.Forms;

	using BELMEDOR.CommHandler;
	using BELMEDOR.Grouping;
	using BELMEDOR.UI.Common;
	using BELMEDOR.UI.Common.Controls;
	using BELMEDOR.UI.Common.Controls.AppPageComponents;

	using LORRITOR.Sitekeeper.Share;
	using LORRITOR.Sitekeeper.SKAPI;
	using LORRITOR.Sitekeeper.SKDefs;
	using LORRITOR.Sitekeeper.ManagedInterface;


	public class SKApp : UuiApp, IDisposable
	{
		public static string			HelpFile			= "Sitekeeper.chm";
		public static string			HelpEvalFile		= "sk3_eval.chm";
		public static string			HelpTutorialFile	= "sd_tutorial.chm";
		public static bool				bFirstTime			= true;
		public static bool				bInstall			= true;
		public static bool				AgentRequired		= false;
		public static bool				bNoScanSwitch		= false;
		public static string			BannerText			= "";
		/// <summary>
		/// Shared across the app: InitializeSession assigns SKSession together with the instance
		/// field _session, and replaces GroupContainer on each call.
		/// </summary>
		public static SKSession			SKSession;
		public static GroupContainer	GroupContainer;
		public static ManageAgentComputersControl ManageLicenseControl;


		/// <summary>
		/// Change flags set by the Event* handlers below and read by GroupContainerChangeTimer.
		/// </summary>
		private bool				_containerChanged			= false;
		private bool				_dataStoreChanged			= false;
		private bool				_computerPropertyChanged	= false;
		private bool				_timerBusy					= false;


		public enum TreeSlection : int
		{
			Inventory			= 1,
			LicenseComplaints	= 2,
			PushInstall			= 3,
			PushUninstall		= 4,
			RemoveLicense		= 5,
			AgentManagement		= 6,
		}


		public SKApp() 
		{
			// check help path
			Module	module			= System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0];
			string	helpFile 		= module.FullyQualifiedName;
			// Both a backslash and the platform separator are searched, so the directory split
			// works with either.
			string 	sep 			= "\\" + System.IO.Path.DirectorySeparatorChar;
			char[] 	sepArray 		= sep.ToCharArray();
			int		lastMarkerPos	= helpFile.LastIndexOfAny(sepArray);
			if ((-1 != lastMarkerPos ) && (lastMarkerPos != 0))
			{
				// There was a path separator, so keep only the directory
				// of the compiled DLL.
				helpFile		= helpFile.Substring(0, (helpFile.Length - (helpFile.Length - lastMarkerPos - 1)));
			}
			// Replaces the default bare file names with paths in the assembly's folder.
			HelpFile			= helpFile + "sitekeeper.chm";
			HelpEvalFile		= helpFile + "sk3_eval.chm";
			HelpTutorialFile	= helpFile + "sd_tutorial.chm";

			MyInitialization();
		}      

		/// <summary>
		/// GetString, GetImage and GetObject all forward to LocalizableResources, so the app and
		/// its pages share one resource set.
		/// </summary>
		public override string GetString(string resourceName)
		{
			return LocalizableResources.GetString(resourceName);
		}

		public override Image GetImage(string resourceName)
		{
			return LocalizableResources.GetImage(resourceName);
		}

		public override object GetObject(string resourceName)
		{
			return LocalizableResources.GetObject(resourceName);
		}

		/// <summary>
		/// Returns the result of IsSystemStatusOk and disables the whole app when it is false; a
		/// successful hand-off to the configure app counts as true.
		/// </summary>
		public override bool CheckSystemStatus(string LaunchingFileName)
		{
			bool	ret	= true;

			// check system status
			
			if(!IsSystemStatusOk(LaunchingFileName))
			{
				ret = false;

				// disable UI when system status is not ready
				this.Enabled = false;
			}

			return ret;
		}

		protected override void InitializeSession()
		{
			try
			{
				// The comm client is created and started only once and then reused on later calls,
				// while the session object is fetched again on every call.
				if(_commClient == null)
				{
					_commClient = new CommHandlerClient();
					_commClient.SetEnableSecurity(false);
					_commClient.SetConfigFile(Config.CommConsoleConfigName);

					_commClient.Start();
				}
				_session = (SKSession)(_commClient.GetSessionObject(typeof(SKSession), true));
				SKSession = (SKSession)_session;
				
				BannerText = Helper.GetBannerText();

				// The old group container is disposed and deleted from the session before a new
				// master container replaces it and loads from the data store.
				if(GroupContainer != null)
				{
					GroupContainer.Dispose();

					if(_session != null)
						_session.DeleteObject(GroupContainer);

					GroupContainer = null;
				}
				GroupContainer = new SKGroupContainerMaster();
				GroupContainer.Load(null, true, false, LoadTypeEnum.LOAD_FROM_DATASTORE);

			}
			catch (System.Net.Sockets.SocketException ex)
			{
				ProcessServerConnectionFail(ex.Message);
			}
			catch (SKException ex)
			{
				ProcessServerConnectionFail(ex.Message);
			}
			catch (BELMEDOR.Share.Exception.BaseException ex)
			{
				ProcessServerConnectionFail(ex.Message);
			}
			catch(Exception ex)
			{
				ProcessServerConnectionFail(ex.Message);
			}

		}

		/// <summary>
		/// Every failure in InitializeSession ends here: the same server-not-running error is shown
		/// whatever the exception, and the app is disabled.
		/// </summary>
		private void ProcessServerConnectionFail(string exceptionText)
		{
			this.ShowSystemError("error.ServerNotRunning");

			// disable UI when system status is not ready
			this.Enabled = false;
		}
		

		private void MyInitialization()
		{
			_isCommonApp = false;

			// need the server version for comparing later
			_appName = GetString("SKApp.appName");
			_serverVersion = Sitekeeper.SKDefs.Version.VersionString;

			// If the app is already disabled, for example by ProcessServerConnectionFail, the
			// Getting Started task is not opened.
			if(!this.Enabled)
				return;

			SuspendLayout();

			TaskItem taskItem = appTaskNavigator.GetTaskItem("SitekeeperCentral.GettingStarted");
			if(taskItem != null)
			{
				taskItem.PerformClick();
			}

			ResumeLayout(true);
		}


		//
		// public methods
		//

		public override void LaunchHelp(string PageID)
		{
			Help.ShowHelp(this, HelpFile, PageID);
		}

		public override void LaunchReport(string LaunchingFileName)
		{
			// Only an exact empty string returns early; the report is opened by first clicking the
			// view-reports task, so that its page exists as the item's linked object.
			if(String.Empty == LaunchingFileName)
				return;
			
			this.SuspendLayout();

			TaskItem taskItem = appTaskNavigator.GetTaskItem("InventoryReporting.ViewReports");
			if(taskItem != null)
			{
				taskItem.PerformClick();
				LORRITOR.Sitekeeper.UI.InventoryReporting.ViewReportsPage page = taskItem.LinkedObject as LORRITOR.Sitekeeper.UI.InventoryReporting.ViewReportsPage;
				if(page != null)
				{
					bool ret = page.LaunchReport(LaunchingFileName, true);
					// When the report cannot be launched, view-reports is disabled and report
					// creation is clicked, then Getting Started, which leaves Getting Started as
					// the page shown.
					if(!ret)
					{
						//If there are no reports, then disable the ViewReportsTask in the SKApp
						taskItem.Enabled = false;

						//Create Reports Task Item
						TaskItem taskItemCreateReports = appTaskNavigator.GetTaskItem("InventoryReporting.CreateReport");
						if(taskItemCreateReports != null)
						{
							taskItemCreateReports.PerformClick();
						}

						//Get Started Task Item
						TaskItem taskItemGettingStarted = appTaskNavigator.GetTaskItem("SitekeeperCentral.GettingStarted");
						if(taskItemGettingStarted != null)
						{
							taskItemGettingStarted.PerformClick();
						}
					}
				}
			}

			this.ResumeLayout(false);

		}

		public override void ImportReport(string ReportData)
		{
			// The check is on _session, while the work uses the static SKSession, which
			// InitializeSession assigns from the same object; the helper is deleted from the
			// session after the import.
			if(_session != null)
			{
				SKHelper helper = SKSession.NewSKHelper();
				helper.ImportDataFile(ReportData);
				SKSession.DeleteObject(helper);
			}
		}


		//
		// local methods
		//
		private bool IsSystemStatusOk(string LaunchingFileName)
		{
			// Without a session nothing can be checked, so the status is reported as not ready.
			if(_session == null)
			{
				return false;
			}
				
			SKSystemStatus systemStatus = null;

			try
			{
				systemStatus = SKSession.NewSystemStatus();
				if(systemStatus == null)
				{
					return false;
				}

				// set eval banner
				String		strUrl = "";
				int			evalDays = 0;
			
				// getting buy url
				bool licensed = Helper.GetBuyURL(ref strUrl, ref evalDays, true);

				// The try/buy banner is set on the shell before the database checks, so it is
				// updated even when configuration is needed.
				IUuiShell shell = this.FindForm() as IUuiShell;
				if(shell != null)
				{
					shell.SetTryBuy(licensed, strUrl, evalDays, SKApp.BannerText);
				}

				// The checks run in order: a database that is not configured or not accessible
				// opens the databases page, and one needing migration opens the legacy update
				// page. Only a fully ready database returns true directly.
				if(systemStatus.DatabaseConfigured == false)
				{
					return LaunchDatabaseConfigure("Configure.Databases");
				}
				else if(systemStatus.DatabaseAccessible == false)
				{
					return LaunchDatabaseConfigure("Configure.Databases");
				}
				else if(systemStatus.MigrationRequired == true)
				{
					return LaunchDatabaseConfigure("Configure.Databases.UpdateLegacyDatabase");
				}
				else
				{
					return true;
				}
			}
			catch
			{
				// Any exception from the status calls becomes a generic system error and a false
				// result.
				ShowSystemError("error.SystemError");
				return false;
			}
			finally
			{
				// The status object belongs to the session and is deleted whatever the outcome.
				if(systemStatus != null)
				{
					SKSession.DeleteObject(systemStatus);
				}
			}			
		}

		/// <summary>
		/// Launches the configure app, clicks the requested task and disables the licensed, agent,
		/// hidden and renamed item tasks there; it returns false with a system error if the shell,
		/// the app or the requested task is not found.
		/// </summary>
		private bool LaunchDatabaseConfigure(string configureTaskItemName)
		{
			IUuiShell shell = this.FindForm() as IUuiShell;
			if(shell == null)
			{
				ShowSystemError("error.SystemError");
				return false;
			}

			UuiApp app = shell.LaunchUuiApp("ConfigureApp");
			if(app == null)
			{
				ShowSystemError("error.SystemError");
				return false;
			}

			TaskItem taskItem = app.TaskNavigator.GetTaskItem(configureTaskItemName);

			// disable Manage License Computer
			TaskItem taskItemLicenseController = app.TaskNavigator.GetTaskItem("Configure.ManageLicensedComputers");
			TaskItem taskItemAgentController	= app.TaskNavigator.GetTaskItem("Configure.ManageAgentComputersPage");
			TaskItem taskItemHidden			= app.TaskNavigator.GetTaskItem("Configure.ManageHiddenItems");
			TaskItem taskItemRenamed		= app.TaskNavigator.GetTaskItem("Configure.ManageRenamedItems");

			if(taskItem == null)
			{
				ShowSystemError("error.SystemError");
				return false;
			}

			// The four extra tasks are disabled only after the requested task has been clicked,
			// and each of them is skipped if its lookup returned null.
			taskItem.PerformClick();

			// disable taskitems
			if(taskItemLicenseController != null) taskItemLicenseController.Enabled = false;
			if(taskItemAgentController != null) taskItemAgentController.Enabled = false;
			if(taskItemHidden != null) taskItemHidden.Enabled = false;
			if(taskItemRenamed != null) taskItemRenamed.Enabled = false;

			return true;
		}


		private void GroupContainerChangeTimer(object sender, EventArgs e)
		{
			// A call that arrives while _timerBusy is set returns at once.
			if(_timerBusy)
				return;


			_timerBusy = true;

			bool containerChanged	= _containerChanged;
			bool dataStoreChanged	= _dataStoreChanged;
			bool computerPropertyChanged	= _computerPropertyChanged;

			_timerBusy = false;

		}

		private void EventGroupContainerChange(object sender, GroupEventArgs e)
		{
			_containerChanged	= true;
		}

		private void EventGroupDataStoreChange(object sender, EventArgs e)
		{
			_dataStoreChanged			= true;
		}

		private void EventMachineDataStoreChange(object sender, EventArgs e)
		{
			_computerPropertyChanged	= true;
		}

		/// <summary>
		/// GroupContainer is static, so disposing any SKApp instance disposes and clears the shared
		/// container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (GroupContainer != null) 
				{
					GroupContainer.Dispose();
					GroupContainer = null;
				}
			}

			base.Dispose( disposing );
		}
	}
}
