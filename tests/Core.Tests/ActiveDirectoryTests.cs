using System;
using System.Diagnostics;
using System.IO;
using BELMEDOR.Grouping;
using Xunit;

// The directory is the slapd stand-in of stubs/ldap on 127.0.0.1:3890 (the test's App.config names it).
public class ActiveDirectoryTests
{
	static readonly string StartScript = Path.GetFullPath(Path.Combine(
		Path.GetDirectoryName(new Uri(typeof(ActiveDirectoryTests).Assembly.CodeBase).LocalPath), "../../../stubs/ldap/start.sh"));
	const string PidFile = "/tmp/sitekeeper-ldap/slapd.pid";

	// Starts the stand-in unless it runs already (.ci/run starts it before the tests).
	public ActiveDirectoryTests()
	{
		Process start = Process.Start("sh", StartScript);
		start.WaitForExit();
		Assert.Equal(0, start.ExitCode);
	}

	// The domain's tree comes from the directory: OU, Computers container, group; computers with
	// their OS details; the group's members, none for a group without members.
	[Fact]
	public void DomainTreeLoadsComputersAndGroupMembers()
	{
		MasterGroupContainer container = new MasterGroupContainer();
		Assert.True(container.IsADAvailable());
		GroupEntry ad = container.AddActiveDirectory();
		// The forest's DNS application partition is no domain tree.
		Assert.Equal(1, ad.Children.Count);
		GroupEntry domain = ad.GetChild("sitekeeper");
		Assert.Equal("sitekeeper.test", domain.GetString("domain"));
		Assert.Equal(3, container.LoadLive(domain, true));

		GroupEntry computers = domain.GetChild("Computers");
		Assert.Equal((int)ADTypeEnum.AD_CN, computers.SubType);
		GroupEntry servers = domain.GetChild("Servers");
		Assert.Equal((int)ADTypeEnum.AD_OU, servers.SubType);
		container.LoadLive(servers, true);
		Assert.Equal(0, container.LoadLive(servers.GetChild("Empty Group"), true));
		Assert.Equal(1, container.LoadLive(computers, true));
		GroupEntry ws01 = computers.GetChild("WS01");
		Machine machine = ws01.Machine;
		Assert.Equal("sitekeeper", machine.Domain);
		Assert.Equal("ws01.sitekeeper.test", machine.DnsHostName);

		ActiveDirectoryLoader.SetMachineInfo(ws01, machine);
		Assert.Equal(0, machine.Status);
		Assert.Equal(5, machine.OSVersionMajor);
		Assert.Equal(1, machine.OSVersionMinor);
		Assert.Equal(2600, machine.OSVersionBuild);
		Assert.Equal(2, machine.OSServicePack);

		GroupEntry group = domain.GetChild("Inventory Machines");
		Assert.Equal((int)ADTypeEnum.AD_GROUP, group.SubType);
		Assert.Equal(2, container.LoadLive(group, true));
		Assert.Same(machine, group.GetChild("WS01").Machine);
		Assert.True(group.GetChild("SRV01").IsGroupType(GroupTypeEnum.MACHINE));
	}

	// Active Directory is offered only while the directory answers.
	[Fact]
	public void AvailableOnlyWhileDirectoryAnswers()
	{
		MasterGroupContainer container = new MasterGroupContainer();
		Assert.True(container.IsADAvailable());
		Process.Start("sh", "-c \"kill $(cat " + PidFile + "); while [ -e " + PidFile + " ]; do sleep 0.1; done\"").WaitForExit();
		try
		{
			Assert.False(container.IsADAvailable());
		}
		finally
		{
			Process.Start("sh", StartScript).WaitForExit();
		}
		Assert.True(container.IsADAvailable());
	}
}
