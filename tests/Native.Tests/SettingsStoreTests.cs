/*
 * Exercises the native settings and helper calls on the store that NativeStore points at this
 * run's folder. It covers database settings saved under two key names, password encryption bound
 * to a user name, the registry values CreateKeys writes, and the install path.
 */
using System;
using Microsoft.Win32;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.SKDefs;
using Xunit;

namespace Native.Tests
{
	/// <summary>
	/// SKDB.dll and SKHelper.dll through LORRITOR.Sitekeeper.ManagedInterface: the settings store, per-user encryption, the keys.
	/// </summary>
	public class SettingsStoreTests
	{
		public SettingsStoreTests()
		{
			NativeStore.Use();
		}

		[Fact]
		public void DatabaseSettingsAreKeptPerKeyName()
		{
			// The password mixes non-ASCII, quote, angle-bracket and dollar characters and must
			// come back unchanged; the second key name holds other values, so the read shows that
			// one key does not overwrite the other.
			Assert.Equal(0u, SKDB.SetDatabaseSettings("db-host,1433", "SKDatabase", "sa", "pä$$ \"w<rd>", true, "settings test"));
			Assert.Equal(0u, SKDB.SetDatabaseSettings("other-host", "OtherDB", "someone", "", false, "settings test 2"));

			string server, database, user, password;
			bool windowsAuthentication;
			Assert.Equal(0u, SKDB.GetDatabaseSettings(out server, out database, out user, out password, out windowsAuthentication, "settings test"));
			Assert.Equal("db-host,1433", server);
			Assert.Equal("SKDatabase", database);
			Assert.Equal("sa", user);
			Assert.Equal("pä$$ \"w<rd>", password);
			Assert.True(windowsAuthentication);

			// A key never set is reported missing, and the outputs stay empty.
			Assert.NotEqual(0u, SKDB.GetDatabaseSettings(out server, out database, out user, out password, out windowsAuthentication, "never set"));
			Assert.Equal("", server);
		}

		[Fact]
		public void PasswordsAreEncryptedPerUser()
		{
			string encrypted = SKDB.EncryptPasswordStr("alice", "s3cret wörd");
			Assert.NotEqual("", encrypted);
			Assert.DoesNotContain("s3cret", encrypted);
			Assert.Equal("s3cret wörd", SKDB.DecryptPasswordStr("alice", encrypted));
			// The upper-cased user name also decrypts, so the user name is matched without regard
			// to case.
			Assert.Equal("s3cret wörd", SKDB.DecryptPasswordStr("ALICE", encrypted));
			// Another user's key does not open it.
			Assert.NotEqual("s3cret wörd", SKDB.DecryptPasswordStr("bob", encrypted));
		}

		[Fact]
		public void CreateKeysWritesTheValuesTheConsoleReads()
		{
			Assert.Equal(0u, SKHelper.CreateKeys());

			RegistryKey key = Registry.LocalMachine.OpenSubKey(RegKey.Sitekeeper, false);
			Assert.NotNull(key);
			// The cast needs the value stored as a 32-bit integer.
			Assert.Equal(1, (int)key.GetValue(RegKey.ServerID));
			key.Close();
			Assert.True(new SKUserConfig("tester").ShowDiagnosticPopup);
		}

		[Fact]
		public void InstallPathIsTheParentOfTheLibraryFolder()
		{
			string libraryFolder = System.IO.Path.GetDirectoryName(typeof(SKDB).Assembly.Location);
			// The install path is one folder above the folder holding the SKDB assembly.
			Assert.Equal(System.IO.Path.GetDirectoryName(libraryFolder), SKDB.GetInstallPath());
		}
	}
}
