/*
 * Exercises server objects made through an SKSession against the shared test database. Each test
 * saves an object, checks the stored row directly with ServerDb.Scalar, and often reloads it
 * through a fresh object to prove the round trip. Deletes are checked both where they succeed and
 * where they are refused. The "database" collection runs these tests one at a time with the other
 * classes that share the same database and settings store.
 */
using System;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.Share;
using LORRITOR.Sitekeeper.ManagedInterface;
using Xunit;

namespace Server.Tests
{
	/// <summary>
	/// The server objects that read and write their own tables.
	/// </summary>
	[Collection("database")]
	public class DataTests
	{
		[Fact]
		public void SoftwareAddedInTheConsoleIsSavedLoadedAndDeleted()
		{
			// ServerDb.Session() prepares the database once per process and returns a session for
			// the test logon.
			SKSession session = ServerDb.Session();
			SoftwareInstallInfo software = session.NewSoftwareInstallInfo(null);
			// NEW_SOFTWARE_ID marks the object as unsaved, so Save inserts a row and writes the
			// generated id back into SoftwareID.
			software.SoftwareID = SoftwareInstallInfo.NEW_SOFTWARE_ID;
			software.PublisherName = "Contoso";
			software.ProductName = "Contoso Viewer";
			software.VersionString = "2.1";
			software.InstallEXEName = "setup.exe";
			software.InstallCmdLine = "/quiet";
			software.SharePath = @"\\files\viewer";
			software.LogonTimeout = 90;
			software.InstallRebootRequired = true;
			software.Save();
			int id = software.SoftwareID;
			Assert.True(id > 0);
			// Added in the console: push-installable (listed for deployment) and deletable.
			int flags = Convert.ToInt32(ServerDb.Scalar("select Flags from Software where SoftwareID = @p0", id));
			// The comparison is exact, so any extra bit Save set would fail it;
			// UninstallRebootRequired was never set and stays out of Flags.
			Assert.Equal((int)(SK_SW_FLAG.MODIFIABLE | SK_SW_FLAG.INSTALL_REBOOT_REQUIRED), flags);

			// A second object with only the id set proves that Load reads from the table, not from
			// the instance that saved.
			SoftwareInstallInfo loaded = session.NewSoftwareInstallInfo(null);
			loaded.SoftwareID = id;
			loaded.Load();
			Assert.Equal("Contoso", loaded.PublisherName);
			Assert.Equal("setup.exe", loaded.InstallEXEName);
			Assert.Equal("/quiet", loaded.InstallCmdLine);
			Assert.Equal(@"\\files\viewer", loaded.SharePath);
			Assert.Equal(90, loaded.LogonTimeout);
			Assert.True(loaded.InstallRebootRequired);
			Assert.False(loaded.UninstallRebootRequired);

			loaded.DeleteSoftware();
			Assert.Equal(0, Convert.ToInt32(ServerDb.Scalar("select count(*) from Software where SoftwareID = @p0", id)));
		}

		/// <summary>
		/// Flags are overwritten with DELETABLE alone, which drops the MODIFIABLE bit Save wrote;
		/// DeleteSoftware then throws and the row remains.
		/// </summary>
		[Fact]
		public void SoftwareFoundByInventoryCannotBeDeleted()
		{
			SKSession session = ServerDb.Session();
			SoftwareInstallInfo software = session.NewSoftwareInstallInfo(null);
			software.SoftwareID = SoftwareInstallInfo.NEW_SOFTWARE_ID;
			software.PublisherName = "Fabrikam";
			software.ProductName = "Scanned Tool";
			software.VersionString = "1.0";
			software.Save();
			ServerDb.Scalar("update Software set Flags = @p0 where SoftwareID = @p1", (int)SK_SW_FLAG.DELETABLE, software.SoftwareID);

			Assert.Throws<SKException>(delegate { software.DeleteSoftware(); });
			// A count of 1 shows the refusal happens before any row is removed.
			Assert.Equal(1, Convert.ToInt32(ServerDb.Scalar("select count(*) from Software where SoftwareID = @p0", software.SoftwareID)));
		}

