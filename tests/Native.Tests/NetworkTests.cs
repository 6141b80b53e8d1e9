/*
 * Tests network neighborhood enumeration, named events shared across processes, and credential
 * checks through the managed wrappers; each test stands alone. The neighborhood test walks
 * networks, domains and servers, and checks that a walk once finished gives nothing when
 * enumerated again. The event test runs EventPulser.exe under mono, first as a listener that it
 * kills and then as a pulser, and starts its own listener before that pulse. The credential test
 * writes an accounts file, points SITEKEEPER_HOSTACCOUNTS at it, and clears the variable and
 * deletes the folder afterwards.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BELMEDOR.Net;
using BELMEDOR.Grouping.Share.Threading;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.SKDefs;
using Xunit;

namespace Native.Tests
{
	/// <summary>
	/// The Windows API stand-ins (mpr, netapi32, kernel32) and skhelper's named events through 002.
	/// </summary>
	public class NetworkTests
	{
		[Fact]
		public void NetworkNeighborhoodListsTheWorkgroupAndThisMachine()
		{
			string network = NetworkNeighborhood.GetWinNetwork();
			Assert.NotEqual("", network);
			Assert.Contains(network, NetworkNeighborhood.GetNetworks().ToArray());
			ArrayList domains = NetworkNeighborhood.GetDomains(network);
			Assert.Equal(new object[] { "WORKGROUP" }, domains.ToArray());

			ArrayList computers = new ArrayList();
			// Type 4 with a network and a domain asks for the servers of WORKGROUP; the same
			// object is enumerated twice below, so it is disposed only after both walks.
			NetworkNeighborhood servers = new NetworkNeighborhood(4, network, "WORKGROUP");
			foreach (NetHoodResource server in servers)
			{
				computers.Add(server.Name);
			}
			int count = computers.Count;
			// A finished walk, enumerated again, gives nothing more.
			foreach (NetHoodResource server in servers)
			{
				computers.Add(server.Name);
			}
			servers.Dispose();
			Assert.Equal(count, computers.Count);
			// The machine name is lowered before the check, so the walk is expected to give it in
			// lower case.
			Assert.Contains(Environment.MachineName.ToLower(), computers.ToArray());

			// Networks and domains (1 | 2) give no servers.
			ArrayList types = new ArrayList();
			NetworkNeighborhood netsAndDomains = new NetworkNeighborhood(3);
			foreach (NetHoodResource resource in netsAndDomains)
			{
				types.Add(resource.ResourceType);
			}
			netsAndDomains.Dispose();
			Assert.Equal(new object[] { ResourceTypeEnum.NETWORK, ResourceTypeEnum.DOMAIN }, types.ToArray());
		}

		// Also after a listener in another process was killed while it waited (a service stopped).
		[Fact]
		public void AnEventPulsedInAnotherProcessWakesTheListener()
		{
			string name = "native-tests-" + Process.GetCurrentProcess().Id;
			ProcessStartInfo listen = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EventPulser.exe") + "\" " + name + " listen");
			listen.UseShellExecute = false;
			listen.RedirectStandardOutput = true;
			Process killed = Process.Start(listen);
			// Reading this line waits until the child has created the event and started listening,
			// so the kill comes while it is waiting.
			Assert.Equal("listening", killed.StandardOutput.ReadLine());
			Thread.Sleep(300);
			killed.Kill();
			killed.WaitForExit();
			// Both pulses must still succeed after the listener's process died without a clean
			// shutdown.
			Assert.True(SystemEvent.Pulse(name));
			Assert.True(SystemEvent.Pulse(name));

			ManualResetEvent woken = new ManualResetEvent(false);
			SystemEvent listener = new SystemEvent(name, false);
			Assert.True(listener.Create());
			listener.Signal += delegate(object sender, SystemEventArgs e) { woken.Set(); };
			listener.StartListener();
			// The pause lets the listener begin waiting before the other process pulses.
			Thread.Sleep(300);

			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EventPulser.exe") + "\" " + name);
			start.UseShellExecute = false;
			Process pulser = Process.Start(start);
			Assert.True(pulser.WaitForExit(20000));
			Assert.Equal(0, pulser.ExitCode);

			Assert.True(woken.WaitOne(5000));
			listener.Dispose();
		}

		[Fact]
		public void CredentialsAndSharesAreCheckedAgainstTheHostsAccounts()
		{
			string folder = Path.Combine(Path.GetTempPath(), "sk-share-" + Process.GetCurrentProcess().Id);
			Directory.CreateDirectory(folder);
			string accounts = Path.Combine(folder, "hostaccounts");
			// One account line (domain and user, then a password that contains a space) and one
			// share line that maps Packages to this folder.
			File.WriteAllText(accounts, "account WORKGROUP\\installer inst pw\nshare Packages " + folder + "\n");
			Environment.SetEnvironmentVariable("SITEKEEPER_HOSTACCOUNTS", accounts);
			try
			{
				PermissionManager permissions = new PermissionManager("tester", 2);
				Assert.Equal(0u, permissions.ValidateCredential("WORKGROUP", "installer", "inst pw", CredentialType.Workgroup));
				// A wrong password and a domain the file does not list both give the same code,
				// 1326.
				Assert.Equal(1326u, permissions.ValidateCredential("WORKGROUP", "installer", "wrong", CredentialType.Workgroup));
				Assert.Equal(1326u, permissions.ValidateCredential("OTHERDOMAIN", "installer", "inst pw", CredentialType.Domain));

				string share = "\\\\" + Environment.MachineName + "\\Packages";
				Assert.Equal(0u, permissions.ValidateShareAccess(share, "WORKGROUP\\installer", "inst pw"));
				Assert.Equal(1326u, permissions.ValidateShareAccess(share, "WORKGROUP\\installer", "wrong"));
				// A share name the file does not list gives 67, a different code from a failed
				// login.
				Assert.Equal(67u, permissions.ValidateShareAccess("\\\\" + Environment.MachineName + "\\Missing", "WORKGROUP\\installer", "inst pw"));
			}
			finally
			{
				// The variable is cleared so that later code does not read a file that is deleted
				// next.
				Environment.SetEnvironmentVariable("SITEKEEPER_HOSTACCOUNTS", null);
				Directory.Delete(folder, true);
			}
		}
	}
}
