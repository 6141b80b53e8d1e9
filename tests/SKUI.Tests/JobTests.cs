/*
 * Runs SKApp's wizard jobs without their pages. Each test selects a computer through
 * SkuiDb.SelectNewComputer and fills a page manager's ShareData with what the wizard pages would
 * leave there. It then runs the manager's action through SkuiDb.Finish and reads the outcome back
 * from the job queue, the saved group, the View Reports tab or the group container. Names carry
 * SkuiDb.Run so that rows kept from earlier runs don't match. FindTab and FindNode search control
 * and node trees depth first.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using BELMEDOR.UI.Base.Tree;
using BELMEDOR.UI.Common.AppPageComponents;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;
using LORRITOR.Sitekeeper.UI;
using Xunit;

namespace SKUI.Tests
{
	/// <summary>
	/// The jobs of SKApp's wizards, each through its own page manager as the wizard's action button
	/// calls it, with the data the wizard pages leave in ShareData.
	/// </summary>
	[Collection("console")]
	public class JobTests
	{
		/// <summary>
		/// The "console" collection's fixture, which xUnit passes in; its App is the connected
		/// SKApp that the report tests give to their managers and search for the report's tab.
		/// </summary>
		private ConsoleFixture _fixture;

		public JobTests(ConsoleFixture fixture)
		{
			_fixture = fixture;
		}

		[Fact]
		public void CreateReportNowLoadsTheReportOnceTheScanIsDone()
		{
			// SelectNewComputer unselects the roots under the Inventory number and then selects
			// PC-NOW, so the select page reports this computer.
			SkuiDb.SelectNewComputer("PC-NOW", (int)SKApp.TreeSlection.Inventory);
			LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager manager = new LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager();
			// The tab lookup below goes through _fixture.App's task navigator, so this manager is
			// given that app as its parent.
			manager.ParentApp = _fixture.App;
			manager.ShareData["SelectComputerPage"] = new LORRITOR.Sitekeeper.UI.InventoryReporting.SelectComputersPage();
			manager.ShareData["SelectedReportType"] = "swByComputer";
			manager.ShareData["ReportName"] = "Software now" + SkuiDb.Run;
			manager.ShareData["HistoryName"] = "Scan now" + SkuiDb.Run;

			// PerformCreateReport runs on this thread while Finish's 100 ms timer closes any
			// try-and-buy dialog that appears in the meantime.
			SkuiDb.Finish(manager.PerformCreateReport);

			// View Reports follows the scan in the report's tab; the report loads there once the job is done.
			ReportTabPage tab = FindTab(_fixture.App.TaskNavigator.GetTaskItem("InventoryReporting.ViewReports").LinkedObject as Control, "Software now" + SkuiDb.Run);
			Assert.NotNull(tab);
			// Polls at most 150 times with 100 ms sleeps, about 15 seconds, and pumps messages on
			// each pass so the tab can take the report; SelectedGrid stays null until the report
			// loads.
			for (int i = 0; i < 150 && tab.SelectedGrid == null; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(100);
			}
			Assert.NotNull(tab.SelectedGrid);
		}

		[Fact]
		public void CreateReportQueuesAnInventoryScanOfTheSelectedComputers()
		{
			SkuiDb.SelectNewComputer("PC-REPORT", (int)SKApp.TreeSlection.Inventory);
			LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager manager = new LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager();
			// No ParentApp is set here, because this test reads only the queue and the saved
			// group.
			manager.ShareData["SelectComputerPage"] = new LORRITOR.Sitekeeper.UI.InventoryReporting.SelectComputersPage();
			manager.ShareData["SelectedReportType"] = "swByComputer";
			manager.ShareData["SelectedReportTypeDisplayName"] = "Software by Computer";
			manager.ShareData["ReportName"] = "Nightly software";
			manager.ShareData["ReportDescription"] = "all desks";
			manager.ShareData["PreparedBy"] = "Ann";
			manager.ShareData["CompanyName"] = "Fabrikam";
			manager.ShareData["UseLiveData"] = true;
			manager.ShareData["HistoryName"] = "Nightly scan" + SkuiDb.Run;
			manager.ShareData["RunNow"] = false;
			manager.ShareData["RunOnce"] = true;
			// With RunNow false and RunOnce true the scan is scheduled once; next year's date
			// keeps it in the future.
			manager.ShareData["RunOnceDateYear"] = (short)(DateTime.Now.Year + 1);
			manager.ShareData["RunOnceDateMonth"] = (short)2;
			manager.ShareData["RunOnceDateDay"] = (short)3;
			manager.ShareData["RunOnceTimeHour"] = (short)22;
			manager.ShareData["RunOnceTimeMinute"] = (short)15;

			SkuiDb.Finish(manager.PerformCreateReport);

			// Feature 1 is the inventory queue; the history name with Run picks out this run's job
			// row.
			XmlNode job = SkuiDb.QueuedJob(1, "Nightly scan" + SkuiDb.Run);
			Assert.NotNull(job);
			XmlDocument info = new XmlDocument();
			// The ai element holds the report settings as XML text, so it is parsed into a
			// document of its own.
			info.LoadXml(job.SelectSingleNode("ai").InnerText);
			Assert.Equal("Nightly software", info.SelectSingleNode("//ReportName").InnerText);
			Assert.Equal("swByComputer", info.SelectSingleNode("//ReportType").InnerText);
			Assert.Equal("Fabrikam", info.SelectSingleNode("//CompanyName").InnerText);
			// With year Y+1, month 2, day 3, 22:15 the queue shows "Y+1/02/03 22:15", with the
			// month and day zero-padded.
			Assert.Equal((DateTime.Now.Year + 1) + "/02/03 22:15", job.SelectSingleNode("JobSpecificData/@NextScheduleTime").Value);
			// The scan targets a saved group holding the selected computer.
			Assert.Equal("PC-REPORT;", SkuiDb.ComputersOfGroup(int.Parse(job.SelectSingleNode("gid").InnerText)));
		}

		[Fact]
		public void CreateReportFromTheDefaultScanShowsTheImportedProgramsOfTheSelectedComputer()
		{
			// The imported report holds one machine, PC-IMPORTED in TESTLAN, with two programs.
			_fixture.App.ImportReport("<Report><M><mn>PC-IMPORTED</mn><dn>TESTLAN</dn>"
				+ "<P><pn>Paint</pn><fn>Paint 3</fn><pb>Fabrikam</pb><v>3.0</v></P><P><pn>Notes</pn><fn>Notes</fn><pb>Fabrikam</pb><v>1.2</v></P></M></Report>");
			// The computer tree saves the imported computer as the one of its name, not a second one.
			SkuiDb.SelectNewComputer("PC-IMPORTED", (int)SKApp.TreeSlection.Inventory);
			LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager manager = new LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager();
			manager.ParentApp = _fixture.App;
			manager.ShareData["SelectComputerPage"] = new LORRITOR.Sitekeeper.UI.InventoryReporting.SelectComputersPage();
			manager.ShareData["SelectedReportType"] = "swByComputer";
			manager.ShareData["ReportName"] = "Imported software" + SkuiDb.Run;
			// UseLiveData false, together with the default scan's name, makes the report read the
			// imported data instead of queuing a scan.
			manager.ShareData["UseLiveData"] = false;
			manager.ShareData["HistoryName"] = LORRITOR.Sitekeeper.SKDefs.Inventory.DefaultScanName;

			SkuiDb.Finish(manager.PerformCreateReport);

			ReportTabPage tab = FindTab(_fixture.App.TaskNavigator.GetTaskItem("InventoryReporting.ViewReports").LinkedObject as Control, "Imported software" + SkuiDb.Run);
			// The grid is read at once, with no polling as in the first test.
			GridControl grid = tab.SelectedGrid;
			Assert.Equal(2, grid.RowCount);
			// Grid cells are indexed [row, column]: row 1 is the first data row, column 3 holds
			// the computer and column 5 the program.
			Assert.Equal("PC-IMPORTED", grid[1, 3].Text);
			Assert.Equal("Paint", grid[1, 5].Text);
			Assert.Equal("Notes", grid[2, 5].Text);

			// Saved as a CSV file (the tab's Save as CSV), the report keeps its header and both rows.
			string csv = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sk-report-" + SkuiDb.Run + ".csv");
			// SaveToCSV is non-public, so it is called by reflection with the target path.
			typeof(ReportTabPage).GetMethod("SaveToCSV", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(tab, new object[] { csv });
			string[] lines = System.IO.File.ReadAllLines(csv);
			System.IO.File.Delete(csv);
			// Three lines: the header plus one row for each imported program.
			Assert.Equal(3, lines.Length);
			Assert.Contains("Notes", lines[2]);
		}

		[Fact]
		public void InstallSoftwareQueuesAPushInstallOfThePackageOnTheSelectedComputers()
		{
			// The push install selection number marks the computer that this wizard's select page
			// reports.
			SkuiDb.SelectNewComputer("PC-DEPLOY", (int)SKApp.TreeSlection.PushInstall);
			LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware.AppPageManager manager = new LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware.AppPageManager();
			manager.ShareData["SelectComputerPage"] = new LORRITOR.Sitekeeper.UI.SoftwareDeployment.InstallSoftware.SelectComputersPage();
			SelectedSoftware software = new SelectedSoftware();
			software.SharePath = @"\\files\apps";
			software.InstallExe = "editor-setup.exe";
			software.InstallCommandLine = "/quiet";
			software.ShareDomain = "CORP";
			software.ShareUser = "deployer";
			software.SharePassword = "pw";
			manager.ShareData["selectedSoftware"] = software;
			manager.ShareData["JobName"] = "Roll out editor" + SkuiDb.Run;
			manager.ShareData["JobDescription"] = "text editor";

			SkuiDb.Finish(manager.PerformOperation);

			XmlNode job = SkuiDb.QueuedJob(2, "Roll out editor" + SkuiDb.Run);
			Assert.NotNull(job);
			XmlNode package = job.SelectSingleNode("JobSpecificData/Task");
			// The package is SharePath and InstallExe joined by a backslash.
			Assert.Equal(@"\\files\apps\editor-setup.exe", package.Attributes["Package"].Value);
			Assert.Equal("/quiet", package.Attributes["CommandLine"].Value);
			// A plain install has flags "0", while the agent install below expects a different
			// value.
			Assert.Equal("0", package.Attributes["Flags"].Value);
			// The description is all that ai holds here.
			Assert.Equal("<AI><Description>text editor</Description></AI>", job.SelectSingleNode("ai").InnerText);
			Assert.Equal("PC-DEPLOY;", SkuiDb.ComputersOfGroup(int.Parse(job.SelectSingleNode("gid").InnerText)));
		}

		[Fact]
		public void InstallAgentSchedulesTheAgentSetupOnTheCheckedComputers()
		{
			// The agent computers are those licensed for inventory.
			SKApp.GroupContainer.SetForSave(SkuiDb.SelectNewComputer("PC-AGENT", (int)SKApp.TreeSlection.AgentManagement), 1, true, false);
			// The page is built only for what constructing it does; the tree used next comes from
			// SKApp.ManageLicenseControl.
			new LORRITOR.Sitekeeper.UI.Configure.ManageAgentComputersPage();
			ComputerTreeView tree = SKApp.ManageLicenseControl.ComputerTreeView;
			tree.ShowTree(ComputerViewType.NetworkNeighborhood);
			// Expanding every node lets FindNode reach PC-AGENT under its domain.
			tree.ExpandAllNodes();
			ComputerTreeNode node = FindNode(tree.Nodes, "PC-AGENT");
			Assert.NotNull(node);
			tree.SetNodeState(node, NodeState.CHECKED_STATE);
			// SKApp.bInstall is set before the agent manager is built.
			SKApp.bInstall = true;
			LORRITOR.Sitekeeper.UI.SKAgentManagement.InstallSKAgent.AppPageManager manager = new LORRITOR.Sitekeeper.UI.SKAgentManagement.InstallSKAgent.AppPageManager();
			SelectedSoftware agent = new SelectedSoftware();
			agent.SharePath = @"\\files\agent";
			agent.InstallExe = "setup.exe";
			manager.ShareData["selectedSoftware"] = agent;
			manager.ShareData["JobName"] = "Agent roll-out" + SkuiDb.Run;

			SkuiDb.Finish(manager.PerformOperation);

			XmlNode job = SkuiDb.QueuedJob(2, "Agent roll-out" + SkuiDb.Run);
			Assert.NotNull(job);
			XmlNode package = job.SelectSingleNode("JobSpecificData/Task");
			Assert.Equal(@"\\files\agent\setup.exe", package.Attributes["Package"].Value);
			// No command line is put in ShareData, so this value comes from the agent manager
			// itself.
			Assert.Equal("/s /v/qn", package.Attributes["CommandLine"].Value);
			Assert.Equal("1073741824", package.Attributes["Flags"].Value);
			Assert.Equal("PC-AGENT;", SkuiDb.ComputersOfGroup(int.Parse(job.SelectSingleNode("gid").InnerText)));
		}

		[Fact]
		public void TheLicenceServerRevokesTheComputerAReportIsCreatedFor()
		{
			SkuiDb.SelectNewComputer("PC-TRIAL", (int)SKApp.TreeSlection.Inventory);
			LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager manager = new LORRITOR.Sitekeeper.UI.InventoryReporting.AppPageManager();
			manager.ShareData["SelectComputerPage"] = new LORRITOR.Sitekeeper.UI.InventoryReporting.SelectComputersPage();
			manager.ShareData["SelectedReportType"] = "swByComputer";
			manager.ShareData["HistoryName"] = "Trial scan" + SkuiDb.Run;
			manager.ShareData["UseLiveData"] = false;

			// Finish returns the dialog's control texts joined by "|", or null if no dialog was
			// shown.
			string status = SkuiDb.Finish(manager.PerformCreateReport);

			Assert.Contains("Your 30-day evaluation has expired.", status);
			// Chosen for inventory (feature 1) and revoked: no licence is held, the trial is over.
			BELMEDOR.Grouping.Machine machine = SkuiDb.LoadContainer().GetRootEntry(BELMEDOR.Grouping.GroupTypeEnum.NETWORK_NEIGHBORHOOD).GetChild("TESTLAN").GetChild("PC-TRIAL").Machine;
			// Bit 1 is set in AssociatedFeatures and clear in EnabledFeatures: the computer was
			// chosen for inventory but holds no licence.
			Assert.Equal(1u, machine.AssociatedFeatures & 1u);
			Assert.Equal(0u, machine.EnabledFeatures & 1u);
		}

		/// <summary>
		/// Depth first over child controls. A ReportTabPage with another name is skipped without
		/// searching inside it. Returns null when nothing matches.
		/// </summary>
		private static ReportTabPage FindTab(Control parent, string name)
		{
			foreach (Control control in parent.Controls)
			{
				ReportTabPage tab = control as ReportTabPage;
				if (tab == null)
				{
					tab = FindTab(control, name);
				}
				if (tab != null && tab.Text == name)
				{
					return tab;
				}
			}
			return null;
		}

		/// <summary>
		/// Preorder search by node text. Returns the first match cast to ComputerTreeNode, which is
		/// null if that node is of another type.
		/// </summary>
		private static ComputerTreeNode FindNode(System.Windows.Forms.TreeNodeCollection nodes, string name)
		{
			foreach (System.Windows.Forms.TreeNode node in nodes)
			{
				if (node.Text == name)
				{
					return node as ComputerTreeNode;
				}
				ComputerTreeNode found = FindNode(node.Nodes, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
