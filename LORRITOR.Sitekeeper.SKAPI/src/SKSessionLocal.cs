/*
 * Provides the session objects that clients use to create Sitekeeper managed objects. Each factory
 * method on SKSessionBase builds an object, usually gives it the session's user name and a
 * caller-supplied configuration name, registers it with AddObject and returns it. The factories
 * read base.UserName and _UserID, so the user name should be set before any of them is called;
 * assigning UserName through the property also creates the user record and stores its id. The
 * group container classes bind to the database connection from SKDBConfig and make a licensing
 * status call after every Save. The other classes are thin subclasses whose constructors forward
 * to their bases, and the trigger subclasses fix their trigger type.
 */
using System.Runtime.Remoting;
using BELMEDOR.API;
namespace LORRITOR.Sitekeeper.SKAPI
{
	/// <summary>
	/// Adds nothing to its base; it gives this namespace its own SKDBConfig type, which the group
	/// containers and NewDBConfig construct.
	/// </summary>
	public class SKDBConfig: LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig
	{
		public SKDBConfig(): base()
		{
		}
	}
	public class SKGroupContainer: BELMEDOR.Grouping.ServerGroupContainer
	{	
		public SKGroupContainer()
		{
			// A new SKDBConfig is created only to get its SQL connection; the container binds to
			// that connection and to the data-change and machine-change event names from
			// SKDefs.Grouping.
			SKDBConfig dbConfig = new SKDBConfig();
			base.SetDataSource(dbConfig.GetSqlConnection(),  LORRITOR.Sitekeeper.SKDefs.Grouping.DataChangeEventName, LORRITOR.Sitekeeper.SKDefs.Grouping.MachineChangeEventName );
		}

		/// <summary>
		/// Runs the base save first and keeps its result. The licensing status call runs after
		/// every save, including one that returned false, and the saved result is returned
		/// unchanged unless that call throws.
		/// </summary>
		public override bool Save()
		{
			bool retVal = base.Save();
			//**** Show Machine(s) licensed.
			LORRITOR.TALBEZO.Licensing.LsmClient LS;
			// SKGroupContainerMaster.Save and NewLsmClient use the same server name and numeric
			// constructor arguments, so a change here belongs in all three places.
			LS = new LORRITOR.TALBEZO.Licensing.LsmClient(LORRITOR.Sitekeeper.SKDefs.Licensing.LsServerName,
				31052u,
				2u);
			
			LS.ShowStatus(3u, true);
			return retVal;
		}
	}
	/// <summary>
	/// Uses the same data source binding and post-save licensing call as SKGroupContainer but
	/// builds on the master container base; NewGroupContainer never returns this type.
	/// </summary>
	public class SKGroupContainerMaster : BELMEDOR.Grouping.MasterGroupContainer
	{	
		public SKGroupContainerMaster()
		{
			SKDBConfig dbConfig = new SKDBConfig();
			base.SetDataSource(dbConfig.GetSqlConnection(), LORRITOR.Sitekeeper.SKDefs.Grouping.DataChangeEventName, LORRITOR.Sitekeeper.SKDefs.Grouping.MachineChangeEventName );
		}

		public override bool Save()
		{
			bool retVal = base.Save();
			//**** Show Machine(s) licensed.
			LORRITOR.TALBEZO.Licensing.LsmClient LS;
			LS = new LORRITOR.TALBEZO.Licensing.LsmClient(LORRITOR.Sitekeeper.SKDefs.Licensing.LsServerName,
				31052u,
				2u);
			
			LS.ShowStatus(3u, true);
			return retVal;
		}
	}

	/// <summary>
	/// Passes the user name and feature number to the base unchanged; NewPermissionManager supplies
	/// the session's user name.
	/// </summary>
	public class PermissionManager: LORRITOR.Sitekeeper.ManagedInterface.PermissionManager
	{
		public PermissionManager(string username, uint feature): 
			base(username, feature)
		{
		}
	}

	

	// Session class implements a thin wrapper to the managed objects. Each created
	// object is added to the session, which manages it.
	public class SKSessionBase: BELMEDOR.API.Session
	{
		/// <summary>
		/// Id of the logged-on user. Only the UserName setter writes it, through the out argument
		/// of CreateNewUser, so it stays 0 until that setter runs; NewDBConfig copies it into each
		/// SKDBConfig it creates.
		/// </summary>
		uint _UserID = 0;

