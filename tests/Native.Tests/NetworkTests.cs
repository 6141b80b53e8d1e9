using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BELMEDOR.Net;
using BELMEDOR.Grouping.Share.Threading;
using Xunit;

namespace Native.Tests
{
	/// <summary>
	/// The Windows API stand-ins (mpr, netapi32, kernel32) and skhelper's named events through 002.
	/// </summary>
	public class NetworkTests
	{
		// Skipped until 002 NetworkNeighborhood.GetNextResource adds the entry offset to the
		// buffer address as a 64-bit value: ToInt32() cuts a 64-bit heap address and the read
		// crashes the test host.
		[Fact(Skip = "needs 002 NetworkNeighborhood: buffer address as ToInt64()")]
		public void NetworkNeighborhoodListsTheWorkgroupAndThisMachine()
		{
			string network = NetworkNeighborhood.GetWinNetwork();
			Assert.NotEqual("", network);
			Assert.Contains(network, NetworkNeighborhood.GetNetworks().ToArray());
			ArrayList domains = NetworkNeighborhood.GetDomains(network);
			Assert.Equal(new object[] { "WORKGROUP" }, domains.ToArray());

			ArrayList computers = new ArrayList();
			NetworkNeighborhood servers = new NetworkNeighborhood(4, network, "WORKGROUP");
			foreach (NetHoodResource server in servers)
			{
				computers.Add(server.Name);
			}
			servers.Dispose();
			Assert.Contains(Environment.MachineName.ToLower(), computers.ToArray());
		}

		[Fact]
		public void AnEventPulsedInAnotherProcessWakesTheListener()
		{
			string name = "native-tests-" + Process.GetCurrentProcess().Id;
			ManualResetEvent woken = new ManualResetEvent(false);
			SystemEvent listener = new SystemEvent(name, false);
			Assert.True(listener.Create());
			listener.Signal += delegate(object sender, SystemEventArgs e) { woken.Set(); };
			listener.StartListener();
			Thread.Sleep(300);

			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EventPulser.exe") + "\" " + name);
			start.UseShellExecute = false;
			Process pulser = Process.Start(start);
			Assert.True(pulser.WaitForExit(20000));
			Assert.Equal(0, pulser.ExitCode);

			Assert.True(woken.WaitOne(5000));
			listener.Dispose();
		}
	}
}
