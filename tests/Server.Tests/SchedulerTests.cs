/*
 * Drives the job scheduler through a session: each job gets one trigger and one task, is added,
 * and is then observed through the job queue status report. That report has one XML row per job
 * with its status, next run time and task data. The tests follow a future one-time push install
 * job through terminate and delete, wait for immediately due inventory scans to complete, and
 * check next-run times for daily, weekly and ended triggers. Queue reports are read with a feature
 * number of 1 or 2, and the push install job does not appear in queue 1.
 */
using System;
using System.Xml;
using System.Globalization;
using LORRITOR.Sitekeeper.SKAPI;
using Xunit;
using ScheduleTrigger = LORRITOR.Sitekeeper.Scheduler.ScheduleTrigger;

namespace Server.Tests
{
	[Collection("database")]
	public class SchedulerTests
	{
		/// <summary>
		/// The next-run text the queue shows when a job has no future run, as after Terminate or
		/// when a trigger's end has passed.
		/// </summary>
		private const string Never = "3000/01/01 00:00";

		/// <summary>
		/// The job's row in the console's job queue report (JobQueueStatus), or null.
		/// </summary>
		private static XmlNode QueuedJob(SKSession session, uint feature, uint jobID)
		{
			// Returns the first J row whose jid equals the id, or null when that feature's queue
			// does not hold the job, which is how deletion is checked.
			XmlDocument doc = ServerDb.ReadReport(session.NewJobQueueStatus(feature, null));
			return doc.SelectSingleNode("Report/J[jid='" + jobID + "']");
		}

		/// <summary>
		/// The scheduler assigns JobID in AddJob, so the id is read only after that call.
		/// </summary>
		private static uint AddJob(SKSession session, ScheduleTrigger trigger, LORRITOR.Sitekeeper.Task.BaseTask task, string name)
		{
			LORRITOR.Sitekeeper.SKAPI.JobScheduler scheduler = session.NewJobScheduler();
			LORRITOR.Sitekeeper.SKAPI.ScheduledJob job = session.NewScheduledJob();
			job.SetName(name);
			job.SetDescription("test job");
			job.AddTrigger(trigger);
			job.AddTask(task);
			scheduler.AddJob(job);
			return job.JobID;
		}

		private static string NextRun(XmlNode queued)
		{
			// The value has the form yyyy/MM/dd HH:mm, the same format the daily and weekly checks
			// parse.
			return queued.SelectSingleNode("JobSpecificData/@NextScheduleTime").Value;
		}

		[Fact]
		public void PushInstallJobIsListedFetchedTerminatedAndDeleted()
		{
			SKSession session = ServerDb.Session();
			LORRITOR.Sitekeeper.SKAPI.TriggerOnce trigger = session.NewTriggerOnce();
			// A begin date next year keeps the one-time job from coming due during the test, so
			// its status stays 0.
			trigger.SetBeginDate((short)(DateTime.Now.Year + 1), 3, 4);
			trigger.SetStartTime(5, 6);
			LORRITOR.Sitekeeper.SKAPI.PushInstallTask task = session.NewPushInstallTask();
			task.TargetID = 77;
			// The flags 0x40000000u come back in the task XML as their decimal value, 1073741824.
			task.SetPackegeInfo(@"\\srv\pkg\setup.exe", "/s /v/qn", false, 0x40000000u, "", "CORP", "installer", "s3cret");
			task.AdditionalInfo = "<AI><Description>roll out</Description></AI>";
			uint jobID = AddJob(session, trigger, task, "Deploy agent");

			XmlNode queued = QueuedJob(session, 2, jobID);
			Assert.NotNull(queued);
			Assert.Equal("Deploy agent", queued.SelectSingleNode("JobSpecificData/@Name").Value);
			// A one-time trigger reports TriggerType 0; the weekly trigger further down reports 2.
			Assert.Equal("0", queued.SelectSingleNode("TriggerSpecificData/ScheduleTrigger/@TriggerType").Value);
			// The next run is the begin date combined with the start time, for example next year's
			// 03/04 at 05:06.
			Assert.Equal((DateTime.Now.Year + 1) + "/03/04 05:06", NextRun(queued));
			Assert.Equal("0", queued.SelectSingleNode("status").InnerText);
			Assert.Equal("77", queued.SelectSingleNode("gid").InnerText);
			// AdditionalInfo is returned verbatim as the text of ai.
			Assert.Equal("<AI><Description>roll out</Description></AI>", queued.SelectSingleNode("ai").InnerText);
			XmlNode package = queued.SelectSingleNode("JobSpecificData/Task");
			Assert.Equal(@"\\srv\pkg\setup.exe", package.Attributes["Package"].Value);
			Assert.Equal("/s /v/qn", package.Attributes["CommandLine"].Value);
			Assert.Equal("1073741824", package.Attributes["Flags"].Value);
			Assert.Equal("CORP", package.Attributes["Domain"].Value);
			Assert.Equal("installer", package.Attributes["User"].Value);
			// The share password is kept encrypted for the owner.
			Assert.NotEqual("s3cret", package.Attributes["Password"].Value);
			// Not a push-install feature list: the inventory queue does not show it.
			Assert.Null(QueuedJob(session, 1, jobID));

			LORRITOR.Sitekeeper.SKAPI.JobScheduler scheduler = session.NewJobScheduler();
			LORRITOR.Sitekeeper.Scheduler.ScheduledJob fetched;
			// GetJob fills the out parameter, and leaves it null once the job is deleted.
			scheduler.GetJob(jobID, out fetched);
			Assert.NotNull(fetched);
			Assert.Equal(jobID, fetched.JobID);
			// Terminate(true) sets status 2 and clears the next run to Never.
			fetched.Terminate(true);
			queued = QueuedJob(session, 2, jobID);
			Assert.Equal("2", queued.SelectSingleNode("status").InnerText);
			Assert.Equal(Never, NextRun(queued));

			scheduler.DeleteJob(jobID);
			Assert.Null(QueuedJob(session, 2, jobID));
			scheduler.GetJob(jobID, out fetched);
			Assert.Null(fetched);
		}