		//**** The SKSessionBase(user) has to be used as the base for other Session<xx> types
		public SKSessionBase(string userName): base()
		{
			// Calls the base's SetUserName instead of assigning the overridden UserName property,
			// whose setter is the only code here that calls CreateNewUser and fills _UserID.
			base.SetUserName(userName);
		}

		public SKSessionBase(): base()
		{
		}

		public override string UserName
		{
			get {return base.UserName;}
			set 
			{
				// The name is stored on the base before the user is created, so the name stays
				// changed even when the exception below is thrown.
				base.UserName = value;
				// CreateNewUser writes the user's id into _UserID through the out argument; 0 means
				// success.
				if(LORRITOR.Sitekeeper.ManagedInterface.SKDB.CreateNewUser(value, out _UserID) != 0)
					throw new LORRITOR.Sitekeeper.Share.SKException("Created user failed.");
			}
		}
		// Methods for Creating Objects. A session is the parent for all created objects. The session manages these
		// objects.

		// Managed Interface Objects
		
		public LORRITOR.Sitekeeper.ManagedInterface.SKUserConfig NewUserConfig()
		{
			// Receives the user name as it is when the object is created; the other user-scoped
			// factories below work the same way.
			LORRITOR.Sitekeeper.ManagedInterface.SKUserConfig managedObj = new LORRITOR.Sitekeeper.ManagedInterface.SKUserConfig(base.UserName);
			base.AddObject(managedObj);
			return managedObj;
		}

		public uint UserID
		{
			get {return _UserID;}
		}
		/// <summary>
		/// Returns the local SKDBConfig typed as the base DBConfig, already carrying the stored
		/// _UserID and the session's logon name, so callers do not need to set either one.
		/// </summary>
		public override DBConfig NewDBConfig()
		{
			SKDBConfig managedObj =  new SKDBConfig();
			managedObj.UserID = _UserID;
			managedObj.LogonUserName = base.UserName;
			base.AddObject(managedObj);
			return managedObj;
		}

		public override BELMEDOR.Grouping.GroupContainer NewGroupContainer()
		{
			// Builds the server variant, SKGroupContainer, whose constructor binds the database
			// connection before the container is registered.
			BELMEDOR.Grouping.GroupContainer abc = new SKGroupContainer();
			base.AddObject(abc);
			return abc;
		}

		public PermissionManager NewPermissionManager(uint featureid)
		{
			PermissionManager managedObj = new PermissionManager(base.UserName, featureid);
			base.AddObject(managedObj);
			return managedObj;
		}


		public LORRITOR.Sitekeeper.ManagedInterface.UserInfo NewUserInfo(string configName)
		{
			LORRITOR.Sitekeeper.ManagedInterface.UserInfo managedObj = new LORRITOR.Sitekeeper.ManagedInterface.UserInfo(base.UserName, configName);
			base.AddObject(managedObj);
			return managedObj;
		}

		// Scheduler Tasks
	
		// Methods returns Job scheduler object which manages all the jobs
		public LORRITOR.Sitekeeper.SKAPI.JobScheduler NewJobScheduler()
		{
			LORRITOR.Sitekeeper.SKAPI.JobScheduler sch = new LORRITOR.Sitekeeper.SKAPI.JobScheduler();
			base.AddObject(sch);
			return sch;
		}

		// Method returns a new scheduled job object to schedule jobs
		public LORRITOR.Sitekeeper.SKAPI.ScheduledJob NewScheduledJob()
		{
			// The job is registered before its owner is set. The owner id comes from a new lookup
			// by logon name, not from the stored _UserID, and the int result is cast to uint, so a
			// negative value wraps to a large unsigned number in the default unchecked context.
			LORRITOR.Sitekeeper.SKAPI.ScheduledJob sch = new LORRITOR.Sitekeeper.SKAPI.ScheduledJob();
			base.AddObject(sch);
			int userid = LORRITOR.Sitekeeper.ManagedInterface.SKDB.GetUserIDFromLogonName(base.UserName);
			sch.SetOwnerID((uint) userid);
			return sch;
		}

		public LORRITOR.Sitekeeper.SKAPI.TriggerOnce NewTriggerOnce()
		{
			// Only this trigger factory builds the local SKAPI wrapper; the daily, monthly, weekly
			// and monthly day-of-week factories below construct the Scheduler types directly.
			LORRITOR.Sitekeeper.SKAPI.TriggerOnce trigger = new LORRITOR.Sitekeeper.SKAPI.TriggerOnce();
			base.AddObject(trigger);
			return trigger;
		}

