using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;
using System.Globalization;
using LORRITOR.Sitekeeper.Task;

namespace LORRITOR.Sitekeeper.Scheduler
{
	/// <summary>
	/// A job of one owner: a name, a description, its triggers and its tasks. Once added to the
	/// JobScheduler it is a ScheduleJob row (trigger XML and job XML) with one ScheduleTask row
	/// per task.
	/// </summary>
	public class ScheduledJob : MarshalByRefObject
	{
		#region Fields
		private uint		_jobID = 0;
		private uint		_ownerID = 0;
		private string		_name = "";
		private string		_description = "";
		private ArrayList	_triggers = new ArrayList();
		private ArrayList	_tasks = new ArrayList();
		#endregion

		public ScheduledJob()
		{
		}

		#region Public methods
		public uint JobID
		{
			get
			{
				return _jobID;
			}
		}

		public void SetOwnerID(uint ownerID)
		{
			_ownerID = ownerID;
		}

		public void SetName(string name)
		{
			_name = (name == null) ? "" : name;
		}

		public void SetDescription(string description)
		{
			_description = (description == null) ? "" : description;
		}

		public void AddTrigger(ScheduleTrigger trigger)
		{
			_triggers.Add(trigger);
		}

		public void AddTask(BaseTask task)
		{
			_tasks.Add(task);
		}

		/// <summary>
		/// Stops the job: a running task stops before its next machine and every unfinished task
		/// is marked suspended. With cancelRuns the job is not run again.
		/// </summary>
		public void Terminate(bool cancelRuns)
		{
			JobScheduler.GetInstance().TerminateJob(_jobID, cancelRuns);
		}
		#endregion

		#region Scheduler helpers
		internal uint OwnerID
		{
			get
			{
				return _ownerID;
			}
		}

		internal ArrayList Tasks
		{
			get
			{
				return _tasks;
			}
		}

		internal void SetJobID(uint jobID)
		{
			_jobID = jobID;
		}

		/// <summary>
		/// Earliest next run over all triggers, at or after 'from' (or strictly after it).
		/// </summary>
		internal DateTime GetNextRunTime(DateTime from, bool inclusive)
		{
			DateTime next = ScheduleTrigger.NeverTime;
			foreach (ScheduleTrigger trigger in _triggers)
			{
				DateTime t = trigger.GetNextRunTime(from, inclusive);
				if (t < next)
				{
					next = t;
				}
			}
			return next;
		}

		internal void SetDefaultBegin(DateTime now)
		{
			foreach (ScheduleTrigger trigger in _triggers)
			{
				trigger.SetDefaultBegin(now);
			}
		}

		/// <summary>
		/// &lt;TriggerSpecificData&gt; with one ScheduleTrigger element per trigger.
		/// </summary>
		internal string GetTriggerData()
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(sb));
			xmlWriter.WriteStartElement("TriggerSpecificData");
			foreach (ScheduleTrigger trigger in _triggers)
			{
				trigger.WriteXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
			xmlWriter.Close();
			return sb.ToString();
		}

		/// <summary>
		/// &lt;JobSpecificData Name Description NextScheduleTime LastRunTime&gt; with one Task
		/// element (TaskID and the task's own data) per task.
		/// </summary>
		internal string GetJobData(DateTime nextRun, string lastRun, string ownerName)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(sb));
			xmlWriter.WriteStartElement("JobSpecificData");
			xmlWriter.WriteAttributeString("Name", _name);
			xmlWriter.WriteAttributeString("Description", _description);
			xmlWriter.WriteAttributeString("NextScheduleTime", nextRun.ToString(ScheduleTrigger.TimeFormat, CultureInfo.InvariantCulture));
			xmlWriter.WriteAttributeString("LastRunTime", lastRun);
			for (int i = 0; i < _tasks.Count; i++)
			{
				xmlWriter.WriteStartElement("Task");
				xmlWriter.WriteAttributeString("TaskID", (i + 1).ToString());
				((BaseTask)_tasks[i]).WriteTaskData(xmlWriter, ownerName, false);
				xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();
			xmlWriter.Close();
			return sb.ToString();
		}

		/// <summary>
		/// Fills name, description and triggers from the stored XML.
		/// </summary>
		internal void ReadXml(XmlDocument jobData, XmlDocument triggerData)
		{
			XmlNode job = jobData.DocumentElement;
			_name = job.Attributes["Name"].Value;
			_description = job.Attributes["Description"].Value;
			foreach (XmlNode node in triggerData.SelectNodes("TriggerSpecificData/ScheduleTrigger"))
			{
				_triggers.Add(ScheduleTrigger.FromXml(node));
			}
		}
		#endregion
	}
}
