/*
 * Schedules a push install or uninstall of the selected software onto the computers picked in the
 * license tree view. Wizard pages store their choices in _shareData, which this manager reads: the
 * selected software, the job name and description, and the begin and end date and time settings.
 * PerformOperation turns the tree selection into a temporary group. It then builds a one-time
 * trigger, a push install task aimed at that group and a scheduled job, and hands the job to the
 * job scheduler. SKApp.bInstall decides between install and uninstall.
 */
using System;
using System.Collections.Specialized;
using BELMEDOR.UI.Common;
using BELMEDOR.Grouping;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.SKAPI;
using ScheduleTrigger = LORRITOR.Sitekeeper.Scheduler.ScheduleTrigger;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace LORRITOR.Sitekeeper.UI.SKAgentManagement
{
	public class AppPageManager:BELMEDOR.UI.Common.Controls.AppPageManager 
	{
		public bool _bInstall;
		protected SKSession _session;
		protected GroupEntry _systemGroupEntry;
		protected GroupContainer _groupContainer;

		public AppPageManager(bool bInstall)
		{
			// The permission flag starts false before any page can set it.
			_shareData["PermsissionOK"]=false;
			_bInstall = bInstall;
			MyInitialization();
		}

		/// <summary>
		/// Fixed at false whatever the pages hold.
		/// </summary>
		public override bool AreAllRequirementsCompleted
		{
			get
			{
				return false;
			}		
		}

		public void PerformOperation()
		{
			_groupContainer=SKApp.GroupContainer;
			// The temporary group must exist before ScheduleJob, which aims the task at its
			// GroupID.
			_systemGroupEntry=GroupHelper.CreateTempGroup(SKApp.ManageLicenseControl.ComputerTreeView,_groupContainer,0,true);
			ScheduleJob();
		}

		public StringCollection GetCurrentComputerList()
		{
			_groupContainer=SKApp.GroupContainer;
			// Returns the selection from the same tree view as a list without creating a group.
			return GroupHelper.GetSelectedComputers(SKApp.ManageLicenseControl.ComputerTreeView,_groupContainer,2,true);
		}
        
		private void ScheduleJob()
		{
			try
			{
				SelectedSoftware ss = _shareData["selectedSoftware"] as SelectedSoftware;

				// Any exception, including one from a missing selectedSoftware entry, ends in a
				// warning box and no job is added.
				JobScheduler theJobScheduler = SKApp.SKSession.NewJobScheduler() as JobScheduler;
				ScheduledJob theScheduledJob = SKApp.SKSession.NewScheduledJob() as ScheduledJob;
				ScheduleTrigger theScheduleTrigger = GetNewTrigger();
				if(theScheduleTrigger==null)
					return;

				//PushInstall begin
				PushInstallTask theTask = SKApp.SKSession.NewPushInstallTask();
				theTask.TargetID = (uint)_systemGroupEntry.GroupID;
				// Install runs the install executable from the share path and uninstall runs the
				// uninstall executable with a different argument string; both pass the share
				// domain, user and password.
				if(SKApp.bInstall)
				{
					theTask.SetPackegeInfo(ss.SharePath + "\\" + ss.InstallExe, "/s /v/qn",false, 0x40000000u,"",ss.ShareDomain,ss.ShareUser,ss.SharePassword);
				}
				else
				{
					theTask.SetPackegeInfo(ss.SharePath + "\\" + ss.UninstallExe,"/x /s /v/qn",false,0x40000000u,"",ss.ShareDomain,ss.ShareUser,ss.SharePassword);
				}
				theScheduledJob.SetName(_shareData["JobName"] as string);
				theScheduledJob.SetDescription(_shareData["JobDescription"] as string);
				// The job description goes in twice: as the job's own description and inside the
				// task's additional info XML.
				theTask.AdditionalInfo = GetAdditionalInfoXML();
				theScheduledJob.AddTrigger(theScheduleTrigger);
				theScheduledJob.AddTask(theTask);
		
				//Add to scheduler
				theJobScheduler.AddJob(theScheduledJob);

				// The session objects are deleted only after AddJob has run.
				SKApp.SKSession.DeleteObject(theJobScheduler);
				SKApp.SKSession.DeleteObject(theScheduledJob);
				SKApp.SKSession.DeleteObject(theScheduleTrigger);
				SKApp.SKSession.DeleteObject(theTask);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Error Occured - " + ex.Message, "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Writes a single AI element with no XML declaration, so a description of Weekly gives
		/// &lt;AI&gt;&lt;Description&gt;Weekly&lt;/Description&gt;&lt;/AI&gt;. Flush is needed so
		/// the writer's buffered text reaches the StringBuilder.
		/// </summary>
		private string GetAdditionalInfoXML()
		{
			StringBuilder sb = new StringBuilder(256);
			StringWriter sw = new StringWriter(sb);
			XmlTextWriter xwriter = new XmlTextWriter(sw);
			xwriter.WriteStartElement("AI");
			xwriter.WriteElementString("Description", (string)_shareData["JobDescription"]);
			xwriter.WriteEndElement();
			xwriter.Flush();
			return sb.ToString();
		}

		/// <summary>
		/// Always builds a one-time trigger. If beginDateSpecified is missing, empty or no, the
		/// trigger is returned without dates. Otherwise the date comes from beginDate and the time
		/// from beginTime, so a beginTime of 14:30 gives SetStartTime(14, 30). An end is set only
		/// when endDateSpecified is exactly yes.
		/// </summary>
		private ScheduleTrigger GetNewTrigger()
		{
			ScheduleTrigger theScheduleTrigger = _session.NewTriggerOnce();

			string beginDateSpecified = _shareData["beginDateSpecified"] as string;
			if(beginDateSpecified == null || beginDateSpecified.Equals("") || beginDateSpecified.Equals("no"))
				return theScheduleTrigger;

			// These unboxing casts throw if the entries are absent once a begin is specified, and
			// ScheduleJob catches that.
			DateTime theBeginDate = (DateTime)_shareData["beginDate"];
			DateTime theBeginTime = (DateTime)_shareData["beginTime"];

			theScheduleTrigger.SetBeginDate((short)theBeginDate.Year,(short)theBeginDate.Month,(short)theBeginDate.Day);
			theScheduleTrigger.SetStartTime((short)theBeginTime.Hour,(short)theBeginTime.Minute);

			string endDateSpecified = _shareData["endDateSpecified"] as string;
			if(endDateSpecified != null && endDateSpecified.Equals("yes"))
			{
				DateTime theEndDate = (DateTime)_shareData["endDate"];
				DateTime theEndTime = (DateTime)_shareData["endTime"];
				theScheduleTrigger.SetEndDate((short)theEndDate.Year,(short)theEndDate.Month,(short)theEndDate.Day);
				theScheduleTrigger.SetStopTime((short)theEndTime.Hour,(short)theEndTime.Minute);
			}

			return theScheduleTrigger;
		}

		#region Initialize
		private void MyInitialization()
		{
			// Cached here because GetNewTrigger creates its trigger through _session.
			this._session = SKApp.SKSession;	
			this._groupContainer = SKApp.GroupContainer;	
			// Empty defaults so the job name and description entries exist even if no page sets
			// them.
			this._shareData["JobName"]="";
			this._shareData["JobDescription"]="";
		}
		#endregion

		/// <summary>
		/// Opens the agent computers page through its task item; does nothing without a parent app
		/// or when the item is not found.
		/// </summary>
		private void LoadJobQueuePage()
		{
			if(_parentApp == null) return;
			TaskItem ti = _parentApp.TaskNavigator.GetTaskItem("Configure.ManageAgentComputersPage");
			if(ti == null) return;
			ti.PerformClick();
		}

		private void LoadSummaryPage()
		{
			if(_parentApp == null) return;
			TaskItem ti;
			// The summary page follows the same install flag as the scheduled job.
			if(SKApp.bInstall)
			{
				ti = _parentApp.TaskNavigator.GetTaskItem("SKAgentManagement.InstallSummaryPage");
			}
			else
			{
				ti = _parentApp.TaskNavigator.GetTaskItem("SKAgentManagement.UnInstallSummaryPage");
			}
			if(ti == null) return;
			ti.PerformClick();
		}
		//removed all components
		public override void ClearPages()
		{
			// Disposes every page and collapses and disables each child task item of the linked
			// item before the page dictionary is emptied.
			foreach(UuiAppPage appPage in _appPages.Values)
			{
				appPage.Dispose();
			}
			foreach(TaskItem item in _linkedTaskItem.ChildTaskItems)
			{
				item.CollapseChildTaskItems();
				item.Enabled = false;
			}
			_appPages.Clear();
		}
	}
}
