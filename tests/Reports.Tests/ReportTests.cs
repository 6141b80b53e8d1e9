/*
 * Asks the shared session for each report the console uses and checks the XML against the rows
 * ReportDb.Fill inserted, so each expected count and id below is traced from those rows. Every
 * test calls ReportDb.Session first, which also builds the database on first use. Inventory tests
 * cover software and hardware by machine and by item. Status tests cover scans, jobs and machine
 * groups. Licence tests cover the software group with its licence.
 */
using System;
using System.Xml;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.SKDefs;
using Xunit;

namespace Reports.Tests
{
	/// <summary>
	/// Each report as the console asks the session for it, read from the rows ReportDb put in.
	/// </summary>
	public class InventoryReportTests
	{
		[Fact]
		public void SoftwareInventoryByMachineNestsVisibleProgramsUnderEachMachineOfTheGroup()
		{
			SKSession session = ReportDb.Session();
			// 1 = HIDDEN_NO, as the report page asks: the hidden old tool is left out
			XmlDocument doc = ReportDb.Read(session.NewSoftwareInventoryByMachine(ReportDb.Office, 1, ReportDb.Scan, null));
			XmlNodeList machines = doc.SelectNodes("Report/M");
			Assert.Equal(2, machines.Count);
			XmlNode anna = machines[0];
			Assert.Equal("PC-ANNA", ReportDb.Text(anna, "mn"));
			Assert.Equal("CORP", ReportDb.Text(anna, "dn"));
			XmlNodeList programs = anna.SelectNodes("P");
			// Two programs, Writer and the operating system; the old tool is in this scan too, but
			// it is hidden.
			Assert.Equal(2, programs.Count);
			Assert.Equal(ReportDb.Writer.ToString(), ReportDb.Text(programs[0], "id"));
			Assert.Equal("Contoso", ReportDb.Text(programs[0], "pb"));
			Assert.Equal("5.0", ReportDb.Text(programs[0], "v"));
			Assert.Equal("http://contoso.example/update", ReportDb.Text(programs[0], "url"));
			Assert.Equal("N", ReportDb.Text(programs[0], "es"));
			// the operating system shows the machine's service pack; no publisher sorts last
			Assert.Equal("Windows XP", ReportDb.Text(programs[1], "pn"));
			Assert.Equal("Service Pack 2", ReportDb.Text(programs[1], "v"));
			// The program with no publisher shows Inventory.SortString as its pb instead of an
			// empty value.
			Assert.Equal(Inventory.SortString, ReportDb.Text(programs[1], "pb"));
			Assert.Equal("PC-BOB", ReportDb.Text(machines[1], "mn"));
			// In the named scan the second machine has only Writer.
			Assert.Equal(1, machines[1].SelectNodes("P").Count);
		}

		[Fact]
		public void ReportsArriveInBatchesOfWholeTopLevelRecords()
		{
			SKSession session = ReportDb.Session();
			// as the console pages a report: each batch is a document of whole machines
			LORRITOR.Sitekeeper.Reports.GroupReport report = session.NewSoftwareInventoryByMachine(ReportDb.Office, 1, ReportDb.Scan, null);
			XmlDocument doc = new XmlDocument();
			// Fetch(1) returns how many top-level records the batch holds, and each GetData is a
			// complete document on its own.
			Assert.Equal(1, report.Fetch(1));
			doc.LoadXml(report.GetData());
			Assert.Equal("PC-ANNA", ReportDb.Text(doc, "Report/M/mn"));
			Assert.Equal(2, doc.SelectNodes("Report/M/P").Count);
			Assert.Equal(1, report.Fetch(1));
			doc.LoadXml(report.GetData());
			Assert.Equal(1, doc.SelectNodes("Report/M").Count);
			Assert.Equal("PC-BOB", ReportDb.Text(doc, "Report/M/mn"));
			// With both machines read, a further Fetch returns 0.
			Assert.Equal(0, report.Fetch(1));
			report.Dispose();
		}

