/*
 * Builds the report test database and exposes the ids of the rows it inserts. Session builds it
 * under a lock the first time any test asks, and later callers get the cached session. Fill
 * inserts the rows through Id and Run, which each open a connection through SKDBSettings. Read and
 * Text are the helpers the report tests use to load a report's XML and a node's text.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.Reports;
using Xunit;

namespace Reports.Tests
{
	/// <summary>
	/// A database of its own on the SQL Server stand-in (127.0.0.1,1433, sa), made afresh once per
	/// run through SKDBConfig from the schema scripts and filled with a small inventory: two machines
	/// of one group, a named scan, programs, devices, a program group with a licence and a job. The
	/// main settings live in a settings store of this run, so other test projects are not disturbed.
	/// </summary>
	public static class ReportDb
	{
		public const string Server = "127.0.0.1,1433";
		public const string Name = "SKReportsTest";
		public const string Logon = "skreporter";
		public const string Scan = "Monday scan";

		/// <summary>
		/// Row ids set by Fill; they stay 0 until Session has run, so tests call Session before
		/// reading them.
		/// </summary>
		public static int Office, AnnaNode, AnnaSystemNode, BobNode;
		public static int Anna, Bob;
		public static int ScanID;
		public static int Writer, Windows, Legacy;
		public static int Display, Nic;
		public static int Suite, SuiteLicense;
		public static int ScanJob, PushJob;

		/// <summary>
		/// The lock lets test classes that xUnit runs in parallel share one database; only the
		/// first caller builds it.
		/// </summary>
		private static SKSession _session = null;
		private static object _lock = new object();

		/// <summary>
		/// A session of the test logon on the filled database, as the console gets one.
		/// </summary>
		public static SKSession Session()
		{
			lock (_lock)
			{
				if (_session == null)
				{
					// The store folder is named after the process id and set in the environment
					// before CreateKeys, so the keys and database settings go into this run's
					// store.
					string store = Path.Combine(Path.GetTempPath(), "sk-reports-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
					Directory.CreateDirectory(store);
					Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", store);
					// the keys the service creates when it starts (this machine's ServerID among them)
					Assert.Equal(0u, SKHelper.CreateKeys());
					Assert.Equal(0u, SKDB.SetDatabaseSettings(Server, Name, "sa", "Sitekeeper1", false, Database.DefaultDBConfigName));
					LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig config = new LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig();
					config.ServerName = Server;
					config.UserName = "sa";
					config.Password = "Sitekeeper1";
					config.WindowsAuthentication = false;
					config.LogonUserName = Logon;
					// A database left from an earlier run is dropped through a master connection,
					// so every run starts from the schema scripts plus Fill's rows, and the
					// asserted ids and counts hold.
					if (config.IsDatabaseExist(Name))
					{
						SqlConnection master = new SqlConnection("server=" + Server + "; database=master; user id=sa; password=Sitekeeper1");
						master.Open();
						new SqlCommand("drop database " + Name, master).ExecuteNonQuery();
						master.Close();
					}
					Assert.True(config.CreateDatabase(Name), "schema scripts ran");
					// Fill reads session.UserID for the job rows, so the session and its user name
					// are set first.
					SKSession session = new SKSession();
					session.UserName = Logon;
					Fill(session);
					// Set only after Fill completes, so if filling fails the next call drops and
					// rebuilds the database.
					_session = session;
				}
				return _session;
			}
		}

		private static void Fill(SKSession session)
		{
			// Three groups with paths and a fourth with a null path, which the machine-groups
			// report leaves out when its third argument is true.
			Office = Id("insert into GroupInfo (GroupName, GroupPath, GroupType) values ('Office', '\\Office', 1)");
			AnnaNode = Id("insert into GroupInfo (GroupName, GroupPath, GroupType) values ('PC-ANNA', '\\Office\\PC-ANNA', 4096)");
			BobNode = Id("insert into GroupInfo (GroupName, GroupPath, GroupType) values ('PC-BOB', '\\Office\\PC-BOB', 4096)");
			AnnaSystemNode = Id("insert into GroupInfo (GroupName, GroupPath, GroupType) values ('All machines', null, 4112)");
			// The values are positional, so they follow GroupTree's column order; both machine
			// nodes sit under Office.
			Run("insert into GroupTree values (@p0, @p1, 1, 0); insert into GroupTree values (@p0, @p2, 1, 1)", Office, AnnaNode, BobNode);
			Anna = Id("insert into Machine (MachineName, DomainName) values ('PC-ANNA', 'CORP')");
			Bob = Id("insert into Machine (MachineName, DomainName) values ('PC-BOB', 'CORP')");
			// The first machine is in its own node and in the null-path group, so reports over
			// every group reach it twice; the second machine is only in its node.
			Run("insert into MachineGroup values (@p0, @p1); insert into MachineGroup values (@p2, @p3); insert into MachineGroup values (@p4, @p1)",
				AnnaNode, Anna, BobNode, Bob, AnnaSystemNode);
			// These service-pack strings are what the inventory report shows as the operating
			// system's version.
			Run("insert into MachineEx values (@p0, 'Service Pack 2'); insert into MachineEx values (@p1, 'Service Pack 3')", Anna, Bob);
			ScanID = Id("insert into History (HistoryName, TargetID, ScanDateTime) values (@p0, @p1, '2024-03-04 10:30:00')", Scan, Office);

			Suite = Id("insert into SoftwareGroup (Name, Publisher) values ('Writer Suite', 'Contoso')");
			Writer = Id("insert into Software (Publisher, DisplayName, ProductName, VersionString, Flags, SoftwareGroupID) values ('Contoso', 'Contoso Writer 5', 'Contoso Writer', '5.0', 3, @p0)", Suite);
			Windows = Id("insert into Software (Publisher, DisplayName, ProductName, VersionString, Flags) values ('', 'Windows XP', 'Windows XP', '5.1', 128)");
			Legacy = Id("insert into Software (Publisher, DisplayName, ProductName, VersionString, Flags, ExclusionState) values ('Old Soft', 'Old Tool', 'Old Tool', '0.9', 4, 1)");
			Run("insert into SoftwareEx (SoftwareID, UpdateURL, SharePath, InstallEXEName) values (@p0, 'http://contoso.example/update', '\\\\files\\writer', 'setup.exe');"
				+ "insert into SoftwareEx (SoftwareID) values (@p1); insert into SoftwareEx (SoftwareID) values (@p2)", Writer, Windows, Legacy);
			// the named scan: Writer on both machines, Windows and the old tool on Anna's
			Run("insert into SInventory values (@p0, @p2, @p4, 1); insert into SInventory values (@p0, @p3, @p4, 1);"
				+ "insert into SInventory values (@p1, @p2, @p4, 1); insert into SInventory values (@p5, @p2, @p4, 1)", Writer, Windows, Anna, Bob, ScanID, Legacy);
			// the current inventory (HistoryID 0): Writer on both machines, used twice on Bob's
			Run("insert into SInventory values (@p0, @p1, 0, 1); insert into SInventory values (@p0, @p2, 0, 2)", Writer, Anna, Bob);
			SuiteLicense = Id("insert into Licenses (SoftwareGroupID, NumberOfLicenses, Licensee, Reseller, PurchaseDate, SerialNumber, LicenseType, Notes) "
				+ "values (@p0, 5, 'Fabrikam Ltd.', 'Northwind', '2023-01-15 00:00:00', 'SN-42', 'Volume', 'five seats')", Suite);

			Display = Id("insert into Hardware (Class, Manufacturer, DeviceType, FriendlyName, Description) values ('Display', 'Acme', 3, 'Acme 2000', 'Display adapter')");
			Nic = Id("insert into Hardware (Class, Manufacturer, DeviceType, FriendlyName) values ('Net', 'Intel', 5, 'PRO/100')");
			// In the named scan, the display is on both machines (slot 1 on the first) and the
			// network card is on the first; in the current inventory, the display is on the first
			// machine twice.
			Run("insert into HInventory (HistoryID, MachineID, HardwareID, AdditionalInfo) values (@p0, @p1, @p3, 'slot 1');"
				+ "insert into HInventory (HistoryID, MachineID, HardwareID) values (@p0, @p2, @p3);"
				+ "insert into HInventory (HistoryID, MachineID, HardwareID) values (@p0, @p1, @p4);"
				+ "insert into HInventory (HistoryID, MachineID, HardwareID) values (0, @p1, @p3);"
				+ "insert into HInventory (HistoryID, MachineID, HardwareID) values (0, @p1, @p3)", ScanID, Anna, Bob, Display, Nic);

			// Anna's machine scanned, Bob's refused; Bob's in the current inventory
			Run("insert into MachineStatus values (@p0, @p2, 1, 3, null, 0, 100, '2024-03-04 10:35:00');"
				+ "insert into MachineStatus values (@p1, @p2, 1, 4, 'Access is denied.', 5, 20, '2024-03-04 10:36:00');"
				+ "insert into MachineStatus values (@p1, 0, 1, 3, null, 0, 100, '2024-03-05 09:00:00')", Anna, Bob, ScanID);

			ScanJob = Id("insert into ScheduleJob (UserID, TriggerData, JobData) values (@p0, '<tr>once</tr>', '<jd>scan</jd>')", (int)session.UserID);
			PushJob = Id("insert into ScheduleJob (UserID, TriggerData, JobData) values (@p0, '<tr>daily</tr>', '<jd>push</jd>')", (int)session.UserID);
			// The scan task targets Office and its result is for the first machine; the push task
			// names Writer, and its result, for the second machine, has an error text and no time.
			Run("insert into ScheduleTask values (@p0, 1, 0, 3, 'all of Office', @p2);"
				+ "insert into ScheduleTask values (@p1, 1, 1, 0, 'Writer', @p2);"
				+ "insert into TaskResult values (@p0, 1, @p3, 3, null, 0, 100, '2024-03-04 10:35:00');"
				+ "insert into TaskResult values (@p1, 1, @p4, 2, 'Share not found.', 67, 0, null)", ScanJob, PushJob, Office, Anna, Bob);
		}

		private static SqlCommand Command(SqlConnection con, string sql, object[] args)
		{
			SqlCommand cmd = new SqlCommand(sql, con);
			for (int i = 0; i < args.Length; i++)
			{
				cmd.Parameters.AddWithValue("@p" + i, args[i]);
			}
			return cmd;
		}

		/// <summary>
		/// Opens a new connection for each call and closes it in finally; several statements may
		/// run in one batch.
		/// </summary>
		public static void Run(string sql, params object[] args)
		{
			SqlConnection con = new SKDBSettings("", true).GetSqlConnection();
			con.Open();
			try
			{
				Command(con, sql, args).ExecuteNonQuery();
			}
			finally
			{
				con.Close();
			}
		}

		/// <summary>
		/// Appends select scope_identity() to the batch, which returns the identity of the batch's
		/// last insert as a decimal that is then converted to int.
		/// </summary>
		public static int Id(string sql, params object[] args)
		{
			SqlConnection con = new SKDBSettings("", true).GetSqlConnection();
			con.Open();
			try
			{
				return Convert.ToInt32(Command(con, sql + "; select scope_identity()", args).ExecuteScalar());
			}
			finally
			{
				con.Close();
			}
		}

		/// <summary>
		/// All XML a report streams out, read in one Fetch(0) through the GroupReport interface the
		/// console holds reports by.
		/// </summary>
		public static XmlDocument Read(GroupReport report)
		{
			// The report is disposed once its data is loaded, so the caller must not use it
			// afterwards.
			report.Fetch(0);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(report.GetData());
			report.Dispose();
			return doc;
		}

		public static string Text(XmlNode node, string path)
		{
			// Fails with the missing path and the node's XML; an empty element passes and returns
			// "", so tests can tell empty values from absent ones.
			XmlNode n = node.SelectSingleNode(path);
			Assert.True(n != null, "no " + path + " in " + node.OuterXml);
			return n.InnerText;
		}
	}
}