		[Fact]
		public void DueJobIsHandedToTheEngineForTheLicensedMachinesOfItsTarget()
		{
			SKSession session = ServerDb.Session();
			int office = ServerDb.AddGroup("Office");
			int licensed = ServerDb.AddMachine(office, "CORP", "PC-ONE", 1);
			// A machine with enabled features 0 sits in the same group but is left out of the
			// scan, which lists only PC-ONE.
			ServerDb.AddMachine(office, "CORP", "PC-REVOKED", 0);

			// A one-time trigger without a begin date is due at once.
			LORRITOR.Sitekeeper.SKAPI.InventoryScanTask task = session.NewInventoryScanTask();
			task.TargetID = (uint)office;
			uint jobID = AddJob(session, session.NewTriggerOnce(), task, "Scan now");

			XmlNode queued = QueuedJob(session, 1, jobID);
			// Polls up to 100 times at 200 ms, about 20 seconds, until status 3; a timeout shows
			// up as the assertion failing after the loop.
			for (int i = 0; i < 100 && queued.SelectSingleNode("status").InnerText != "3"; i++)
			{
				System.Threading.Thread.Sleep(200);
				queued = QueuedJob(session, 1, jobID);
			}
			Assert.Equal("3", queued.SelectSingleNode("status").InnerText);
			Assert.Equal("Inventory Completed", queued.SelectSingleNode("e").InnerText);
			// Once a one-time job has run, it has no next run, and LastRunTime is filled in.
			Assert.Equal(Never, NextRun(queued));
			Assert.NotEqual("", queued.SelectSingleNode("JobSpecificData/@LastRunTime").Value);

			// The scan status report is read by job id and lists each scanned machine with its
			// fields s, ec and pc.
			XmlDocument status = ServerDb.ReadReport(session.NewScanStatus((int)jobID, 0, null));
			XmlNodeList machines = status.SelectNodes("Report/M");
			Assert.Equal(1, machines.Count);
			Assert.Equal(licensed.ToString(), machines[0].SelectSingleNode("id").InnerText);
			Assert.Equal("3", machines[0].SelectSingleNode("s").InnerText);
			Assert.Equal("0", machines[0].SelectSingleNode("ec").InnerText);
			Assert.Equal("100", machines[0].SelectSingleNode("pc").InnerText);

			session.NewJobScheduler().DeleteJob(jobID);
		}

