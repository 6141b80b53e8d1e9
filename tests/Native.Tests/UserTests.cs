/*
 * Runs SKDB's user, credential, import and server-list calls against a SQL Server database. The
 * database is created from the schema scripts only when it does not exist yet, so rows persist
 * between tests and runs. xUnit builds a new instance for each test, so the constructor's key
 * creation and settings writes repeat every time. Tests that add rows use names with a random
 * suffix, so a rerun against the same database does not collide.
 */
using System;
using System.Data.SqlClient;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.SKDefs;
using Xunit;

namespace Native.Tests
{
	/// <summary>
	/// SKDB's database entry points through LORRITOR.Sitekeeper.ManagedInterface, against the SQL Server stand-in
	/// (127.0.0.1,1433, sa), on a database made from the schema scripts.
	/// </summary>
	public class UserTests
	{
		private const string Server = "127.0.0.1,1433";
		private const string Database = "SKNativeTests";

		public UserTests()
		{
			NativeStore.Use();
			Assert.Equal(0u, SKHelper.CreateKeys());
			// The settings go under the default config name; SKDBConfig below gets its own server
			// and credentials to check for the database and create it.
			Assert.Equal(0u, SKDB.SetDatabaseSettings(Server, Database, "sa", "Sitekeeper1", false, LORRITOR.Sitekeeper.SKDefs.Database.DefaultDBConfigName));
			SKDBConfig config = new SKDBConfig();
			config.ServerName = Server;
			config.UserName = "sa";
			config.Password = "Sitekeeper1";
			config.WindowsAuthentication = false;
			config.LogonUserName = "nativetester";
			if (!config.IsDatabaseExist(Database))
			{
				Assert.True(config.CreateDatabase(Database));
			}
		}

		/// <summary>
		/// Returns the first column of the first row as an int, so it also reads a single value
		/// such as EnabledFeatures; no row yields 0, because Convert.ToInt32 turns null into 0. The
		/// connection is closed in finally even when the query fails.
		/// </summary>
		private static int Count(string sql, string name)
		{
			SqlConnection con = new SKDBSettings("", true).GetSqlConnection();
			try
			{
				con.Open();
				SqlCommand cmd = new SqlCommand(sql, con);
				cmd.Parameters.AddWithValue("@name", name);
				return Convert.ToInt32(cmd.ExecuteScalar());
			}
			finally
			{
				con.Close();
			}
		}

		[Fact]
		public void CreatingAUserTwiceGivesOneRowAndOneId()
		{
			// Eight hex digits from the "N" form of a new Guid.
			string logon = "user-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Assert.Equal(-1, SKDB.GetUserIDFromLogonName(logon));

			uint first, second;
			Assert.Equal(0u, SKDB.CreateNewUser(logon, out first));
			Assert.Equal(0u, SKDB.CreateNewUser(logon, out second));
			Assert.True(first > 0);
			// The second call returns the same id and leaves one row, so the existing user is
			// found rather than added again.
			Assert.Equal(first, second);
			Assert.Equal(1, Count("select count(*) from SKUser where LogonName = @name", logon));
			Assert.Equal((int)first, SKDB.GetUserIDFromLogonName(logon));
		}

		// Before any database is configured the session's user is accepted, to be registered later.
		[Fact]
		public void BeforeADatabaseIsConfiguredAUserIsAcceptedWithoutAnId()
		{
			string store = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
			string empty = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sk-empty-" + Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(empty);
			// An empty store holds no database settings; the old path is put back in finally, so
			// later tests in the process find their settings again.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", empty);
			try
			{
				uint id;
				Assert.Equal(0u, SKDB.CreateNewUser("early", out id));
				Assert.Equal(0u, id);
			}
			finally
			{
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", store);
				System.IO.Directory.Delete(empty, true);
			}
		}