		[Fact]
		public void SoftwareByProgramCountsEachMachineOnceThoughItIsInTwoGroups()
		{
			SKSession session = ReportDb.Session();
			// group 0: every group, so Anna's machine comes in through two machine groups
			XmlDocument doc = ReportDb.Read(session.NewSoftwareByProgram(0, ReportDb.Scan, 1, null));
			XmlNodeList programs = doc.SelectNodes("Report/P");
			Assert.Equal(2, programs.Count);
			Assert.Equal("Contoso Writer", ReportDb.Text(programs[0], "pn"));
			Assert.Equal("2", ReportDb.Text(programs[0], "lu"));
			Assert.Equal("Windows XP", ReportDb.Text(programs[1], "pn"));
			Assert.Equal("zzzzz", ReportDb.Text(programs[1], "pb"));
			Assert.Equal("1", ReportDb.Text(programs[1], "lu"));

			// 2 = HIDDEN_YES: only the hidden legacy tool
			doc = ReportDb.Read(session.NewSoftwareByProgram(0, ReportDb.Scan, 2, null));
			programs = doc.SelectNodes("Report/P");
			// Legacy is the only row with ExclusionState set, so it alone remains.
			Assert.Equal(1, programs.Count);
			Assert.Equal("Old Tool", ReportDb.Text(programs[0], "pn"));
			Assert.Equal("L", ReportDb.Text(programs[0], "st"));
			Assert.Equal("H", ReportDb.Text(programs[0], "es"));
		}

		[Fact]
		public void HardwareInventoryByMachineNestsDevicesAndTheirInventoryRecords()
		{
			SKSession session = ReportDb.Session();
			XmlDocument doc = ReportDb.Read(session.NewHardwareInventoryByMachine(ReportDb.Office, ReportDb.Scan, null));
			XmlNodeList machines = doc.SelectNodes("Report/M");
			Assert.Equal(2, machines.Count);
			XmlNodeList devices = machines[0].SelectNodes("H");
			// The display, with its slot 1 record under hi/ai, then the network card.
			Assert.Equal(2, devices.Count);
			Assert.Equal("Display", ReportDb.Text(devices[0], "cl"));
			Assert.Equal("Acme 2000", ReportDb.Text(devices[0], "fn"));
			Assert.Equal("slot 1", ReportDb.Text(devices[0], "hi/ai"));
			Assert.Equal("Net", ReportDb.Text(devices[1], "cl"));
			// The network card has no Description, yet its d element is present and empty.
			Assert.Equal("", ReportDb.Text(devices[1], "d"));
			// The second machine has one hardware record in the scan, the display.
			Assert.Equal(1, machines[1].SelectNodes("H/hi").Count);

			// Devices without a manufacturer stay one node each, with all their records.
			int lab = ReportDb.Id("insert into GroupInfo (GroupName, GroupPath, GroupType) values ('Lab', '\\Lab', 1)");
			int labNode = ReportDb.Id("insert into GroupInfo (GroupName, GroupPath, GroupType) values ('PC-LAB', '\\Lab\\PC-LAB', 4096)");
			int labPc = ReportDb.Id("insert into Machine (MachineName, DomainName) values ('PC-LAB', 'CORP')");
			int com1 = ReportDb.Id("insert into Hardware (Class, DeviceType, FriendlyName) values ('Ports', 1, 'COM1')");
			int com2 = ReportDb.Id("insert into Hardware (Class, DeviceType, FriendlyName) values ('Ports', 1, 'COM2')");
			// COM1 is recorded twice and COM2 once, both with no manufacturer.
			ReportDb.Run("insert into GroupTree values (@p0, @p1, 1, 0); insert into MachineGroup values (@p1, @p2);"
				+ "insert into HInventory (HistoryID, MachineID, HardwareID) values (@p3, @p2, @p4);"
				+ "insert into HInventory (HistoryID, MachineID, HardwareID) values (@p3, @p2, @p5);"
				+ "insert into HInventory (HistoryID, MachineID, HardwareID) values (@p3, @p2, @p4)", lab, labNode, labPc, ReportDb.ScanID, com1, com2);
			devices = ReportDb.Read(session.NewHardwareInventoryByMachine(lab, ReportDb.Scan, null)).SelectNodes("Report/M/H");
			Assert.Equal(2, devices.Count);
			Assert.Equal("COM1", ReportDb.Text(devices[0], "fn"));
			// COM1's two records stay under one H node rather than forming two.
			Assert.Equal(2, devices[0].SelectNodes("hi").Count);
		}