		[Fact]
		public void SoftwareGroupIsSavedLoadedAndOnlyDeletedWhenEmpty()
		{
			SKSession session = ServerDb.Session();
			SoftwareGroup group = session.NewSoftwareGroup(null);
			// An id of -1 makes Save insert; the generated id is read back afterwards.
			group.SoftwareGroupID = -1;
			group.Publisher = "Contoso";
			group.Name = "Contoso Office";
			group.Save();
			int id = group.SoftwareGroupID;
			Assert.True(id > 0);

			SoftwareGroup loaded = session.NewSoftwareGroup(null);
			loaded.SoftwareGroupID = id;
			loaded.Load();
			Assert.Equal("Contoso Office", loaded.Name);
			Assert.Equal("Contoso", loaded.Publisher);

			SoftwareInstallInfo member = session.NewSoftwareInstallInfo(null);
			member.SoftwareID = SoftwareInstallInfo.NEW_SOFTWARE_ID;
			member.PublisherName = "Contoso";
			member.ProductName = "Contoso Writer";
			member.VersionString = "3";
			member.Save();
			// Membership is written straight into Software.SoftwareGroupID, so the group now has
			// one member and Delete must refuse.
			ServerDb.Scalar("update Software set SoftwareGroupID = @p0 where SoftwareID = @p1", id, member.SoftwareID);
			Assert.Throws<SKException>(delegate { loaded.Delete(); });

			// Deleting the only member empties the group, so the second Delete succeeds, and the
			// count of 0 confirms it.
			member.DeleteSoftware();
			loaded.Delete();
			Assert.Equal(0, Convert.ToInt32(ServerDb.Scalar("select count(*) from SoftwareGroup where SoftwareGroupID = @p0", id)));
		}

		[Fact]
		public void UserInfoIsSavedForTheLogonUser()
		{
			SKSession session = ServerDb.Session();
			// NewUserInfo(null) works on the record of the session's logon user; no id is set
			// before Save.
			UserInfo info = session.NewUserInfo(null);
			info.FullName = "Pat Tester";
			info.CompanyName = "Contoso";
			info.Save();
			// The second Save must update the same record, since the fresh object below reads the
			// changed company name.
			info.CompanyName = "Contoso Ltd";
			info.Save();

			// No Load call is made, so the values must already be filled in for the logon user
			// when the object is created.
			UserInfo loaded = session.NewUserInfo(null);
			Assert.Equal("Pat Tester", loaded.FullName);
			Assert.Equal("Contoso Ltd", loaded.CompanyName);
		}

		[Fact]
		public void LicenseRecordIsSavedAndDeleted()
		{
			SKSession session = ServerDb.Session();
			LicenseManager license = session.NewLicenseManager(null);
			license.SoftwareGroupId = 5;
			license.NumberOfLicenses = 25;
			license.Licensee = "Contoso";
			license.SerialNumber = "SN-1";
			license.PurchaseDate = new DateTime(2024, 5, 6);
			license.Save();
			// Save assigns LicenseId on the first insert.
			int id = license.LicenseId;
			Assert.True(id > 0);
			Assert.Equal(25, Convert.ToInt32(ServerDb.Scalar("select NumberOfLicenses from Licenses where LicenseID = @p0", id)));

			// Saving again updates in place: the id is unchanged and the stored count becomes 30
			// rather than a second row appearing.
			license.NumberOfLicenses = 30;
			license.Save();
			Assert.Equal(id, license.LicenseId);
			Assert.Equal(30, Convert.ToInt32(ServerDb.Scalar("select NumberOfLicenses from Licenses where LicenseID = @p0", id)));

			license.Delete();
			Assert.Equal(0, Convert.ToInt32(ServerDb.Scalar("select count(*) from Licenses where LicenseID = @p0", id)));
		}

