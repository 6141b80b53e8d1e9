using System;
using System.Xml;
using BELMEDOR.Grouping;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.UI;
using Xunit;

namespace SKUI.Tests
{
	/// <summary>
	/// SKApp's state as InitializeSession leaves it, on a test database of the SQL Server stand-in
	/// (127.0.0.1,1433, sa): the session of the test logon and the group container.
	/// </summary>
	public static class SkuiDb
	{
		public const string Server = "127.0.0.1,1433";
		public const string Name = "SKUITests";
		public const string Logon = "skuitester";

		private static bool _ready = false;

		public static void Prepare()
		{
			if (!_ready)
			{
				// The keys the service creates when it starts (this machine's ServerID among them).
				Assert.Equal(0u, SKHelper.CreateKeys());
				Assert.Equal(0u, SKDB.SetDatabaseSettings(Server, Name, "sa", "Sitekeeper1", false, LORRITOR.Sitekeeper.SKDefs.Database.DefaultDBConfigName));
				LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig config = new LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig();
				config.ServerName = Server;
				config.UserName = "sa";
				config.Password = "Sitekeeper1";
				config.WindowsAuthentication = false;
				config.LogonUserName = Logon;
				if (!config.IsDatabaseExist(Name))
				{
					Assert.True(config.CreateDatabase(Name), "schema scripts ran");
				}
				SKSession session = new SKSession();
				session.UserName = Logon;
				SKApp.SKSession = session;
				_ready = true;
			}
			SKApp.GroupContainer = LoadContainer();
		}

		public static GroupContainer LoadContainer()
		{
			GroupContainer container = new SKGroupContainerMaster();
			container.Load(null, true, false, LoadTypeEnum.LOAD_FROM_DATASTORE);
			return container;
		}

		/// <summary>
		/// A new computer in My Groups, selected under the given selection number (as a check in a
		/// wizard's computer tree leaves it).
		/// </summary>
		public static void SelectNewComputer(string name, int selectionNumber)
		{
			GroupContainer container = SKApp.GroupContainer;
			GroupEntry myGroups = container.GetRootEntry(GroupTypeEnum.GROUPING);
			if (myGroups == null)
			{
				myGroups = container.AddGrouping();
			}
			GroupEntry computer = container.AddMachine(name, myGroups);
			container.SetSelected(computer, selectionNumber, true);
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