		public LORRITOR.Sitekeeper.Scheduler.TriggerDaily NewTriggerDaily()
		{
			LORRITOR.Sitekeeper.Scheduler.TriggerDaily trigger = new LORRITOR.Sitekeeper.Scheduler.TriggerDaily();
			base.AddObject(trigger);
			return trigger;
		}

		public LORRITOR.Sitekeeper.Scheduler.TriggerMonthly NewTriggerMonthly()
		{
			LORRITOR.Sitekeeper.Scheduler.TriggerMonthly trigger = new LORRITOR.Sitekeeper.Scheduler.TriggerMonthly();
			base.AddObject(trigger);
			return trigger;
		}

		public LORRITOR.Sitekeeper.Scheduler.TriggerWeekly NewTriggerWeekly()
		{
			LORRITOR.Sitekeeper.Scheduler.TriggerWeekly trigger = new LORRITOR.Sitekeeper.Scheduler.TriggerWeekly();
			base.AddObject(trigger);
			return trigger;
		}

		public LORRITOR.Sitekeeper.Scheduler.TriggerMonthlyDOW NewTriggerMonthlyDOW()
		{
			LORRITOR.Sitekeeper.Scheduler.TriggerMonthlyDOW trigger = new LORRITOR.Sitekeeper.Scheduler.TriggerMonthlyDOW();
			base.AddObject(trigger);
			return trigger;
		}

		// Tasks for performing scans 
		public LORRITOR.Sitekeeper.SKAPI.InventoryScanTask NewInventoryScanTask()
		{
			LORRITOR.Sitekeeper.SKAPI.InventoryScanTask iscan = new LORRITOR.Sitekeeper.SKAPI.InventoryScanTask();
			base.AddObject(iscan);
			return iscan;
		}
	
		public LORRITOR.Sitekeeper.SKAPI.PushInstallTask NewPushInstallTask()
		{
			// The owner id is looked up first because the PushInstallTask constructor needs it;
			// the same int-to-uint cast applies here as in NewScheduledJob.
			uint ownerid = (uint) LORRITOR.Sitekeeper.ManagedInterface.SKDB.GetUserIDFromLogonName(base.UserName);
			LORRITOR.Sitekeeper.SKAPI.PushInstallTask iscan = new LORRITOR.Sitekeeper.SKAPI.PushInstallTask(ownerid);
			base.AddObject(iscan);
			return iscan;
		}

		public LORRITOR.Sitekeeper.Task.AgentScanTask NewAgentScanTask()
		{
			LORRITOR.Sitekeeper.Task.AgentScanTask task = new LORRITOR.Sitekeeper.Task.AgentScanTask();
			base.AddObject(task);
			return task;
		}
		