		[Fact]
		public void DomainCredentialIsSavedAndItsTypeChanged()
		{
			SKSession session = ServerDb.Session();
			// The machine's enabled features value is 2 and its domain is BRANCH, which gives the
			// permission manager built below a BRANCH entry.
			ServerDb.AddMachine(ServerDb.AddGroup("Branch"), "BRANCH", "PC-BRANCH", 2);

			LORRITOR.Sitekeeper.SKAPI.PermissionManager permissions = session.NewPermissionManager(2);
			// Credentials is keyed by domain name; the entry exists before anything is saved, has
			// no permission set, and NeedUpdatePermission reports true.
			Credential credential = permissions.Credentials["BRANCH"];
			Assert.False(credential.HasPermissionSet());
			Assert.True(permissions.NeedUpdatePermission());
			credential.UserName = "pushadmin";
			credential.Password = "pw";
			credential.Type = CredentialType.Domain;
			permissions.Save();

			// Rebuilding the manager reads the saved state back from the database instead of
			// reusing the edited objects.
			permissions = session.NewPermissionManager(2);
			credential = permissions.Credentials["BRANCH"];
			Assert.True(credential.HasPermissionSet());
			Assert.Equal("pushadmin", credential.UserName);
			Assert.Equal(CredentialType.Domain, credential.Type);
			// A type change alone updates the stored credential, not another user's for the domain.
			ServerDb.Scalar("insert into SKUser (LogonName) values ('otheruser'); "
				+ "insert into Credential (UserID, DomainName, UserName, Flags) values (scope_identity(), 'BRANCH', 'otheradmin', @p0)", (int)CredentialType.Domain);
			// Only Type changes here, while another user holds a Domain credential for the same
			// domain.
			credential.Type = CredentialType.Workgroup;
			permissions.Save();

			Assert.Equal(CredentialType.Workgroup, session.NewPermissionManager(2).Credentials["BRANCH"].Type);
			// The other user's row still has the Domain type, so the save touched only this
			// logon's credential.
			Assert.Equal((int)CredentialType.Domain, Convert.ToInt32(ServerDb.Scalar("select c.Flags from Credential c, SKUser u where c.UserID = u.UserID and u.LogonName = 'otheruser'")));
		}

		[Fact]
		public void ImportedInventoryShowsInTheSoftwareReportOfItsMachine()
		{
			SKSession session = ServerDb.Session();
			int desk = ServerDb.AddGroup("Desk");
			// Only PC-DESK is placed in the Desk group; PC-HALL in the import belongs to no group
			// created here.
			ServerDb.AddMachine(desk, "CORP", "PC-DESK", 1);
			SKHelper helper = session.NewSKHelper();
			// The import holds two machines: PC-DESK with two programs, and PC-HALL with a copy of
			// the first of them.
			helper.ImportDataFile("<Report><M><mn>PC-DESK</mn><dn>CORP</dn>"
				+ "<P><pn>Paint</pn><fn>Paint 3</fn><pb>Fabrikam</pb><v>3.0</v></P><P><pn>Notes</pn><fn>Notes</fn><pb>Fabrikam</pb><v>1.2</v></P></M>"
				+ "<M><mn>PC-HALL</mn><dn>CORP</dn><P><pn>Paint</pn><fn>Paint 3</fn><pb>Fabrikam</pb><v>3.0</v></P></M></Report>");

			// The Desk group's report lists only PC-DESK's two programs, in the order they were
			// imported.
			System.Xml.XmlNodeList programs = ServerDb.ReadReport(session.NewSoftwareInventoryByMachine(desk, 1, null, null)).SelectNodes("Report/M/P");
			Assert.Equal(2, programs.Count);
			Assert.Equal("Paint", programs[0].SelectSingleNode("pn").InnerText);
			Assert.Equal("Notes", programs[1].SelectSingleNode("pn").InnerText);

			// License Compliance: each program in the group of its publisher and name, one licence used per machine.
			System.Xml.XmlDocument compliance = ServerDb.ReadReport(session.NewLicenseCompliance(0, null, null));
			System.Xml.XmlNode paint = compliance.SelectSingleNode("Report/G[pb='Fabrikam' and n='Paint']");
			Assert.Equal("Paint 3", paint.SelectSingleNode("P/pe/fn").InnerText);
			// Paint is counted as 2 because both imported machines have it, including PC-HALL
			// outside the Desk group; Notes is on PC-DESK only, so it is counted as 1.
			Assert.Equal("2", paint.SelectSingleNode("lu").InnerText);
			Assert.Equal("1", compliance.SelectSingleNode("Report/G[pb='Fabrikam' and n='Notes']/lu").InnerText);
		}

		[Fact]
		public void HistoryIsDeletedByIdAndIdZeroIsRefused()
		{
			SKSession session = ServerDb.Session();
			// The row is inserted directly, and its id comes back through scope_identity cast to
			// int.
			int id = Convert.ToInt32(ServerDb.Scalar("insert into History (HistoryName, TargetID, ScanDateTime) values (@p0, 0, @p1); select cast(scope_identity() as int)", "Old scan", DateTime.Now));
			HistoryManager history = session.NewHistoryManager(null);
			history.DeleteHistory(id);
			Assert.Equal(0, Convert.ToInt32(ServerDb.Scalar("select count(*) from History where HistoryID = @p0", id)));

			// The current scan (0) is never deleted.
			Assert.Throws<SKException>(delegate { history.DeleteHistory(0); });
		}
	}
}
