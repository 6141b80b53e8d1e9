using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Collections;
using System.Globalization;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.Task;
using LORRITOR.Sitekeeper.ManagedInterface;

namespace LORRITOR.Sitekeeper.Scheduler
{
	/// <summary>
	/// Keeps the scheduled jobs in the main database (ScheduleJob, ScheduleTask, TaskResult) and,
	/// once per check period, hands the tasks of every due job to the engine (SKCore.RunTask),
	/// machine by machine, recording each machine's result (for a scan also in the History row
	/// its AdditionalInfo names, as the machine's MachineStatus) and the task status as it moves
	/// (idle, running, completed, or suspended when terminated). One checker runs per process;
	/// every JobScheduler object works on the same jobs.
	/// </summary>
	public class JobScheduler : MarshalByRefObject
	{
		#region Fields
		private const int		CHECK_PERIOD = 60000;

		private static JobScheduler	_instance = null;
		private static object		_lock = new object();
		private static Timer		_timer = null;
		private static bool			_checking = false;
		private static Hashtable	_stopRequests = Hashtable.Synchronized(new Hashtable());
		#endregion

		public JobScheduler()
		{
		}

		#region Public methods
		/// <summary>
		/// The process's scheduler; the first call starts checking for due jobs.
		/// </summary>
		public static JobScheduler GetInstance()
		{
			lock (_lock)
			{
				if (_instance == null)
				{
					_instance = new JobScheduler();
					_instance.Restart();
				}
			}
			return _instance;
		}

		/// <summary>
		/// Starts checking again from now, with the current database settings.
		/// </summary>
		public void Restart()
		{
			lock (_lock)
			{
				if (_timer != null)
				{
					_timer.Dispose();
				}
				_timer = new Timer(new TimerCallback(CheckJobs), null, 0, CHECK_PERIOD);
			}
		}

		/// <summary>
		/// Stores the job with its triggers and tasks (all tasks idle) and checks at once whether
		/// it is due. A trigger without a begin date starts now.
		/// </summary>
		public void AddJob(ScheduledJob job)
		{
			SqlConnection con = GetConnection();
			try
			{
				con.Open();
				lock (_lock)
				{
					DateTime now = DateTime.Now;
					now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
					job.SetDefaultBegin(now);
					string ownerName = GetOwnerName(con, job.OwnerID);

					SqlCommand cmd = new SqlCommand("insert into ScheduleJob (UserID, TriggerData, JobData) values (@userID, @triggerData, @jobData);"
						+ "select cast(scope_identity() as int)", con);
					cmd.Parameters.Add("@userID", SqlDbType.Int).Value = (int)job.OwnerID;
					cmd.Parameters.Add("@triggerData", SqlDbType.NText).Value = job.GetTriggerData();
					cmd.Parameters.Add("@jobData", SqlDbType.NText).Value = job.GetJobData(job.GetNextRunTime(now, true), "", ownerName);
					uint jobID = (uint)Convert.ToInt32(cmd.ExecuteScalar());

					for (int i = 0; i < job.Tasks.Count; i++)
					{
						BaseTask task = (BaseTask)job.Tasks[i];
						cmd = new SqlCommand("insert into ScheduleTask (JobID, TaskID, TaskType, TaskStatus, AdditionalInfo, TargetID) values (@jobID, @taskID, @taskType, @taskStatus, @additionalInfo, @targetID)", con);
						cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
						cmd.Parameters.Add("@taskID", SqlDbType.Int).Value = i + 1;
						cmd.Parameters.Add("@taskType", SqlDbType.Int).Value = (int)task.Type;
						cmd.Parameters.Add("@taskStatus", SqlDbType.Int).Value = (int)TaskStatus.Idle;
						cmd.Parameters.Add("@additionalInfo", SqlDbType.NText).Value = task.AdditionalInfo;
						cmd.Parameters.Add("@targetID", SqlDbType.Int).Value = (int)task.TargetID;
						cmd.ExecuteNonQuery();
					}
					job.SetJobID(jobID);
				}
			}
			finally
			{
				con.Close();
			}
			Wake();
		}