		[Fact]
		public void ASavedCredentialIsStoredOncePerDomainWithItsPasswordEncrypted()
		{
			string owner = "owner-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			uint id;
			Assert.Equal(0u, SKDB.CreateNewUser(owner, out id));
			Credential credential = new Credential(owner, "WORKGROUP");
			credential.UserName = "installer";
			credential.Type = CredentialType.Workgroup;
			credential.Password = "pw one";
			credential.Save();
			credential.UserName = "installer2";
			credential.Password = "pw two";
			// The second Save for the same owner and domain replaces the first, as the query below
			// finds one row with the second values.
			credential.Save();

			SqlConnection con = new SKDBSettings("", true).GetSqlConnection();
			try
			{
				con.Open();
				SqlCommand cmd = new SqlCommand("select c.UserName, c.Flags, c.Password from Credential c, SKUser u where u.UserID = c.UserID and u.LogonName = @name", con);
				cmd.Parameters.AddWithValue("@name", owner);
				SqlDataReader r = cmd.ExecuteReader();
				Assert.True(r.Read());
				Assert.Equal("installer2", r.GetString(0));
				Assert.Equal((int)CredentialType.Workgroup, r.GetInt32(1));
				Assert.Equal("pw two", SKDB.DecryptPasswordStr(owner, r.GetString(2)));
				Assert.False(r.Read());
				r.Close();
			}
			finally
			{
				con.Close();
			}
		}

		[Fact]
		public void AnInventoryFileReplacesTheMachinesCurrentInventory()
		{
			string machine = "pc-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			// One machine with two programs and one device holding one inventory record; &amp; in
			// the XML becomes & in the stored publisher checked below.
			string data = "<Report><M><id>7</id><mn>" + machine + "</mn><dn>WORKGROUP</dn>"
				+ "<P><id>3</id><pn>Editor</pn><fn>Editor 2</fn><pb>Example &amp; Co</pb><url></url><v>2.1</v><st>N</st><es>N</es></P>"
				+ "<P><id>4</id><pn>Viewer</pn><fn>Viewer</fn><pb>Example &amp; Co</pb><url></url><v>1.0</v><st>N</st><es>N</es></P>"
				+ "<H><id>9</id><cl>Processor</cl><fn>CPU</fn><ma>Example</ma><d>4 cores</d><hi><id>1</id><ai>socket 0</ai></hi></H>"
				+ "</M></Report>";
			SKHelper helper = new SKHelper();
			helper.ImportDataFile(data);
			// Imported again, the machine's current inventory is replaced, not added to.
			helper.ImportDataFile(data);

			Assert.Equal(1, Count("select count(*) from Machine where MachineName = @name", machine));
			// HistoryID 0 is the current inventory: two rows for the two programs, not four after
			// the second import.
			Assert.Equal(2, Count("select count(*) from SInventory i, Machine m where i.MachineID = m.MachineID and i.HistoryID = 0 and m.MachineName = @name", machine));
			Assert.Equal(1, Count("select count(*) from SInventory i, Machine m, Software s where i.MachineID = m.MachineID and s.SoftwareID = i.SoftwareID and s.Publisher = 'Example & Co' and s.VersionString = '2.1' and m.MachineName = @name", machine));
			Assert.Equal(1, Count("select count(*) from HInventory i, Machine m where i.MachineID = m.MachineID and i.AdditionalInfo = 'socket 0' and m.MachineName = @name", machine));
			// An imported machine is not licensed for any feature.
			Assert.Equal(0, Count("select EnabledFeatures from Machine where MachineName = @name", machine));
		}

		[Fact]
		public void TheServerListNamesTheConfiguredServer()
		{
			// The configured server string gives only its host part, the text before the comma.
			Assert.Equal(new string[] { "127.0.0.1" }, ToArray(SKDB.GetServerList()));
		}

		/// <summary>
		/// Copies the StringCollection into an array so Assert.Equal compares it item by item with
		/// the expected array.
		/// </summary>
		private static string[] ToArray(System.Collections.Specialized.StringCollection list)
		{
			string[] items = new string[list.Count];
			list.CopyTo(items, 0);
			return items;
		}
	}
}