		[Fact]
		public void ScanJobRecordsEachMachinesStatusInTheScanItNames()
		{
			SKSession session = ServerDb.Session();
			int lab = ServerDb.AddGroup("Lab");
			int machine = ServerDb.AddMachine(lab, "CORP", "PC-LAB", 1);
			LORRITOR.Sitekeeper.SKAPI.InventoryScanTask task = session.NewInventoryScanTask();
			task.TargetID = (uint)lab;
			// The HistoryName in AdditionalInfo is the key used below to read the scan's status
			// and its entry in the history list.
			task.AdditionalInfo = "<AI><ReportName>Lab</ReportName><HistoryName>Lab scan</HistoryName></AI>";
			uint jobID = AddJob(session, session.NewTriggerOnce(), task, "Scan the lab");
			// No assertion follows this wait, so a job that never finishes fails at the report
			// checks below instead.
			for (int i = 0; i < 100 && QueuedJob(session, 1, jobID).SelectSingleNode("status").InnerText != "3"; i++)
			{
				System.Threading.Thread.Sleep(200);
			}

			// The scan's status report, read by its name, and the scan list show the machine's result.
			XmlNodeList machines = ServerDb.ReadReport(session.NewScanStatus("Lab scan", null)).SelectNodes("Report/M");
			Assert.Equal(1, machines.Count);
			Assert.Equal(machine.ToString(), machines[0].SelectSingleNode("id").InnerText);
			Assert.Equal("3", machines[0].SelectSingleNode("s").InnerText);
			XmlNode scan = ServerDb.ReadReport(session.NewHistoryList()).SelectSingleNode("Report/H[hn='Lab scan']");
			Assert.NotEqual("", scan.SelectSingleNode("dt").InnerText);
			// ss reaches 100 because the group's only machine finished with error code 0.
			Assert.Equal(100m, decimal.Parse(scan.SelectSingleNode("ss").InnerText));

			session.NewJobScheduler().DeleteJob(jobID);
		}

		[Fact]
		public void DailyAndWeeklyTriggersRunNextAtTheirTimeAfterNow()
		{
			SKSession session = ServerDb.Session();
			// now is taken before the jobs are added, so every next run must come strictly after
			// it.
			DateTime now = DateTime.Now;

			LORRITOR.Sitekeeper.Scheduler.TriggerDaily daily = session.NewTriggerDaily();
			// The begin date is in the past, yet the next run must still fall after now, at most
			// one day later, at 9:30.
			daily.SetBeginDate(2020, 1, 1);
			daily.SetStartTime(9, 30);
			uint dailyJob = AddJob(session, daily, session.NewInventoryScanTask(), "Daily scan");
			DateTime next = DateTime.ParseExact(NextRun(QueuedJob(session, 1, dailyJob)), "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
			Assert.True(next > now && next <= now.AddDays(1));
			Assert.Equal(9, next.Hour);
			Assert.Equal(30, next.Minute);

			LORRITOR.Sitekeeper.Scheduler.TriggerWeekly weekly = session.NewTriggerWeekly();
			// 2020-01-06 is a Monday, so the weekly run lands on a Monday within the next seven
			// days.
			weekly.SetBeginDate(2020, 1, 6);
			weekly.SetStartTime(8, 0);
			uint weeklyJob = AddJob(session, weekly, session.NewInventoryScanTask(), "Weekly scan");
			XmlNode queued = QueuedJob(session, 1, weeklyJob);
			Assert.Equal("2", queued.SelectSingleNode("TriggerSpecificData/ScheduleTrigger/@TriggerType").Value);
			next = DateTime.ParseExact(NextRun(queued), "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
			Assert.Equal(DayOfWeek.Monday, next.DayOfWeek);
			Assert.True(next > now && next <= now.AddDays(7));

			// A recurring trigger whose end has passed never runs again.
			LORRITOR.Sitekeeper.Scheduler.TriggerDaily ended = session.NewTriggerDaily();
			ended.SetBeginDate(2020, 1, 1);
			ended.SetStartTime(9, 30);
			// Both the end date and the stop time are in 2020, already past, so the queue reports
			// Never.
			ended.SetEndDate(2020, 2, 1);
			ended.SetStopTime(18, 0);
			uint endedJob = AddJob(session, ended, session.NewInventoryScanTask(), "Ended scan");
			Assert.Equal(Never, NextRun(QueuedJob(session, 1, endedJob)));

			LORRITOR.Sitekeeper.SKAPI.JobScheduler scheduler = session.NewJobScheduler();
			scheduler.DeleteJob(dailyJob);
			scheduler.DeleteJob(weeklyJob);
			scheduler.DeleteJob(endedJob);
		}
	}
}