		/// <summary>
		/// Removes the job, its tasks and their results; a running task stops before its next
		/// machine.
		/// </summary>
		public void DeleteJob(uint jobID)
		{
			_stopRequests[jobID] = true;
			SqlConnection con = GetConnection();
			try
			{
				con.Open();
				string[] tables = { "TaskResult", "ScheduleTask", "ScheduleJob" };
				foreach (string table in tables)
				{
					SqlCommand cmd = new SqlCommand("delete from " + table + " where JobID = @jobID", con);
					cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				con.Close();
			}
		}

		/// <summary>
		/// Reads a stored job with its triggers and tasks; null when there is no such job.
		/// </summary>
		public void GetJob(uint jobID, out ScheduledJob job)
		{
			job = null;
			SqlConnection con = GetConnection();
			try
			{
				con.Open();
				SqlCommand cmd = new SqlCommand("select UserID, TriggerData, JobData from ScheduleJob where JobID = @jobID", con);
				cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
				SqlDataReader r = cmd.ExecuteReader();
				if (!r.Read())
				{
					r.Close();
					return;
				}
				uint ownerID = (uint)r.GetInt32(0);
				XmlDocument triggerData = LoadXml(r.GetString(1));
				XmlDocument jobData = LoadXml(r.GetString(2));
				r.Close();

				ScheduledJob found = new ScheduledJob();
				found.SetJobID(jobID);
				found.SetOwnerID(ownerID);
				found.ReadXml(jobData, triggerData);
				string ownerName = GetOwnerName(con, ownerID);

				cmd = new SqlCommand("select TaskID, TaskType, AdditionalInfo, TargetID from ScheduleTask where JobID = @jobID order by TaskID", con);
				cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
				r = cmd.ExecuteReader();
				while (r.Read())
				{
					BaseTask task = NewTask((TaskType)r.GetInt32(1));
					task.AdditionalInfo = r.GetString(2);
					task.TargetID = (uint)r.GetInt32(3);
					XmlNode taskNode = jobData.SelectSingleNode("JobSpecificData/Task[@TaskID='" + r.GetInt32(0) + "']");
					if (taskNode != null)
					{
						task.ReadTaskData(taskNode, ownerName);
					}
					found.AddTask(task);
				}
				r.Close();
				job = found;
			}
			finally
			{
				con.Close();
			}
		}
		#endregion

		#region Terminating
		/// <summary>
		/// Marks every unfinished task of the job suspended and asks a running one to stop; with
		/// cancelRuns the next run is set to never.
		/// </summary>
		internal void TerminateJob(uint jobID, bool cancelRuns)
		{
			_stopRequests[jobID] = true;
			SqlConnection con = GetConnection();
			try
			{
				con.Open();
				SqlCommand cmd = new SqlCommand("update ScheduleTask set TaskStatus = @suspended where JobID = @jobID and TaskStatus <> @completed", con);
				cmd.Parameters.Add("@suspended", SqlDbType.Int).Value = (int)TaskStatus.Suspended;
				cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
				cmd.Parameters.Add("@completed", SqlDbType.Int).Value = (int)TaskStatus.Completed;
				cmd.ExecuteNonQuery();

				if (cancelRuns)
				{
					cmd = new SqlCommand("select JobData from ScheduleJob where JobID = @jobID", con);
					cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
					object jobData = cmd.ExecuteScalar();
					if (jobData is string)
					{
						XmlDocument doc = LoadXml((string)jobData);
						SetJobTimes(con, jobID, doc, ScheduleTrigger.NeverTime, null);
					}
				}
			}
			finally
			{
				con.Close();
			}
		}
		#endregion

		#region Running due jobs
		private void Wake()
		{
			lock (_lock)
			{
				if (_timer == null)
				{
					Restart();
				}
				else
				{
					_timer.Change(0, CHECK_PERIOD);
				}
			}
		}

		/// <summary>
		/// Runs every job whose next run time has come. A check that finds the database
		/// unreachable does nothing; the next one tries again.
		/// </summary>
		private void CheckJobs(object state)
		{
			lock (_lock)
			{
				if (_checking)
				{
					return;
				}
				_checking = true;
			}
			SqlConnection con = null;
			try
			{
				con = GetConnection();
				con.Open();
				ArrayList due = new ArrayList();
				DateTime now = DateTime.Now;
				SqlCommand cmd = new SqlCommand("select JobID, UserID, TriggerData, JobData from ScheduleJob", con);
				SqlDataReader r = cmd.ExecuteReader();
				while (r.Read())
				{
					XmlDocument jobData = LoadXml(r.GetString(3));
					DateTime next = ScheduleTrigger.ParseTime(jobData.DocumentElement.Attributes["NextScheduleTime"].Value);
					if (next <= now)
					{
						ScheduledJob job = new ScheduledJob();
						job.SetJobID((uint)r.GetInt32(0));
						job.SetOwnerID((uint)r.GetInt32(1));
						job.ReadXml(jobData, LoadXml(r.GetString(2)));
						due.Add(new object[] { job, jobData });
					}
				}
				r.Close();

				foreach (object[] entry in due)
				{
					RunJob(con, (ScheduledJob)entry[0], (XmlDocument)entry[1]);
				}
			}
			catch (Exception e)
			{
				e.ToString();
			}
			finally
			{
				if (con != null)
				{
					con.Close();
				}
				lock (_lock)
				{
					_checking = false;
				}
			}
		}

		/// <summary>
		/// Sets the next run first (the first one after now, so runs missed while the service was
		/// down are not repeated), then runs each task of the job on the machines of its target
		/// group that have the task's feature.
		/// </summary>
		private void RunJob(SqlConnection con, ScheduledJob job, XmlDocument jobData)
		{
			uint jobID = job.JobID;
			DateTime now = DateTime.Now;
			_stopRequests.Remove(jobID);
			SetJobTimes(con, jobID, jobData, job.GetNextRunTime(now, false), now.ToString(ScheduleTrigger.TimeFormat, CultureInfo.InvariantCulture));
			string ownerName = GetOwnerName(con, job.OwnerID);

			ArrayList tasks = new ArrayList();
			SqlCommand cmd = new SqlCommand("select TaskID, TaskType, TargetID, AdditionalInfo from ScheduleTask where JobID = @jobID order by TaskID", con);
			cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
			SqlDataReader r = cmd.ExecuteReader();
			while (r.Read())
			{
				BaseTask task = NewTask((TaskType)r.GetInt32(1));
				task.TargetID = (uint)r.GetInt32(2);
				task.AdditionalInfo = r.GetString(3);
				XmlNode taskNode = jobData.SelectSingleNode("JobSpecificData/Task[@TaskID='" + r.GetInt32(0) + "']");
				if (taskNode != null)
				{
					task.ReadTaskData(taskNode, ownerName);
				}
				tasks.Add(new object[] { (uint)r.GetInt32(0), task });
			}
			r.Close();

			foreach (object[] entry in tasks)
			{
				if (_stopRequests.ContainsKey(jobID))
				{
					break;
				}
				RunTask(con, jobID, (uint)entry[0], (BaseTask)entry[1]);
			}
		}

		private void RunTask(SqlConnection con, uint jobID, uint taskID, BaseTask task)
		{
			SetTaskStatus(con, jobID, taskID, TaskStatus.Running);

			SqlCommand cmd = new SqlCommand("delete from TaskResult where JobID = @jobID and TaskID = @taskID", con);
			cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
			cmd.Parameters.Add("@taskID", SqlDbType.Int).Value = (int)taskID;
			cmd.ExecuteNonQuery();

			// Only machines licensed for the task's feature (bit feature-1 of EnabledFeatures, which
			// the licence server revokes) are handed to the engine.
			ArrayList machines = new ArrayList();
			cmd = new SqlCommand("create table #Groups(GroupID int);exec procLoadMachineGroups @targetID, @feature;"
				+ "select distinct m.MachineID, m.DomainName, m.MachineName from Machine as m, machinegroup as mg, #groups as tg "
				+ "where mg.GroupID = tg.GroupID and m.MachineID = mg.MachineID and (m.EnabledFeatures & @featureBit) = @featureBit;"
				+ "drop table #Groups", con);
			cmd.Parameters.Add("@targetID", SqlDbType.Int).Value = (int)task.TargetID;
			cmd.Parameters.Add("@feature", SqlDbType.Int).Value = (int)task.FeatureNumber;
			cmd.Parameters.Add("@featureBit", SqlDbType.Int).Value = 1 << ((int)task.FeatureNumber - 1);
			SqlDataReader r = cmd.ExecuteReader();
			while (r.Read())
			{
				machines.Add(new object[] { r.GetInt32(0), r.GetString(1), r.GetString(2) });
			}
			r.Close();

			StringBuilder sb = new StringBuilder();
			XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(sb));
			xmlWriter.WriteStartElement("Task");
			xmlWriter.WriteAttributeString("TaskID", taskID.ToString());
			task.WriteTaskData(xmlWriter, "", true);
			xmlWriter.WriteEndElement();
			xmlWriter.Close();
			string taskData = sb.ToString();
			int historyID = (task.Type == TaskType.Inventory) ? GetHistoryID(con, task) : -1;

			bool stopped = false;
			foreach (object[] machine in machines)
			{
				if (_stopRequests.ContainsKey(jobID))
				{
					stopped = true;
					break;
				}
				uint errorCode;
				string errorMessage = "";
				try
				{
					errorCode = SKCore.RunTask(jobID, taskID, (uint)task.Type, (string)machine[1], (string)machine[2], taskData);
				}
				catch (Exception e)
				{
					errorCode = 0x80004005;
					errorMessage = e.Message;
				}
				if (errorCode != 0 && errorMessage == "")
				{
					errorMessage = "Error 0x" + errorCode.ToString("X8");
				}

				// A scan's machine status in its history is the machine's task result.
				cmd = new SqlCommand("insert into TaskResult (JobID, TaskID, MachineID, Status, ErrorMessage, ErrorCode, PercentageCompleted, UpdateTime) "
					+ "values (@jobID, @taskID, @machineID, @status, @errorMessage, @errorCode, @percentage, @updateTime)"
					+ ((historyID < 0) ? "" : ";delete from MachineStatus where MachineID = @machineID and HistoryID = @historyID and FeatureNumber = @feature;"
					+ "insert into MachineStatus (MachineID, HistoryID, FeatureNumber, Status, ErrorMessage, ErrorCode, PercentageCompleted, Time) "
					+ "values (@machineID, @historyID, @feature, @status, @errorMessage, @errorCode, @percentage, @updateTime)"), con);
				cmd.Parameters.Add("@historyID", SqlDbType.Int).Value = historyID;
				cmd.Parameters.Add("@feature", SqlDbType.Int).Value = (int)task.FeatureNumber;
				cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
				cmd.Parameters.Add("@taskID", SqlDbType.Int).Value = (int)taskID;
				cmd.Parameters.Add("@machineID", SqlDbType.Int).Value = (int)machine[0];
				cmd.Parameters.Add("@status", SqlDbType.Int).Value = (int)TaskStatus.Completed;
				cmd.Parameters.Add("@errorMessage", SqlDbType.NVarChar).Value = errorMessage;
				cmd.Parameters.Add("@errorCode", SqlDbType.Int).Value = unchecked((int)errorCode);
				cmd.Parameters.Add("@percentage", SqlDbType.Int).Value = 100;
				cmd.Parameters.Add("@updateTime", SqlDbType.DateTime).Value = DateTime.Now;
				cmd.ExecuteNonQuery();
			}

			if (!stopped && !_stopRequests.ContainsKey(jobID))
			{
				SetTaskStatus(con, jobID, taskID, TaskStatus.Completed);
			}
			else
			{
				SetTaskStatus(con, jobID, taskID, TaskStatus.Suspended);
			}
		}
		#endregion

