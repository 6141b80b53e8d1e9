/*
 * Checks the database settings objects: named configurations saved by SKDBSettings into
 * MultiDBList and loaded back by name, and SKDBConfig.Commit writing the main settings and
 * registering the logon user. The second test first points the main settings at a missing database
 * and restores the test database in finally, so later tests in the collection still reach it.
 */
using System;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;
using Xunit;

namespace Server.Tests
{
	[Collection("database")]
	public class SettingsTests
	{
		[Fact]
		public void NamedConfigurationIsSavedInMultiDBListAndLoadedBack()
		{
			SKSession session = ServerDb.Session();
			SKDBSettings settings = session.NewSKDBSettings(null);
			// The arguments are server, database, user, password, the Windows authentication flag
			// and the configuration name; true means the save succeeded.
			Assert.True(settings.Save("branch-sql", "BranchDB", "branchuser", "branch pw", false, "Branch office"));
			// Saving again under the same name updates the one row.
			Assert.True(settings.Save("branch-sql", "BranchDB", "branchuser", "new pw", true, "Branch office"));

			string server, database, user, password;
			bool windowsAuthentication;
			SKDBSettings reader = session.NewSKDBSettings(null);
			// Loading by name returns the second save's values, so the update replaced the first.
			Assert.True(reader.Load(out server, out database, out user, out password, out windowsAuthentication, "Branch office"));
			Assert.Equal("branch-sql", server);
			Assert.Equal("BranchDB", database);
			Assert.Equal("branchuser", user);
			Assert.Equal("new pw", password);
			Assert.True(windowsAuthentication);
			Assert.Equal(1, Convert.ToInt32(ServerDb.Scalar("select count(*) from MultiDBList where Name = @p0", "Branch office")));
			// The password is stored encrypted for the logon user.
			Assert.NotEqual("new pw", (string)ServerDb.Scalar("select Password from MultiDBList where Name = @p0", "Branch office"));
			Assert.True(reader.GetDBConfigNames().Contains("Branch office"));

			// Without a name, Load gives the main database's settings.
			Assert.True(reader.Load(out server, out database, out user, out password, out windowsAuthentication, null));
			// A null name returns the main settings that ServerDb wrote, whose database is the
			// test database.
			Assert.Equal(ServerDb.Name, database);
		}

		[Fact]
		public void CommitSavesTheMainSettingsAndRegistersTheLogonUser()
		{
			// Prepare is called without Session because this test builds its own SKSession with no
			// logon name.
			ServerDb.Prepare();
			// Pointing the main settings elsewhere means only Commit can write the test database's
			// name back.
			ServerDb.UseSettings("NoSuchDatabase");
			try
			{
				SKSession session = new SKSession();
				LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig config = (LORRITOR.Sitekeeper.ManagedInterface.SKDBConfig)session.NewDBConfig();
				// The wizard's choice; the logon user is not yet known to the database.
				config.LogonUserName = "committer";
				config.ServerName = ServerDb.Server;
				config.DatabaseName = ServerDb.Name;
				config.UserName = ServerDb.User;
				config.Password = ServerDb.Password;
				config.WindowsAuthentication = false;
				config.Commit();

				string server, database, user, password;
				bool windowsAuthentication;
				// SKDBSettings("", true) reads the main settings, the same ones ServerDb.Scalar
				// connects through.
				Assert.True(new SKDBSettings("", true).Load(out server, out database, out user, out password, out windowsAuthentication, null));
				Assert.Equal(ServerDb.Server, server);
				Assert.Equal(ServerDb.Name, database);
				Assert.Equal(ServerDb.Password, password);
				// -1 would mean the logon name is unknown, so Commit must have added the user.
				Assert.NotEqual(-1, SKDB.GetUserIDFromLogonName("committer"));
				Assert.Equal(Database.SKDBVer_Current, config.DatabaseVersion);
			}
			finally
			{
				// Restores the test database even when an assertion fails, since the other tests
				// share these settings.
				ServerDb.UseSettings(ServerDb.Name);
			}
		}
	}
}
