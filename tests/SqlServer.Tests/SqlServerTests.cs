using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using BELMEDOR.API;
using BELMEDOR.Grouping;
using BELMEDOR.Grouping.Data;
using LORRITOR.Sitekeeper.Reports;
using Xunit;

namespace SqlServer.Tests
{
	// DBConfig with the script runner reachable, pointed at the SQL Server stand-in.
	public class ScriptDBConfig : DBConfig
	{
		public ScriptDBConfig(string password)
		{
			ServerName = ServerFixture.Server;
			UserName = "sa";
			Password = password;
		}

		public bool Create(string name)
		{
			// The scripts are looked for in bin first, then in the ManagedInterface project's src
			// directory.
			string dir = Path.Combine(ServerFixture.Root, "bin");
			if (!File.Exists(Path.Combine(dir, "SitekeeperDB.sql")))
				dir = Path.Combine(ServerFixture.Root, "LORRITOR.Sitekeeper.ManagedInterface", "src");
			return CreateADatabase(name, Path.Combine(dir, "SitekeeperDB.sql"), Path.Combine(dir, "SitekeeperData.sql"), "Version 2.01 Build: 1527");
		}
	}

	// The history report, reading the test database.
	public class TestHistoryList : HistoryList
	{
		/// <summary>
		/// Set by the ServerFixture constructor, so it must be assigned before any report is
		/// created; TestSoftwareByProgram reads it too.
		/// </summary>
		public static string ConnectionString;

		public TestHistoryList() : base("tester", null)
		{
		}

		protected override SqlConnection GetConnection(string user, string configName)
		{
			return new SqlConnection(ConnectionString);
		}
	}

	// The programs-by-title report over every group, reading the test database.
	public class TestSoftwareByProgram : SoftwareByProgram
	{
		public TestSoftwareByProgram(int flags) : base(0, null, flags, "tester", null)
		{
		}

		protected override SqlConnection GetConnection(string user, string configName)
		{
			return new SqlConnection(TestHistoryList.ConnectionString);
		}
	}

	// Uses the stand-in .ci/run started on 127.0.0.1,1433, or starts bin/SqlServer.exe itself,
	// and creates one database from the scripts for the tests.
	public class ServerFixture : IDisposable
	{
		public const string Server = "127.0.0.1,1433";
		public static string Root;
		public string Database;
		public bool Created;
		Process started;

		public ServerFixture()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Sitekeeper.sln")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			Root = dir;
			if (!Listening())
			{
				ProcessStartInfo psi = new ProcessStartInfo("mono", Path.Combine(Root, "bin", "SqlServer.exe"));
				psi.UseShellExecute = false;
				started = Process.Start(psi);
				for (int i = 0; i < 100 && !Listening(); i++)
					Thread.Sleep(100);
			}
			// Ticks modulo one million gives a numeric suffix of up to six digits, so repeated
			// runs get different database names.
			Database = "SKTest" + DateTime.Now.Ticks % 1000000;
			// The result is stored rather than asserted, and the first test checks it.
			Created = new ScriptDBConfig("Sitekeeper1").Create(Database);
			TestHistoryList.ConnectionString = ConnectionString(Database);
		}

