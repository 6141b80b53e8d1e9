using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using BELMEDOR.Grouping;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.UI;
using Xunit;

namespace SKUI.Tests
{
	/// <summary>
	/// The test database on the SQL Server stand-in (127.0.0.1,1433, sa), made the main database
	/// of a settings store of this run; the service started from bin/ on it; and the console's SKApp,
	/// which connects to the service and loads the group container (SKApp.SKSession and
	/// SKApp.GroupContainer, as every page reads them).
	/// </summary>
	public class ConsoleFixture : IDisposable
	{
		public SKApp App;
		private string _lockFile;

		public ConsoleFixture()
		{
			SkuiDb.Prepare();
			string bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ConsoleFixture).Assembly.Location), "../../../bin"));
			_lockFile = Path.Combine(Path.GetTempPath(), "sk-skui-test.lock");
			File.Delete(_lockFile);
			Assert.False(Listening(), "no other service on the console's port");
			ProcessStartInfo info = new ProcessStartInfo("mono-service", "-l:\"" + _lockFile + "\" LORRITOR.Sitekeeper.SKeeper.exe");
			info.WorkingDirectory = bin;
			info.UseShellExecute = false;
			Process.Start(info).WaitForExit();
			for (int i = 0; i < 100 && !Listening(); i++)
			{
				Thread.Sleep(200);
			}
			App = new SKApp();
			Assert.True(App.Enabled, "SKApp reached the service");
		}

		/// <summary>
		/// Whether the service answers on the port of the comm config file the console reads.
		/// </summary>
		private static bool Listening()
		{
			XmlDocument config = new XmlDocument();
			config.Load(Path.Combine(Path.GetDirectoryName(typeof(ConsoleFixture).Assembly.Location), "Server Network Address"));
			int port = int.Parse(config.SelectSingleNode("//serverPortNumber").InnerText);
			try
			{
				new TcpClient("127.0.0.1", port).Close();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		/// <summary>
		/// Stops the service: mono-service runs it in the background and keeps its process id in
		/// the lock file.
		/// </summary>
		public void Dispose()
		{
			Process.Start("kill", File.ReadAllText(_lockFile).Trim()).WaitForExit();
			for (int i = 0; i < 50 && Listening(); i++)
			{
				Thread.Sleep(200);
			}
			Directory.Delete(SkuiDb.Store, true);
		}
	}

	[CollectionDefinition("console")]
	public class ConsoleCollection : ICollectionFixture<ConsoleFixture>
	{
	}

	public static class SkuiDb
	{
		public const string Server = "127.0.0.1,1433";
		public const string Name = "SKUITests";
		/// <summary>
		/// Makes this run's job names unique in a database kept from earlier runs.
		/// </summary>
		public static readonly string Run = " " + DateTime.Now.ToString("MMddHHmmss");
		/// <summary>
		/// The settings store of this run (Mono's registry files, shared by the native libraries and
		/// the service started from here), so that none is left behind for the program.
		/// </summary>
		public static readonly string Store = Path.Combine(Path.GetTempPath(), "sk-skui-tests-" + Process.GetCurrentProcess().Id);

		public static void Prepare()
		{
			Directory.CreateDirectory(Store);
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Store);
			// The keys the service creates when it starts (this machine's ServerID among them).
			Assert.Equal(0u, SKHelper.CreateKeys());
			Assert.Equal(0u, SKDB.SetDatabaseSettings(Server, Name, "sa", "Sitekeeper1", false, LORRITOR.Sitekeeper.SKDefs.Database.DefaultDBConfigName));
			LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig config = new LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig();
			config.ServerName = Server;
			config.UserName = "sa";
			config.Password = "Sitekeeper1";
			config.WindowsAuthentication = false;
			config.LogonUserName = "skuitester";
			if (!config.IsDatabaseExist(Name))
			{
				Assert.True(config.CreateDatabase(Name), "schema scripts ran");
			}
		}

		public static GroupContainer LoadContainer()
		{
			GroupContainer container = new SKGroupContainerMaster();
			container.Load(null, true, false, LoadTypeEnum.LOAD_FROM_DATASTORE);
			return container;
		}

		/// <summary>
		/// A computer added by hand to the network neighbourhood, selected under the given selection
		/// number (as a check in a wizard's computer tree leaves it).
		/// </summary>
		public static GroupEntry SelectNewComputer(string name, int selectionNumber)
		{
			GroupContainer container = SKApp.GroupContainer;
			foreach (GroupEntry root in container.GetRootEntries())
			{
				container.SetSelected(root, selectionNumber, false);
			}
			GroupEntry neighbourhood = container.GetRootEntry(GroupTypeEnum.NETWORK_NEIGHBORHOOD);
			if (neighbourhood == null)
			{
				neighbourhood = container.AddNetworkNeighborhood();
			}
			GroupEntry domain = neighbourhood.GetChild("TESTLAN");
			if (domain == null)
			{
				domain = container.AddDomain("TESTLAN", neighbourhood);
			}
			GroupEntry computer = domain.GetChild(name);
			if (computer == null)
			{
				computer = container.AddMachine(name, domain);
			}
			container.SetSelected(computer, selectionNumber, true);
			return computer;
		}

		/// <summary>
		/// The job's row in a job queue (feature 1 inventory, 2 push install) whose text contains the
		/// given text, or null.
		/// </summary>
		public static XmlNode QueuedJob(uint feature, string text)
		{
			LORRITOR.Sitekeeper.Reports.JobQueueStatus status = SKApp.SKSession.NewJobQueueStatus(feature, null);
			status.Fetch(0);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(status.GetData());
			status.Dispose();
			foreach (XmlNode job in doc.SelectNodes("Report/J"))
			{
				if (job.OuterXml.IndexOf(text) >= 0)
				{
					return job;
				}
			}
			return null;
		}

		/// <summary>
		/// Runs a wizard's finish, closing the status the licence server shows (the provider's
		/// try-and-buy dialog) when the chosen computers are saved; gives the text of the last one
		/// shown, or null.
		/// </summary>
		public static string Finish(ThreadStart finish)
		{
			string shown = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
				{
					if (form is LORRITOR.Sitekeeper.LSProv.TryandBuy)
					{
						shown = "";
						foreach (System.Windows.Forms.Control control in form.Controls)
						{
							shown += control.Text + "|";
						}
						form.Close();
						break;
					}
				}
			};
			timer.Start();
			finish();
			timer.Dispose();
			return shown;
		}

		/// <summary>
		/// Names of the computers of a saved group, read back from the database.
		/// </summary>
		public static string ComputersOfGroup(int groupID)
		{
			GroupContainer container = LoadContainer();
			GroupEntry group = null;
			foreach (GroupEntry root in container.GetRootEntries())
			{
				group = GroupEntry.Find(groupID, root);
				if (group != null)
				{
					break;
				}
			}
			Assert.NotNull(group);
			string names = "";
			foreach (GroupEntry child in group.Children)
			{
				names += child.Name + ";";
			}
			return names;
		}
	}
}