		#region Helpers
		private static SqlConnection GetConnection()
		{
			SKDBSettings settings = new SKDBSettings("", true);
			return settings.GetSqlConnection();
		}

		private static BaseTask NewTask(TaskType type)
		{
			switch (type)
			{
				case TaskType.PushInstall:	return new PushInstallTask();
				case TaskType.AgentScan:	return new AgentScanTask();
				default:					return new InventoryScanTask();
			}
		}

		private static XmlDocument LoadXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			return doc;
		}

		/// <summary>
		/// The owner's logon name, the key of the per-user encryption of stored passwords.
		/// </summary>
		private static string GetOwnerName(SqlConnection con, uint ownerID)
		{
			SqlCommand cmd = new SqlCommand("select LogonName from SKUser where UserID = @userID", con);
			cmd.Parameters.Add("@userID", SqlDbType.Int).Value = (int)ownerID;
			object name = cmd.ExecuteScalar();
			return (name is string) ? (string)name : "";
		}

		/// <summary>
		/// The History row of the scan that the task's AdditionalInfo names (&lt;AI&gt;&lt;HistoryName/&gt;),
		/// added for the task's target group when there is none; its scan time is now. -1 when the
		/// task names no scan.
		/// </summary>
		private static int GetHistoryID(SqlConnection con, BaseTask task)
		{
			XmlNode name = null;
			try
			{
				name = LoadXml(task.AdditionalInfo).SelectSingleNode("AI/HistoryName");
			}
			catch (XmlException)
			{
			}
			if (name == null || name.InnerText == "")
			{
				return -1;
			}
			SqlCommand cmd = new SqlCommand("select HistoryID from History where HistoryName = @historyName", con);
			cmd.Parameters.Add("@historyName", SqlDbType.NVarChar).Value = name.InnerText;
			object historyID = cmd.ExecuteScalar();
			cmd.Parameters.Add("@scanDateTime", SqlDbType.DateTime).Value = DateTime.Now;
			if (historyID == null)
			{
				cmd.CommandText = "insert into History (HistoryName, TargetID, ScanDateTime) values (@historyName, @targetID, @scanDateTime);"
					+ "select cast(scope_identity() as int)";
				cmd.Parameters.Add("@targetID", SqlDbType.Int).Value = (int)task.TargetID;
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
			cmd.CommandText = "update History set ScanDateTime = @scanDateTime where HistoryName = @historyName";
			cmd.ExecuteNonQuery();
			return (int)historyID;
		}

		private static void SetTaskStatus(SqlConnection con, uint jobID, uint taskID, TaskStatus status)
		{
			SqlCommand cmd = new SqlCommand("update ScheduleTask set TaskStatus = @status where JobID = @jobID and TaskID = @taskID", con);
			cmd.Parameters.Add("@status", SqlDbType.Int).Value = (int)status;
			cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
			cmd.Parameters.Add("@taskID", SqlDbType.Int).Value = (int)taskID;
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Rewrites NextScheduleTime and, when given, LastRunTime in the job XML.
		/// </summary>
		private static void SetJobTimes(SqlConnection con, uint jobID, XmlDocument jobData, DateTime nextRun, string lastRun)
		{
			XmlElement job = jobData.DocumentElement;
			job.SetAttribute("NextScheduleTime", nextRun.ToString(ScheduleTrigger.TimeFormat, CultureInfo.InvariantCulture));
			if (lastRun != null)
			{
				job.SetAttribute("LastRunTime", lastRun);
			}
			SqlCommand cmd = new SqlCommand("update ScheduleJob set JobData = @jobData where JobID = @jobID", con);
			cmd.Parameters.Add("@jobData", SqlDbType.NText).Value = job.OuterXml;
			cmd.Parameters.Add("@jobID", SqlDbType.Int).Value = (int)jobID;
			cmd.ExecuteNonQuery();
		}
		#endregion
	}
}
