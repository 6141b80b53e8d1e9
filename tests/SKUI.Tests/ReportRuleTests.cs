/*
 * Covers two Create Report branches. Wizard selects a computer under the Inventory number and
 * fills the keys shared by both tests, for a hardware by computer report. Each test adds its own
 * data keys, runs the manager through SkuiDb.Finish and checks the inventory queue for a job with
 * its history name.
 */
using System;
using System.Xml;
using LORRITOR.Sitekeeper.UI;
using Xunit;

namespace SKUI.Tests
{
	/// <summary>
	/// The branches of Create Report: a weekly schedule and a report from a saved scan.
	/// </summary>
	[Collection("console")]
	public class ReportRuleTests
	{
		/// <summary>
		/// Leaves UseLiveData and the schedule keys unset; each test sets the ones it needs.
		/// </summary>
		private static LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager Wizard(string computer, string historyName)
		{
			SkuiDb.SelectNewComputer(computer, (int)SKApp.TreeSlection.Inventory);
			LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager manager = new LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager();
			manager.ShareData["SelectComputerPage"] = new LORRITOR.Sitekeeper.UI.InventoryReporting.SelectComputersPage();
			manager.ShareData["SelectedReportType"] = "hwByComputer";
			manager.ShareData["ReportName"] = historyName + " report";
			manager.ShareData["HistoryName"] = historyName;
			return manager;
		}

		[Fact]
		public void AWeeklyScanStartsOnTheFirstTickedWeekday()
		{
			LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager manager = Wizard("PC-WEEKLY", "Weekly scan" + SkuiDb.Run);
			// 1 January of next year is the start date, so the schedule lies in the future.
			DateTime begin = new DateTime(DateTime.Now.Year + 1, 1, 1);
			manager.ShareData["UseLiveData"] = true;
			manager.ShareData["RunNow"] = false;
			manager.ShareData["RunOnce"] = false;
			manager.ShareData["RunRecuring"] = true;
			manager.ShareData["RunDaily"] = false;
			manager.ShareData["RunWeekly"] = true;
			manager.ShareData["RunMonthly"] = false;
			manager.ShareData["RunWeeklySelectedDays"] = 0x08;	// Wednesday
			// The RunOnce date gives the start date, but its 01:02 time is not expected in the
			// result; the recurring 06:45 is.
			manager.ShareData["RunOnceDateYear"] = (short)begin.Year;
			manager.ShareData["RunOnceDateMonth"] = (short)begin.Month;
			manager.ShareData["RunOnceDateDay"] = (short)begin.Day;
			manager.ShareData["RunOnceTimeHour"] = (short)1;
			manager.ShareData["RunOnceTimeMinute"] = (short)2;
			manager.ShareData["RunRecuringTimeHour"] = (short)6;
			manager.ShareData["RunRecuringTimeMinute"] = (short)45;

			SkuiDb.Finish(manager.PerformCreateReport);

			XmlNode job = SkuiDb.QueuedJob(1, "Weekly scan" + SkuiDb.Run);
			Assert.NotNull(job);
			// The trigger type the queue is expected to show for this weekly schedule.
			Assert.Equal("2", job.SelectSingleNode("TriggerSpecificData/ScheduleTrigger/@TriggerType").Value);
			// The offset is (3 - day + 7) % 7. If 1 January is a Friday (5), that is 5 days,
			// giving 6 January; if it is a Wednesday, the offset is 0.
			DateTime wednesday = begin.AddDays(((int)DayOfWeek.Wednesday - (int)begin.DayOfWeek + 7) % 7);
			Assert.Equal(wednesday.ToString("yyyy/MM/dd") + " 06:45", job.SelectSingleNode("JobSpecificData/@NextScheduleTime").Value);
		}

		[Fact]
		public void AReportFromASavedScanQueuesNoScan()
		{
			LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager manager = Wizard("PC-SAVED", "Saved scan of March" + SkuiDb.Run);
			manager.ShareData["UseLiveData"] = false;

			SkuiDb.Finish(manager.PerformCreateReport);

			// Without live data a report comes from the saved scan, so no inventory job of that
			// name is queued.
			Assert.Null(SkuiDb.QueuedJob(1, "Saved scan of March" + SkuiDb.Run));
		}
	}
}