		static bool Listening()
		{
			try
			{
				using (TcpClient c = new TcpClient("127.0.0.1", 1433))
					return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		public string ConnectionString(string database)
		{
			// A null database leaves the database clause out, which is used for the drop and for
			// cross-database queries.
			return "user id=sa; password=Sitekeeper1; server=" + Server + (database == null ? "" : "; database=" + database);
		}

		public SqlConnection Open()
		{
			SqlConnection conn = new SqlConnection(ConnectionString(Database));
			conn.Open();
			return conn;
		}

		public object Scalar(string sql)
		{
			using (SqlConnection conn = Open())
				return new SqlCommand(sql, conn).ExecuteScalar();
		}

		public void Dispose()
		{
			// Clearing the pools closes pooled connections to the test database, which would
			// otherwise block DROP DATABASE.
			SqlConnection.ClearAllPools();
			using (SqlConnection conn = new SqlConnection(ConnectionString(null)))
			{
				conn.Open();
				new SqlCommand("DROP DATABASE [" + Database + "]", conn).ExecuteNonQuery();
			}
			// Only a server this fixture started is killed; one already running is left alone.
			if (started != null)
				started.Kill();
		}
	}

	public class SqlServerTests : IClassFixture<ServerFixture>
	{
		ServerFixture fx;

		public SqlServerTests(ServerFixture fixture)
		{
			fx = fixture;
		}

		[Fact]
		public void DBConfigCreatesTheDatabaseFromTheScripts()
		{
			Assert.True(fx.Created);
			ScriptDBConfig config = new ScriptDBConfig("Sitekeeper1");
			Assert.StartsWith("08.00", config.getSQLServerVersion());
			// A lower-case name is still found, so the lookup ignores case.
			Assert.True(config.IsDatabaseExist(fx.Database.ToLower()));
			Assert.False(config.IsDatabaseExist("NoSuchSitekeeperDatabase"));
			// an existing database is not created again
			Assert.False(config.Create(fx.Database));
			using (SqlConnection conn = new SqlConnection(fx.ConnectionString(null)))
			{
				conn.Open();
				Assert.Equal(201, (int)new SqlCommand("SELECT DBVersion FROM [" + fx.Database + "].dbo.Config", conn).ExecuteScalar());
				SqlException e = null;
				try { new SqlCommand("SELECT DBVersion FROM [master].dbo.Config", conn).ExecuteScalar(); }
				catch (SqlException x) { e = x; }
				// 208 is SQL Server's invalid-object-name error, since master has no Config table.
				Assert.Equal(208, e.Number);
			}
		}

		[Fact]
		public void GroupsAreSavedAndLoadedThroughTheGroupAdapters()
		{
			using (SqlConnection conn = fx.Open())
			{
				GroupDataSet ds = new GroupDataSet(new MachineTable());
				GroupDataSetAdapter adapter = new GroupDataSetAdapter(ds, conn);
				GroupEntry root = new GroupEntry(GroupTypeEnum.GROUPING | GroupTypeEnum.ROOT, "My Groups");
				// Root id 0 matches the root row the schema provides, so Sales is saved with
				// ParentGroupID 0.
				root.GroupID = 0;
				GroupEntry sales = new GroupEntry(GroupTypeEnum.GROUPING, "Sales");
				root.Add(sales);
				ds.AddUpdateGroup(sales);
				adapter.Save(conn);

				// procGroupInfoInsert's GroupID came back into the entry and the tree row
				int id = sales.GroupID;
				Assert.True(id > 0);
				Assert.Equal("Sales", fx.Scalar("select GroupName from GroupInfo where GroupID = " + id));
				Assert.Equal(0, (int)fx.Scalar("select ParentGroupID from GroupTree where GroupID = " + id));

				// the command builder's UPDATE
				ds.GroupDataTable.Rows.Find(id)["GroupName"] = "Sales EU";
				adapter.Save(conn);
				Assert.Equal("Sales EU", fx.Scalar("select GroupName from GroupInfo where GroupID = " + id));

				// loaded back through procLoadGroups and #Groups, then the builder's DELETEs
				GroupDataSet loaded = new GroupDataSet(new MachineTable());
				GroupDataSetAdapter other = new GroupDataSetAdapter(loaded, conn);
				// The same transaction goes to the adapter and to Load, and is cleared after
				// commit so the later Save does not use a finished transaction.
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				other.SetTransaction(tran);
				other.Load(null, true, true, conn, tran);
				tran.Commit();
				other.SetTransaction(null);
				Assert.Equal("Sales EU", loaded.GroupDataTable.Rows.Find(id)["GroupName"]);
				// the DataSet cascades the delete to the tree row
				loaded.GroupDataTable.Rows.Find(id).Delete();
				other.Save(conn);
				Assert.Equal(0, (int)fx.Scalar("select count(*) from GroupInfo where GroupID = " + id));
				Assert.Equal(0, (int)fx.Scalar("select count(*) from GroupTree where GroupID = " + id));
			}
		}

		[Fact]
		public void MachineInsertReturnsTheNewIdThroughItsOutputParameter()
		{
			using (SqlConnection conn = fx.Open())
			{
				GroupDataSet ds = new GroupDataSet(new MachineTable());
				GroupDataSetAdapter adapter = new GroupDataSetAdapter(ds, conn);
				DataRow row = ds.MachineDataTable.NewRow();
				row["MachineName"] = "PC17";
				row["DomainName"] = "SALES";
				row["EnabledFeatures"] = 1;
				row["AssociatedFeatures"] = 1;
				row["MACAddress"] = "00A0C9112233";
				ds.MachineDataTable.Rows.Add(row);
				// A new row holds a negative MachineID until Save replaces it with the database
				// identity.
				Assert.True((int)row["MachineID"] < 0);
				adapter.Save(conn);
				int id = (int)row["MachineID"];
				Assert.True(id > 0);
				Assert.Equal("PC17", fx.Scalar("select MachineName from Machine where MachineID = " + id));
				// CreatedTime is never set in the row, so the database must fill it in.
				Assert.NotEqual(DBNull.Value, fx.Scalar("select CreatedTime from Machine where MachineID = " + id));
			}
		}

		[Fact]
		public void HistoryReportReadsItsTempTableWithDecimalRates()
		{
			using (SqlConnection conn = fx.Open())
			{
				SqlCommand cmd = new SqlCommand("insert into History (HistoryName, TargetID, ScanDateTime) values ('Weekly', 0, '2024-03-01 10:00:00')", conn);
				cmd.ExecuteNonQuery();
				// Looks the row up as 'weekly' while it was inserted as 'Weekly', so this relies
				// on a case-insensitive match.
				int hist = (int)new SqlCommand("select HistoryID from History where HistoryName = 'weekly'", conn).ExecuteScalar();
				// Machines 1 to 7 get ErrorCode 0 and 8 and 9 get 5, so the rate is 7/9 =
				// 0.7777..., shown as 77.78.
				for (int m = 1; m <= 9; m++)
					new SqlCommand("insert into MachineStatus (MachineID, HistoryID, FeatureNumber, ErrorCode) values (" + m + ", " + hist + ", 1, " + (m <= 7 ? 0 : 5) + ")", conn).ExecuteNonQuery();
			}
			TestHistoryList report = new TestHistoryList();
			report.Fetch(10);
			string xml = report.GetData();
			report.Dispose();
			// 7 of 9 machines: 77.78, not the integer 77; the default scan has no status: 0.00
			Assert.Contains("<hn>Weekly</hn>", xml);
			Assert.Contains("<ss>77.78</ss>", xml);
			Assert.Contains("<hn>Sitekeeper Default Scan</hn>", xml);
			Assert.Contains("<ss>0.00</ss>", xml);
			// a second report on the pooled connection finds no #HistList left behind
			report = new TestHistoryList();
			report.Fetch(10);
			Assert.Contains("<ss>77.78</ss>", report.GetData());
			report.Dispose();
		}

		[Fact]
		public void ProgramReportFiltersTheCurrentInventoryOfTheMachineGroups()
		{
			using (SqlConnection conn = fx.Open())
			{
				// Seeds one machine PC40 with its own group node under root 0, and two software
				// rows with Flags 4 and 0, both inventoried in history 0 with LicenseUsage 2.
				string[] seed = {
					"insert into Machine (MachineName, DomainName) values ('PC40', 'LAB')",
					"insert into GroupInfo (GroupName, GroupType) values ('PC40', 8388608)",
					"insert into MachineGroup select g.GroupID, m.MachineID from GroupInfo g, Machine m where g.GroupName = 'PC40' and m.MachineName = 'PC40'",
					"insert into GroupTree select 0, GroupID, 1, 0 from GroupInfo where GroupName = 'PC40'",
					"insert into Software (Publisher, DisplayName, ProductName, VersionString, Flags) values ('', 'Old Tool', 'Old Tool', '1.0', 4)",
					"insert into Software (Publisher, DisplayName, ProductName, VersionString, Flags) values ('Acme', 'New Tool', 'New Tool', '2.0', 0)",
					"insert into SInventory (SoftwareID, MachineID, HistoryID, LicenseUsage) select s.SoftwareID, m.MachineID, 0, 2 from Software s, Machine m where s.ProductName like '% Tool' and m.MachineName = 'PC40'" };
				foreach (string sql in seed)
					new SqlCommand(sql, conn).ExecuteNonQuery();
			}
			// hidden no and legacy yes: the filters are glued as "= 0and s.Flags & 4 > 0"
			TestSoftwareByProgram report = new TestSoftwareByProgram(0x0001 | 0x0008);
			report.Fetch(10);
			string xml = report.GetData();
			report.Dispose();
			// The empty publisher is shown as zzzzz in the report.
			Assert.Contains("<pb>zzzzz</pb><pn>Old Tool</pn>", xml);
			Assert.Contains("<st>L</st><es>N</es><lu>2</lu>", xml);
			// New Tool has Flags 0, so the legacy filter excludes it.
			Assert.DoesNotContain("New Tool", xml);
		}

		[Fact]
		public void RolledBackTransactionLeavesNothing()
		{
			using (SqlConnection conn = fx.Open())
			{
				SqlTransaction tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				SqlCommand cmd = new SqlCommand("insert into SoftwareGroup (Name, Publisher) values (@n, 'x')", conn, tran);
				cmd.Parameters.AddWithValue("@n", "Rolled back");
				Assert.Equal(1, cmd.ExecuteNonQuery());
				// After the rollback, the same connection counts no rows, so the insert did not
				// persist.
				tran.Rollback();
				Assert.Equal(0, (int)new SqlCommand("select count(*) from SoftwareGroup where Name = 'Rolled back'", conn).ExecuteScalar());
			}
		}

		[Fact]
		public void WrongPasswordIsRefused()
		{
			// IsAccessible reports false for the wrong password; the raw login below fails with
			// 18456, SQL Server's login-failed error.
			Assert.False(new ScriptDBConfig("wrong").IsAccessible(null));
			SqlException e = null;
			try
			{
				using (SqlConnection conn = new SqlConnection("user id=sa; password=wrong; server=" + ServerFixture.Server))
					conn.Open();
			}
			catch (SqlException x)
			{
				e = x;
			}
			Assert.Equal(18456, e.Number);
		}
	}
}
