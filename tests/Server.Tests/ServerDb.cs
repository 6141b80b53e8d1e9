using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.Reports;
using Xunit;

namespace Server.Tests
{
	/// <summary>
	/// The test database on the SQL Server stand-in (127.0.0.1,1433, sa): created once through
	/// SKDBConfig from the schema scripts, and made the main database of this machine's settings.
	/// </summary>
	public static class ServerDb
	{
		public const string Server = "127.0.0.1,1433";
		public const string User = "sa";
		public const string Password = "Sitekeeper1";
		public const string Name = "SKServerTests";
		public const string Logon = "sktester";

		private static bool _ready = false;
		private static object _lock = new object();

		/// <summary>
		/// A session of the test logon, on the test database (as the console gets one).
		/// </summary>
		public static SKSession Session()
		{
			Prepare();
			SKSession session = new SKSession();
			session.UserName = Logon;
			return session;
		}

		public static void Prepare()
		{
			lock (_lock)
			{
				if (_ready)
				{
					return;
				}
				// A settings store of this run (shared by Mono's registry and the native libraries),
				// with the keys the service creates when it starts.
				string store = Path.Combine(Path.GetTempPath(), "sk-server-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
				Directory.CreateDirectory(store);
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", store);
				Assert.Equal(0u, SKHelper.CreateKeys());
				UseSettings(Name);
				LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig config = new LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig();
				config.ServerName = Server;
				config.UserName = User;
				config.Password = Password;
				config.WindowsAuthentication = false;
				config.LogonUserName = Logon;
				if (config.IsDatabaseExist(Name))
				{
					SqlConnection master = new SqlConnection("server=" + Server + "; database=master; user id=" + User + "; password=" + Password);
					master.Open();
					new SqlCommand("drop database " + Name, master).ExecuteNonQuery();
					master.Close();
				}
				Assert.True(config.CreateDatabase(Name), "schema scripts ran");
				_ready = true;
			}
		}

		/// <summary>
		/// Points the main settings (native settings store) at a database of the stand-in.
		/// </summary>
		public static void UseSettings(string database)
		{
			Assert.Equal(0u, SKDB.SetDatabaseSettings(Server, database, User, Password, false, Database.DefaultDBConfigName));
		}

		public static object Scalar(string sql, params object[] args)
		{
			SqlConnection con = new SKDBSettings("", true).GetSqlConnection();
			try
			{
				con.Open();
				SqlCommand cmd = new SqlCommand(sql, con);
				for (int i = 0; i < args.Length; i++)
				{
					cmd.Parameters.AddWithValue("@p" + i, args[i]);
				}
				return cmd.ExecuteScalar();
			}
			finally
			{
				con.Close();
			}
		}

		/// <summary>
		/// A machine in a group, as the group tree stores it: a machine node under the group and
		/// the machine with its licensed features (bit 0 inventory, bit 1 push install).
		/// </summary>
		public static int AddMachine(int groupID, string domain, string name, int enabledFeatures)
		{
			int node = Convert.ToInt32(Scalar("insert into GroupInfo (GroupName, GroupType) values (@p0, 4096); select cast(scope_identity() as int)", name));
			Scalar("insert into GroupTree (ParentGroupID, GroupID, Depth, SeqNum) values (@p0, @p1, 1, 0)", groupID, node);
			int machine = Convert.ToInt32(Scalar("insert into Machine (MachineName, DomainName, EnabledFeatures, AssociatedFeatures) values (@p0, @p1, @p2, @p2); select cast(scope_identity() as int)", name, domain, enabledFeatures));
			Scalar("insert into MachineGroup (GroupID, MachineID) values (@p0, @p1)", node, machine);
			return machine;
		}

		public static int AddGroup(string name)
		{
			return Convert.ToInt32(Scalar("insert into GroupInfo (GroupName, GroupType) values (@p0, 1); select cast(scope_identity() as int)", name));
		}

		/// <summary>
		/// All XML a report streams out, as one document per Fetch(0).
		/// </summary>
		public static XmlDocument ReadReport(BaseReport report)
		{
			report.Fetch(0);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(report.GetData());
			report.Dispose();
			return doc;
		}
	}
}
