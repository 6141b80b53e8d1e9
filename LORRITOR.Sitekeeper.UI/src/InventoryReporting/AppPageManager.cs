using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.AppPageComponents;
using BELMEDOR.UI.Common.Controls;

using LORRITOR.Sitekeeper.SKAPI;

namespace LORRITOR.Sitekeeper.UI.InventoryReporting
{
	/// <summary>
	/// Page manager of the Create Report wizard. PerformCreateReport saves the computer selection
	/// as the group the scan targets, schedules the inventory scan job with the trigger chosen on
	/// the schedule page, and shows the report (or the report job queue for a later run).
	/// </summary>
	public class AppPageManager : BELMEDOR.UI.Common.Controls.AppPageManager
	{
		public AppPageManager()
		{
		}

		/// <summary>
		/// The report type and the computers are chosen, and the options page, once opened, is
		/// complete.
		/// </summary>
		public override bool AreAllRequirementsCompleted
		{
			get
			{
				if(!IsAppPageRequirementCompleted("SelectReportTypePage") || !IsAppPageRequirementCompleted("SelectComputersPage"))
					return false;
				if(AppPages["SelectOptionsPage"] != null && !IsAppPageRequirementCompleted("SelectOptionsPage"))
					return false;
				return true;
			}
		}

		#region Public Methods
		/// <summary>
		/// A live scan is scheduled as a job on the saved selection; a saved scan is reported at once.
		/// Errors are shown in a message box.
		/// </summary>
		public void PerformCreateReport()
		{
			try
			{
				SelectComputersPage selectComputersPage = (SelectComputersPage)ShareData["SelectComputerPage"];
				GroupEntry targetGroup = GroupHelper.CreateTempGroup(selectComputersPage.Tree, SKApp.GroupContainer, (int)SKDefs.Features.Inventory);

				ReportData reportData = new ReportData();
				reportData.GroupId = targetGroup.GroupID;
				reportData.UseLiveData = (ShareData["UseLiveData"] == null) ? true : (bool)ShareData["UseLiveData"];
				reportData.ReportName = ShareData["ReportName"] as string;
				reportData.ReportTypeName = ShareData["SelectedReportType"] as string;
				reportData.ReportTypeDisplayName = ShareData["SelectedReportTypeDisplayName"] as string;
				reportData.ReportDescription = ShareData["ReportDescription"] as string;
				reportData.PreparedBy = ShareData["PreparedBy"] as string;
				reportData.CompanyName = ShareData["CompanyName"] as string;
				reportData.HistoryName = ShareData["HistoryName"] as string;
				if(reportData.HistoryName == null || reportData.HistoryName.Length == 0)
				{
					reportData.HistoryName = "Scan on " + DateTime.Now.ToLongDateString() + " at " + DateTime.Now.ToLongTimeString();
				}

				if(!reportData.UseLiveData)
				{
					ShowReport(reportData, 0);
					return;
				}

				bool runNow = (ShareData["RunNow"] == null) ? true : (bool)ShareData["RunNow"];
				uint jobID = ScheduleScan(reportData);
				if(runNow)
				{
					ShowReport(reportData, (int)jobID);
				}
				else if(_parentApp != null)
				{
					TaskItem queueTaskItem = _parentApp.TaskNavigator.GetTaskItem("InventoryReporting.ViewReportJobQueue");
					if(queueTaskItem != null)
						queueTaskItem.PerformClick();
				}
			}
			catch(Exception err)
			{
				MessageBox.Show("Error Occured - " + err.Message, "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		#endregion //Public Methods

		#region Private Methods
		/// <summary>
		/// Adds the inventory scan job (one InventoryScanTask on the target group) to the scheduler
		/// and returns its id.
		/// </summary>
		private uint ScheduleScan(ReportData reportData)
		{
			SKSession session = SKApp.SKSession;

			JobScheduler jobScheduler = session.NewJobScheduler();
			ScheduledJob scheduledJob = session.NewScheduledJob();
			LORRITOR.Sitekeeper.Scheduler.ScheduleTrigger trigger = GetNewTrigger(session);
			InventoryScanTask scanTask = session.NewInventoryScanTask();

			scanTask.TargetID = (uint)reportData.GroupId;
			scanTask.AdditionalInfo = GetAdditionalInfoXML(reportData);

			scheduledJob.SetName(reportData.ReportName);
			scheduledJob.SetDescription(reportData.ReportDescription);
			scheduledJob.AddTrigger(trigger);
			scheduledJob.AddTask(scanTask);

			jobScheduler.AddJob(scheduledJob);
			uint jobID = scheduledJob.JobID;

			session.DeleteObject(jobScheduler);
			session.DeleteObject(scheduledJob);
			session.DeleteObject(trigger);
			session.DeleteObject(scanTask);
			return jobID;
		}

		/// <summary>
		/// The trigger of the schedule page: now (no begin date: the job starts when added), once at
		/// the chosen date and time, or daily, weekly or monthly from the chosen date at the chosen
		/// time. Weekly starts on the first ticked weekday, monthly on the chosen day of the month or
		/// the chosen weekday of the chosen week.
		/// </summary>
		private LORRITOR.Sitekeeper.Scheduler.ScheduleTrigger GetNewTrigger(SKSession session)
		{
			if(ShareData["RunNow"] == null || (bool)ShareData["RunNow"])
				return session.NewTriggerOnce();

			DateTime begin = new DateTime((short)ShareData["RunOnceDateYear"], (short)ShareData["RunOnceDateMonth"], (short)ShareData["RunOnceDateDay"]);
			short hour = (short)ShareData["RunOnceTimeHour"];
			short minute = (short)ShareData["RunOnceTimeMinute"];
			LORRITOR.Sitekeeper.Scheduler.ScheduleTrigger trigger;

			if((bool)ShareData["RunOnce"])
			{
				trigger = session.NewTriggerOnce();
			}
			else
			{
				hour = (short)ShareData["RunRecuringTimeHour"];
				minute = (short)ShareData["RunRecuringTimeMinute"];
				if((bool)ShareData["RunWeekly"])
				{
					int days = (int)ShareData["RunWeeklySelectedDays"];
					for(int i = 0; i < 7 && days != 0 && (days & (1 << (int)begin.DayOfWeek)) == 0; i++)
						begin = begin.AddDays(1);
					trigger = session.NewTriggerWeekly();
				}
				else if((bool)ShareData["RunMonthly"] && (bool)ShareData["RunMonthlyBySpecificWeekday"])
				{
					int week = (int)ShareData["RunMonthlySpecificWeek"];
					int weekday = (int)ShareData["RunMonthlySpecificWeekday"];
					DateTime first = new DateTime(begin.Year, begin.Month, 1);
					DateTime day = first.AddDays(((weekday - (int)first.DayOfWeek + 7) % 7) + 7 * (week - 1));
					begin = (day < begin) ? first.AddMonths(1).AddDays(((weekday - (int)first.AddMonths(1).DayOfWeek + 7) % 7) + 7 * (week - 1)) : day;
					trigger = session.NewTriggerMonthlyDOW();
				}
				else if((bool)ShareData["RunMonthly"])
				{
					int dayOfMonth = (int)ShareData["RunMonthlySpecificDay"];
					while(dayOfMonth > DateTime.DaysInMonth(begin.Year, begin.Month) || begin.Day > dayOfMonth)
						begin = new DateTime(begin.Year, begin.Month, 1).AddMonths(1);
					begin = new DateTime(begin.Year, begin.Month, dayOfMonth);
					trigger = session.NewTriggerMonthly();
				}
				else
				{
					trigger = session.NewTriggerDaily();
				}
			}

			trigger.SetBeginDate((short)begin.Year, (short)begin.Month, (short)begin.Day);
			trigger.SetStartTime(hour, minute);
			return trigger;
		}

		/// <summary>
		/// The report's settings, read back from the job by the report job queue:
		/// &lt;AI&gt;&lt;ReportName/&gt;&lt;ReportType/&gt;&lt;TypeDisplayName/&gt;&lt;HistoryName/&gt;
		/// &lt;Description/&gt;&lt;PreparedBy/&gt;&lt;CompanyName/&gt;&lt;/AI&gt;.
		/// </summary>
		private string GetAdditionalInfoXML(ReportData reportData)
		{
			StringBuilder sb = new StringBuilder(512);
			StringWriter strWriter = new StringWriter(sb);
			XmlTextWriter xmlWriter = new XmlTextWriter(strWriter);

			xmlWriter.WriteStartElement("AI");
			xmlWriter.WriteElementString("ReportName", reportData.ReportName);
			xmlWriter.WriteElementString("ReportType", reportData.ReportTypeName);
			xmlWriter.WriteElementString("TypeDisplayName", reportData.ReportTypeDisplayName);
			xmlWriter.WriteElementString("HistoryName", reportData.HistoryName);
			xmlWriter.WriteElementString("Description", reportData.ReportDescription);
			xmlWriter.WriteElementString("PreparedBy", reportData.PreparedBy);
			xmlWriter.WriteElementString("CompanyName", reportData.CompanyName);
			xmlWriter.WriteEndElement();
			xmlWriter.Flush();

			return sb.ToString();
		}

		/// <summary>
		/// Opens the report in a new tab of View Reports: a running scan (jobID above 0) is followed
		/// there until its job is done, then its report loads; a saved scan is loaded from its
		/// history.
		/// </summary>
		private void ShowReport(ReportData reportData, int jobID)
		{
			if(_parentApp == null)
				return;

			TaskItem reportsTaskItem = _parentApp.TaskNavigator.GetTaskItem("InventoryReporting.ViewReports");
			if(reportsTaskItem == null)
				return;
			reportsTaskItem.Enabled = true;
			reportsTaskItem.PerformClick();

			ViewReportsPage reportsPage = reportsTaskItem.LinkedObject as ViewReportsPage;
			if(reportsPage == null)
				return;

			ReportTabPage tabPage = reportsPage.AddReportTabPage(reportData);
			reportsPage.LoadPage();
			if(jobID > 0)
			{
				reportsPage.DoStatusUpdate(reportData.HistoryName, reportData.GroupId, jobID);
				MyTimer scanTimer = new MyTimer();
				scanTimer.ReportPage = tabPage;
				scanTimer.Tag = jobID;
				scanTimer.Interval = 5000;
				scanTimer.Tick += new EventHandler(ScanTimer_Tick);
				scanTimer.Start();
			}
			else
			{
				reportsPage.DoStatusUpdate(reportData.HistoryName);
				reportsPage.LoadReportData(tabPage);
			}
		}

		/// <summary>
		/// Reads the followed job's task status from the report job queue; once the scan is
		/// completed or stopped (or its job is gone) the timer stops and the report loads in the
		/// scan's tab.
		/// </summary>
		private void ScanTimer_Tick(object sender, EventArgs e)
		{
			MyTimer scanTimer = (MyTimer)sender;
			LORRITOR.Sitekeeper.Reports.JobQueueStatus jobStatus = SKApp.SKSession.NewJobQueueStatus(1, null);
			jobStatus.Fetch(0);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(jobStatus.GetData());
			jobStatus.Dispose();
			SKApp.SKSession.DeleteObject(jobStatus);

			XmlNode status = doc.SelectSingleNode("Report/J[jid='" + scanTimer.Tag + "']/status");
			if(status != null && (status.InnerText == ((int)SKDefs.TaskStatus.Idle).ToString() || status.InnerText == ((int)SKDefs.TaskStatus.Running).ToString()))
				return;

			scanTimer.Stop();
			scanTimer.Dispose();
			ViewReportsPage reportsPage = scanTimer.ReportPage.OriginalTabControl.ParentAppPage as ViewReportsPage;
			if(reportsPage != null)
				reportsPage.LoadReportData(scanTimer.ReportPage);
		}
		#endregion //Private Methods
	}
}