		[Fact]
		public void HardwareByDeviceCountsDevicesOfTheScan()
		{
			SKSession session = ReportDb.Session();
			XmlDocument doc = ReportDb.Read(session.NewHardwareByDevice(ReportDb.Office, ReportDb.Scan, null));
			XmlNodeList devices = doc.SelectNodes("Report/H");
			Assert.Equal(2, devices.Count);
			Assert.Equal(ReportDb.Display.ToString(), ReportDb.Text(devices[0], "id"));
			Assert.Equal("Acme", ReportDb.Text(devices[0], "ma"));
			Assert.Equal("3", ReportDb.Text(devices[0], "dt"));
			// The display is in the named scan on both machines, so its dc is 2; the network card
			// is only on the first machine, so its dc is 1.
			Assert.Equal("2", ReportDb.Text(devices[0], "dc"));
			Assert.Equal("1", ReportDb.Text(devices[1], "dc"));
		}

		[Fact]
		public void HardwareLocationListsMachinesOfTheCurrentInventory()
		{
			SKSession session = ReportDb.Session();
			// Only current-inventory rows count here: the display appears there twice on the first
			// machine and not on the second, giving one row with dc 2.
			XmlDocument doc = ReportDb.Read(session.NewHardwareLocation(ReportDb.Display, null));
			XmlNodeList rows = doc.SelectNodes("Report/DL");
			Assert.Equal(1, rows.Count);
			Assert.Equal(ReportDb.Anna.ToString(), ReportDb.Text(rows[0], "id"));
			Assert.Equal("PC-ANNA", ReportDb.Text(rows[0], "mn"));
			Assert.Equal("2", ReportDb.Text(rows[0], "dc"));
		}

		[Fact]
		public void PrgramLocationListsMachinesOfTheCurrentInventory()
		{
			SKSession session = ReportDb.Session();
			// Writer is in the current inventory on both machines.
			XmlDocument doc = ReportDb.Read(session.NewPrgramLocation(ReportDb.Writer, null));
			XmlNodeList rows = doc.SelectNodes("Report/DL");
			Assert.Equal(2, rows.Count);
			Assert.Equal("PC-ANNA", ReportDb.Text(rows[0], "mn"));
			Assert.Equal("PC-BOB", ReportDb.Text(rows[1], "mn"));
			Assert.Equal("CORP", ReportDb.Text(rows[1], "dn"));
			Assert.Equal("1", ReportDb.Text(rows[1], "sc"));
		}

		[Fact]
		public void SoftwareListKeepsProgramsOfTheDefaultScanOrWithoutInventory()
		{
			SKSession session = ReportDb.Session();
			// Windows and the old tool were only found by the named scan
			XmlDocument doc = ReportDb.Read(session.NewSoftwareList(false));
			XmlNodeList programs = doc.SelectNodes("Report/P");
			Assert.Equal(2, programs.Count);
			Assert.Equal("Contoso Writer", ReportDb.Text(programs[0], "pn"));
			// Writer's lu of 3 is the sum of the current inventory's use counts, 1 + 2.
			Assert.Equal("3", ReportDb.Text(programs[0], "lu"));
			Assert.Equal("2", ReportDb.Text(programs[0], "d"));
			Assert.Equal("0", ReportDb.Text(programs[0], "ir"));
			// The share path and installer name come from Writer's SoftwareEx row.
			Assert.Equal(@"\\files\writer", ReportDb.Text(programs[0], "s"));
			Assert.Equal("setup.exe", ReportDb.Text(programs[0], "in"));
			// Fill inserts no program of this name, so it comes from the database creation; it has
			// no inventory, hence lu 0.
			Assert.Equal("Sitekeeper Agent", ReportDb.Text(programs[1], "pn"));
			Assert.Equal("0", ReportDb.Text(programs[1], "lu"));

			// With the flag true the list still holds the same two programs.
			Assert.Equal(2, ReportDb.Read(session.NewSoftwareList(true)).SelectNodes("Report/P").Count);
		}
	}

