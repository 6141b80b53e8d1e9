using System;
using System.Xml;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;

namespace LORRITOR.Sitekeeper.Task
{
	/// <summary>
	/// One task of a scheduled job: what the engine does (SKDefs.TaskType) to the machines of a
	/// target group. Stored as a ScheduleTask row; task-specific data goes into the job's XML.
	/// </summary>
	public class BaseTask : MarshalByRefObject
	{
		#region Fields
		protected TaskType	_taskType = TaskType.Inventory;
		private uint		_targetID = 0;
		private string		_additionalInfo = "";
		#endregion

		public BaseTask()
		{
		}

		#region Properties
		/// <summary>
		/// The group whose machines the task works on.
		/// </summary>
		public uint TargetID
		{
			get
			{
				return _targetID;
			}
			set
			{
				_targetID = value;
			}
		}

		/// <summary>
		/// Free XML for the console (job description, report settings); stored as it is given.
		/// </summary>
		public string AdditionalInfo
		{
			get
			{
				return _additionalInfo;
			}
			set
			{
				_additionalInfo = (value == null) ? "" : value;
			}
		}

		internal TaskType Type
		{
			get
			{
				return _taskType;
			}
		}

		/// <summary>
		/// The licensed feature a machine needs for this task: push install for push-install tasks,
		/// inventory for scans.
		/// </summary>
		internal uint FeatureNumber
		{
			get
			{
				return (_taskType == TaskType.PushInstall) ? Licensing.FeaturePInstall : Licensing.FeatureInventory;
			}
		}
		#endregion

		#region Task data
		/// <summary>
		/// Writes the task's own settings as attributes of its Task element.
		/// </summary>
		internal virtual void WriteTaskData(XmlTextWriter xmlWriter, string ownerName, bool forEngine)
		{
		}

		internal virtual void ReadTaskData(XmlNode taskNode, string ownerName)
		{
		}
		#endregion
	}

	public class InventoryScanTask : BaseTask
	{
		public InventoryScanTask()
		{
			_taskType = TaskType.Inventory;
		}
	}

	public class AgentScanTask : BaseTask
	{
		public AgentScanTask()
		{
			_taskType = TaskType.AgentScan;
		}
	}

	/// <summary>
	/// Installs or uninstalls a package on the target machines: the program to run from a share,
	/// its command line, and the account that reads the share.
	/// </summary>
	public class PushInstallTask : BaseTask
	{
		#region Fields
		private uint	_ownerID = 0;
		private string	_packagePath = "";
		private string	_commandLine = "";
		private bool	_rebootRequired = false;
		private uint	_flags = 0;
		private string	_scriptPath = "";
		private string	_domainName = "";
		private string	_userName = "";
		private string	_password = "";
		#endregion

		public PushInstallTask()
		{
			_taskType = TaskType.PushInstall;
		}

		public PushInstallTask(uint ownerId)
		{
			_taskType = TaskType.PushInstall;
			_ownerID = ownerId;
		}

		/// <summary>
		/// flags: SKDefs.PushInstall bits; AgentUpgrade for the Sitekeeper agent's own package.
		/// </summary>
		public void SetPackegeInfo(string packagePath, string commandLine, bool rebootRequired, uint flags,
			string scriptPath, string domainName, string userName, string password)
		{
			_packagePath = packagePath;
			_commandLine = commandLine;
			_rebootRequired = rebootRequired;
			_flags = flags;
			_scriptPath = scriptPath;
			_domainName = domainName;
			_userName = userName;
			_password = password;
		}

		/// <summary>
		/// The share password is stored encrypted for the job's owner; only the engine gets it
		/// in plain text.
		/// </summary>
		internal override void WriteTaskData(XmlTextWriter xmlWriter, string ownerName, bool forEngine)
		{
			xmlWriter.WriteAttributeString("OwnerID", _ownerID.ToString());
			xmlWriter.WriteAttributeString("Package", _packagePath);
			xmlWriter.WriteAttributeString("CommandLine", _commandLine);
			xmlWriter.WriteAttributeString("Reboot", _rebootRequired ? "1" : "0");
			xmlWriter.WriteAttributeString("Flags", _flags.ToString());
			xmlWriter.WriteAttributeString("Script", _scriptPath);
			xmlWriter.WriteAttributeString("Domain", _domainName);
			xmlWriter.WriteAttributeString("User", _userName);
			xmlWriter.WriteAttributeString("Password", forEngine ? _password : SKDB.EncryptPasswordStr(ownerName, _password));
		}

		internal override void ReadTaskData(XmlNode taskNode, string ownerName)
		{
			_ownerID = uint.Parse(taskNode.Attributes["OwnerID"].Value);
			_packagePath = taskNode.Attributes["Package"].Value;
			_commandLine = taskNode.Attributes["CommandLine"].Value;
			_rebootRequired = taskNode.Attributes["Reboot"].Value == "1";
			_flags = uint.Parse(taskNode.Attributes["Flags"].Value);
			_scriptPath = taskNode.Attributes["Script"].Value;
			_domainName = taskNode.Attributes["Domain"].Value;
			_userName = taskNode.Attributes["User"].Value;
			_password = SKDB.DecryptPasswordStr(ownerName, taskNode.Attributes["Password"].Value);
		}
	}
}
