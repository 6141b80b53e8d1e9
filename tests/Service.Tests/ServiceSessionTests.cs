/*
 * Runs the service process under mono-service and talks to it over remoting as the console does.
 * The fixture starts the service, waits until port 18085 accepts connections, then starts a client
 * and gets a remote SKSession. One fixture serves every test in the class and stops the client and
 * the process afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using BELMEDOR.CommHandler;
using LORRITOR.Sitekeeper.SKAPI;
using LORRITOR.Sitekeeper.ManagedInterface;
using Xunit;

// The service started as its start command starts it, and a client made as the console makes it.
public class ServiceFixture : IDisposable
{
	public Process Service;
	public CommHandlerClient Client;
	public SKSession Session;

	public ServiceFixture()
	{
		// Prepare runs first so the database exists and MONO_REGISTRY_PATH, which the child
		// process inherits, points at this run's settings store.
		Server.Tests.ServerDb.Prepare();
		string bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ServiceFixture).Assembly.Location), "../../../bin"));
		string lockFile = Path.Combine(Path.GetTempPath(), "sk-service-test.lock");
		// A leftover lock file is removed before it is handed to mono-service through -l.
		File.Delete(lockFile);
		ProcessStartInfo info = new ProcessStartInfo("mono-service", "--debug -l:\"" + lockFile + "\" LORRITOR.Sitekeeper.SKeeper.exe");
		info.WorkingDirectory = bin;
		info.UseShellExecute = false;
		Service = Process.Start(info);
		// Waits up to about 20 seconds for the port; if it never opens, the client start below
		// fails.
		for (int i = 0; i < 100 && !Listening(); i++)
			Thread.Sleep(200);

		try
		{
			Client = new CommHandlerClient();
			Client.SetEnableSecurity(false);
			Client.SetConfigFile("Server Network Address");
			Client.Start();
			Session = (SKSession)Client.GetSessionObject(typeof(SKSession), true);
		}
		catch
		{
			// Kills the started service before rethrowing, so a failed setup leaves no process
			// running.
			Service.Kill();
			throw;
		}
	}

	static bool Listening()
	{
		// Connects and closes at once as a probe; a SocketException means nothing is listening
		// yet.
		try { new TcpClient("127.0.0.1", 18085).Close(); return true; }
		catch (SocketException) { return false; }
	}

	public void Dispose()
	{
		Client.Stop();
		// kill without a signal option sends SIGTERM, and the wait allows up to 10 seconds for the
		// service to stop.
		Process.Start("kill", Service.Id.ToString()).WaitForExit();
		Service.WaitForExit(10000);
	}
}

public class ServiceSessionTests : IClassFixture<ServiceFixture>
{
	ServiceFixture _fixture;

	public ServiceSessionTests(ServiceFixture fixture)
	{
		_fixture = fixture;
	}

	[Fact]
	public void SessionCreatesServerObjects()
	{
		SKSession session = _fixture.Session;
		Assert.True(System.Runtime.Remoting.RemotingServices.IsTransparentProxy(session));
		// The session's user is the caller's identity, taken on the service side from the
		// connecting client.
		Assert.Equal(System.Security.Principal.WindowsIdentity.GetCurrent().Name, session.UserName);

		SKSystemStatus status = session.NewSystemStatus();
		Assert.True(System.Runtime.Remoting.RemotingServices.IsTransparentProxy(status));
		bool configured = status.DatabaseConfigured;

		Assert.NotNull(session.NewSoftwareList(true));
		Assert.NotNull(session.NewJobScheduler());
		session.KeepAlive();
	}
}