	public class StatusReportTests
	{
		[Fact]
		public void ScanStatusShowsEachMachineOfAScanAndOfAJob()
		{
			SKSession session = ReportDb.Session();
			// By scan name, the report holds both machines' MachineStatus rows for the named scan.
			XmlDocument doc = ReportDb.Read(session.NewScanStatus(ReportDb.Scan, null));
			XmlNodeList machines = doc.SelectNodes("Report/M");
			Assert.Equal(2, machines.Count);
			Assert.Equal("PC-ANNA", ReportDb.Text(machines[0], "mn"));
			Assert.Equal("3", ReportDb.Text(machines[0], "s"));
			Assert.Equal("100", ReportDb.Text(machines[0], "pc"));
			// The null error message comes out as an empty element.
			Assert.Equal("", ReportDb.Text(machines[0], "em"));
			Assert.Contains("2024", ReportDb.Text(machines[0], "ut"));
			Assert.Equal("5", ReportDb.Text(machines[1], "ec"));
			Assert.Equal("Access is denied.", ReportDb.Text(machines[1], "em"));

			// by group: the current inventory's status
			machines = ReportDb.Read(session.NewScanStatus(ReportDb.Office, null)).SelectNodes("Report/M");
			// Only one HistoryID 0 status row exists, and it belongs to the second machine.
			Assert.Equal(1, machines.Count);
			Assert.Equal("PC-BOB", ReportDb.Text(machines[0], "mn"));

			// By job, the report holds the scan job's TaskResult row, which is for the first
			// machine.
			doc = ReportDb.Read(session.NewScanStatus(ReportDb.ScanJob, 0, null));
			machines = doc.SelectNodes("Report/M");
			Assert.Equal(1, machines.Count);
			Assert.Equal(ReportDb.Anna.ToString(), ReportDb.Text(machines[0], "id"));
		}

		[Fact]
		public void PushInstallStatusShowsTheResultsOfThePushJob()
		{
			// Called only so the database exists; the report is made directly with the test logon.
			ReportDb.Session();
			XmlDocument doc = ReportDb.Read(new LORRITOR.Sitekeeper.Reports.PushInstallStatus(ReportDb.PushJob, 1, ReportDb.Logon, null));
			XmlNodeList machines = doc.SelectNodes("Report/M");
			Assert.Equal(1, machines.Count);
			Assert.Equal("PC-BOB", ReportDb.Text(machines[0], "mn"));
			Assert.Equal("2", ReportDb.Text(machines[0], "s"));
			Assert.Equal("67", ReportDb.Text(machines[0], "ec"));
			Assert.Equal("Share not found.", ReportDb.Text(machines[0], "em"));
			// The TaskResult time is null, so ut is empty.
			Assert.Equal("", ReportDb.Text(machines[0], "ut"));
		}

		[Fact]
		public void HistoryListGivesEachScanItsTasksAndSuccessRate()
		{
			SKSession session = ReportDb.Session();
			XmlDocument doc = ReportDb.Read(session.NewHistoryList());
			XmlNodeList scans = doc.SelectNodes("Report/H");
			// Fill inserts one History row, so the second entry, the default scan, comes from the
			// database creation.
			Assert.Equal(2, scans.Count);
			Assert.Equal(ReportDb.Scan, ReportDb.Text(scans[0], "hn"));
			Assert.Contains("2024", ReportDb.Text(scans[0], "dt"));
			// rc counts the named scan's two MachineStatus rows. ss 50 matches one of those two
			// having status 3, and 100 for the default scan matches its single status-3 row.
			Assert.Equal("2", ReportDb.Text(scans[0], "rc"));
			Assert.Equal(50m, decimal.Parse(ReportDb.Text(scans[0], "ss")));
			Assert.Equal(Inventory.DefaultScanName, ReportDb.Text(scans[1], "hn"));
			// dated, or the console's scan list leaves it out
			Assert.NotEqual("", ReportDb.Text(scans[1], "dt"));
			Assert.Equal(100m, decimal.Parse(ReportDb.Text(scans[1], "ss")));
		}

		[Fact]
		public void JobQueueStatusListsTheUsersJobsOfTheFeature()
		{
			SKSession session = ReportDb.Session();
			XmlNode job = ReportDb.Read(session.NewJobQueueStatus(1, null)).SelectSingleNode("Report/J");
			Assert.Equal(ReportDb.ScanJob.ToString(), ReportDb.Text(job, "jid"));
			// tr and jd hold the inner text of the stored TriggerData and JobData XML.
			Assert.Equal("once", ReportDb.Text(job, "tr"));
			Assert.Equal("scan", ReportDb.Text(job, "jd"));
			Assert.Equal("Inventory Completed", ReportDb.Text(job, "e"));
			// gid is the target that the scan job's ScheduleTask row names.
			Assert.Equal(ReportDb.Office.ToString(), ReportDb.Text(job, "gid"));

			// Feature 2 gives only the push job, whose task text Writer comes back as ai.
			XmlNodeList jobs = ReportDb.Read(session.NewJobQueueStatus(2, null)).SelectNodes("Report/J");
			Assert.Equal(1, jobs.Count);
			Assert.Equal("PushInstall Not Started", ReportDb.Text(jobs[0], "e"));
			Assert.Equal("Writer", ReportDb.Text(jobs[0], "ai"));
		}