		public LORRITOR.Sitekeeper.Reports.SoftwareInventoryByMachine NewSoftwareInventoryByMachine(int groupID, int flags,
			string historyName, string configName)
		{
			// The constructor takes historyName before flags, which is the reverse of this
			// method's parameter order.
			LORRITOR.Sitekeeper.Reports.SoftwareInventoryByMachine obj = new LORRITOR.Sitekeeper.Reports.SoftwareInventoryByMachine(groupID, historyName,
				flags, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.HardwareInventoryByMachine NewHardwareInventoryByMachine(int groupID, 
			string historyName, string configName)
		{
			LORRITOR.Sitekeeper.Reports.HardwareInventoryByMachine obj = new LORRITOR.Sitekeeper.Reports.HardwareInventoryByMachine(groupID, historyName, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.SoftwareList NewSoftwareList(bool getPushInstallOnly)
		{
			// Unlike most report factories, this one takes no configName and passes null as the
			// last constructor argument; NewHistoryList does the same.
			LORRITOR.Sitekeeper.Reports.SoftwareList obj = new LORRITOR.Sitekeeper.Reports.SoftwareList(getPushInstallOnly, base.UserName, null);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.HistoryList NewHistoryList()
		{
			LORRITOR.Sitekeeper.Reports.HistoryList obj = new LORRITOR.Sitekeeper.Reports.HistoryList(base.UserName, null);
			base.AddObject(obj);
			return obj;
		}

	
		/// <summary>
		/// The three NewScanStatus overloads choose a ScanStatus constructor by what identifies the
		/// scan: a job id with a task type, a group id, or a history name.
		/// </summary>
		public LORRITOR.Sitekeeper.Reports.ScanStatus NewScanStatus(int jobID, int taskType, string configName)
		{
			LORRITOR.Sitekeeper.Reports.ScanStatus obj = new LORRITOR.Sitekeeper.Reports.ScanStatus(jobID, taskType, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.ScanStatus NewScanStatus(int groupID, string configName)
		{
			LORRITOR.Sitekeeper.Reports.ScanStatus obj = new LORRITOR.Sitekeeper.Reports.ScanStatus(groupID, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.ScanStatus NewScanStatus(string historyName, string configName)
		{
			LORRITOR.Sitekeeper.Reports.ScanStatus obj = new LORRITOR.Sitekeeper.Reports.ScanStatus(historyName, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}
		
		public LORRITOR.Sitekeeper.Reports.SoftwareByProgram NewSoftwareByProgram(int groupID, string historyName, 
			int flags, string configName)
		{
			LORRITOR.Sitekeeper.Reports.SoftwareByProgram obj = new LORRITOR.Sitekeeper.Reports.SoftwareByProgram(groupID, historyName, 
				flags, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.HardwareByDevice NewHardwareByDevice(int groupID, 
			string historyName, string configName)
		{
			LORRITOR.Sitekeeper.Reports.HardwareByDevice obj = new LORRITOR.Sitekeeper.Reports.HardwareByDevice(groupID,
				historyName, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.LicenseUsageByGroup NewLicenseUsageByGroup(int flags, string configName)
		{
			LORRITOR.Sitekeeper.Reports.LicenseUsageByGroup obj = new LORRITOR.Sitekeeper.Reports.LicenseUsageByGroup(flags, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.LicenseCompliance NewLicenseCompliance(int flags, string user, string configName)
		{
			LORRITOR.Sitekeeper.Reports.LicenseCompliance obj = new LORRITOR.Sitekeeper.Reports.LicenseCompliance(flags, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.JobQueueStatus NewJobQueueStatus(uint feature, string configName)
		{
			// JobQueueStatus, PrgramLocation and HardwareLocation take the user name as their
			// first argument, before their other arguments, unlike the reports above.
			LORRITOR.Sitekeeper.Reports.JobQueueStatus obj = new LORRITOR.Sitekeeper.Reports.JobQueueStatus(base.UserName, feature, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.PrgramLocation NewPrgramLocation(int softwareid, string configName)
		{
			LORRITOR.Sitekeeper.Reports.PrgramLocation obj = new LORRITOR.Sitekeeper.Reports.PrgramLocation(base.UserName, softwareid, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.HardwareLocation NewHardwareLocation(int hardwareid, string configName)
		{
			LORRITOR.Sitekeeper.Reports.HardwareLocation obj = new LORRITOR.Sitekeeper.Reports.HardwareLocation(base.UserName, hardwareid, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.Reports.MachineGroups NewMachineGroups(int machineID, int featureNum, bool excludeSystemGroup, string configName)
		{
			LORRITOR.Sitekeeper.Reports.MachineGroups obj = new LORRITOR.Sitekeeper.Reports.MachineGroups(machineID, featureNum, excludeSystemGroup, base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}


		public LORRITOR.TALBEZO.Licensing.LsmClient NewLsmClient()
		{
			// Uses the same server name and constructor arguments as the licensing client created
			// in the group containers' Save, but this client is registered with the session.
			LORRITOR.TALBEZO.Licensing.LsmClient obj = new LORRITOR.TALBEZO.Licensing.LsmClient(LORRITOR.Sitekeeper.SKDefs.Licensing.LsServerName,
				31052u,
				2u);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.ManagedInterface.SKSystemStatus NewSystemStatus()
		{
			// SKSystemStatus, RemoteMachineConfig and SKHelper are built without the session's
			// user name.
			LORRITOR.Sitekeeper.ManagedInterface.SKSystemStatus systStatusObject = new LORRITOR.Sitekeeper.ManagedInterface.SKSystemStatus();
			base.AddObject(systStatusObject);
			return systStatusObject;
		}

		public LORRITOR.Sitekeeper.ManagedInterface.SKDBSettings NewSKDBSettings(string configName)
		{
			LORRITOR.Sitekeeper.ManagedInterface.SKDBSettings obj = new LORRITOR.Sitekeeper.ManagedInterface.SKDBSettings(base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.ManagedInterface.SoftwareInstallInfo NewSoftwareInstallInfo(string configName)
		{
			LORRITOR.Sitekeeper.ManagedInterface.SoftwareInstallInfo obj = new LORRITOR.Sitekeeper.ManagedInterface.SoftwareInstallInfo(base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.ManagedInterface.LicenseManager NewLicenseManager(string configName)
		{
			LORRITOR.Sitekeeper.ManagedInterface.LicenseManager obj = new LORRITOR.Sitekeeper.ManagedInterface.LicenseManager(base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.ManagedInterface.HistoryManager NewHistoryManager(string configName)
		{
			LORRITOR.Sitekeeper.ManagedInterface.HistoryManager obj = new LORRITOR.Sitekeeper.ManagedInterface.HistoryManager(base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.ManagedInterface.SoftwareGroup NewSoftwareGroup(string configName)
		{
			LORRITOR.Sitekeeper.ManagedInterface.SoftwareGroup obj = new LORRITOR.Sitekeeper.ManagedInterface.SoftwareGroup(base.UserName, configName);
			base.AddObject(obj);
			return obj;
		}
		
		public LORRITOR.Sitekeeper.ManagedInterface.RemoteMachineConfig NewRemoteMachineConfig()
		{
			LORRITOR.Sitekeeper.ManagedInterface.RemoteMachineConfig obj = new LORRITOR.Sitekeeper.ManagedInterface.RemoteMachineConfig();
			base.AddObject(obj);
			return obj;
		}

		public LORRITOR.Sitekeeper.ManagedInterface.SKHelper NewSKHelper()
		{
			LORRITOR.Sitekeeper.ManagedInterface.SKHelper obj = new LORRITOR.Sitekeeper.ManagedInterface.SKHelper();
			base.AddObject(obj);
			return obj;
		}
	}

	/// <summary>
	/// Adds nothing to SKSessionBase; its parameterless constructor reaches the base constructor
	/// implicitly, and the other constructor forwards the user name.
	/// </summary>
	public class SKSessionLocal: SKSessionBase
	{
		public SKSessionLocal()
		{
		}

		public SKSessionLocal(string userName): base(userName)
		{

		}
	}

	/// <summary>
	/// Declares the same two forwarding constructors as SKSessionLocal, so the two session types
	/// differ only in their type.
	/// </summary>
	public class SKSession: SKSessionBase
	{
		public SKSession(): base()
		{
		}

		public SKSession(string userName): base(userName)
		{
		}
	}




	// Following classes are SKSessionObjects that are produced
	public class JobScheduler: LORRITOR.Sitekeeper.Scheduler.JobScheduler
	{
		public JobScheduler(): base()
		{
		}
	}
	public class ScheduledJob: LORRITOR.Sitekeeper.Scheduler.ScheduledJob
	{
		public ScheduledJob(): base()
		{
		}
	}	
	/// <summary>
	/// Local wrapper; the subclasses below set the _triggerType field that it inherits from the
	/// Scheduler trigger.
	/// </summary>
	public class ScheduleTrigger: LORRITOR.Sitekeeper.Scheduler.ScheduleTrigger
	{
		public ScheduleTrigger():base()
		{
		}
	}

	// The trigger wrappers derive from the ScheduleTrigger wrapper, so each is a ScheduleTrigger
	// of both namespaces; the constructor sets the kind.
	public class TriggerOnce: ScheduleTrigger
	{
		public TriggerOnce(): base()
		{
			_triggerType = LORRITOR.Sitekeeper.Scheduler.TriggerType.Once;
		}
	}
	public class TriggerDaily: ScheduleTrigger
	{
		public TriggerDaily(): base()
		{
			_triggerType = LORRITOR.Sitekeeper.Scheduler.TriggerType.Daily;
		}
	}
	
	public class TriggerMonthly: ScheduleTrigger
	{
		public TriggerMonthly(): base()
		{
			// The monthly trigger is fixed to the date-based kind, MonthlyDate, while
			// TriggerMonthlyDOW below uses MonthlyDOW.
			_triggerType = LORRITOR.Sitekeeper.Scheduler.TriggerType.MonthlyDate;
		}
	}

	public class TriggerMonthlyDOW: ScheduleTrigger
	{
		public TriggerMonthlyDOW(): base()
		{
			_triggerType = LORRITOR.Sitekeeper.Scheduler.TriggerType.MonthlyDOW;
		}
	}


	public class InventoryScanTask: LORRITOR.Sitekeeper.Task.InventoryScanTask
	{
		public InventoryScanTask() : base()
		{
		}
	}
	public class PushInstallTask:LORRITOR.Sitekeeper.Task.PushInstallTask
	{
		/// <summary>
		/// The owner id is required at construction; NewPushInstallTask supplies it from the user
		/// lookup.
		/// </summary>
		public PushInstallTask(uint nOwnerId):base(nOwnerId)
		{
		}
	}

}