		[Fact]
		public void MachineGroupsListsTheGroupsOfAMachineWithoutSystemGroups()
		{
			SKSession session = ReportDb.Session();
			XmlDocument doc = ReportDb.Read(session.NewMachineGroups(ReportDb.Anna, 1, true, null));
			XmlNodeList machines = doc.SelectNodes("Report/M");
			Assert.Equal(1, machines.Count);
			Assert.Equal("PC-ANNA", ReportDb.Text(machines[0], "mn"));
			XmlNodeList groups = machines[0].SelectNodes("G");
			Assert.Equal(1, groups.Count);
			// With the flag true only the machine's own node remains, and the null-path group is
			// left out.
			Assert.Equal(ReportDb.AnnaNode.ToString(), ReportDb.Text(groups[0], "id"));
			Assert.Equal(@"\Office\PC-ANNA", ReportDb.Text(groups[0], "gp"));

			doc = ReportDb.Read(session.NewMachineGroups(ReportDb.Anna, 1, false, null));
			groups = doc.SelectNodes("Report/M/G");
			Assert.Equal(2, groups.Count);
			// The null GroupPath comes back as an empty element.
			Assert.Equal("", ReportDb.Text(groups[1], "gp"));
		}
	}

	public class LicenseReportTests
	{
		[Fact]
		public void LicenseComplianceNestsProgramsAndLicensesUnderTheirGroup()
		{
			SKSession session = ReportDb.Session();
			XmlDocument doc = ReportDb.Read(session.NewLicenseCompliance(0, null, null));
			XmlNodeList groups = doc.SelectNodes("Report/G");
			Assert.Equal(1, groups.Count);
			XmlNode g = groups[0];
			Assert.Equal("Writer Suite", ReportDb.Text(g, "n"));
			Assert.Equal("Contoso", ReportDb.Text(g, "pb"));
			// current inventory: once on Anna's machine, twice on Bob's
			Assert.Equal("3", ReportDb.Text(g, "lu"));
			// nl is the licence row's five seats.
			Assert.Equal("5", ReportDb.Text(g, "nl"));
			Assert.Equal("1", ReportDb.Text(g, "ns"));
			// P/pe lists the group's programs and L/le its licences.
			Assert.Equal(ReportDb.Writer.ToString(), ReportDb.Text(g, "P/pe/id"));
			Assert.Equal("Contoso Writer 5", ReportDb.Text(g, "P/pe/fn"));
			Assert.Equal(ReportDb.SuiteLicense.ToString(), ReportDb.Text(g, "L/le/id"));
			Assert.Equal("Fabrikam Ltd.", ReportDb.Text(g, "L/le/li"));
			Assert.Equal("SN-42", ReportDb.Text(g, "L/le/sn"));
			Assert.Contains("2023", ReportDb.Text(g, "L/le/pd"));
			// No expiry date was inserted, so ed is empty.
			Assert.Equal("", ReportDb.Text(g, "L/le/ed"));
		}

		[Fact]
		public void LicenseUsageByGroupGivesUsageAndTheGroupsLicenses()
		{
			SKSession session = ReportDb.Session();
			XmlDocument doc = ReportDb.Read(session.NewLicenseUsageByGroup(0, null));
			XmlNodeList groups = doc.SelectNodes("Report/G");
			Assert.Equal(1, groups.Count);
			Assert.Equal("Writer Suite", ReportDb.Text(groups[0], "n"));
			// every scan: twice in the named scan, three times in the current inventory
			Assert.Equal("5", ReportDb.Text(groups[0], "lu"));
			XmlNodeList licenses = groups[0].SelectNodes("L/le");
			Assert.Equal(1, licenses.Count);
			Assert.Equal("5", ReportDb.Text(licenses[0], "nl"));
			Assert.Equal("Northwind", ReportDb.Text(licenses[0], "re"));
			// Compared after Trim, so padding around the stored licence type does not fail it.
			Assert.Equal("Volume", ReportDb.Text(licenses[0], "lt").Trim());
			// Here n is the licence's Notes text.
			Assert.Equal("five seats", ReportDb.Text(licenses[0], "n"));
		}
	}
}
