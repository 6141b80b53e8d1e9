using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using BELMEDOR.Net;
using BELMEDOR.Grouping;
using Xunit;

public class IPScanTests
{
	// A range on loopback is pinged over raw ICMP; each host that answers becomes a machine.
	[Fact]
	public void ScanOfLoopbackRangeGivesMachines()
	{
		MasterGroupContainer container = new MasterGroupContainer();
		GroupEntry root = container.AddIPNetwork("WORKGROUP", false, "127.0.0.1", "127.0.0.3");
		GroupEntry range = root.Children.Get(0);
		Assert.Equal("127.0.0.1 To 127.0.0.3 (WORKGROUP)", range.Name);

		Assert.Equal(3, container.LoadLive(range, true));
		foreach (GroupEntry entry in range.Children)
		{
			Assert.True(entry.IsGroupType(GroupTypeEnum.MACHINE));
			Assert.Equal("WORKGROUP", entry.Machine.Domain);
			Assert.True(entry.Machine.IsState(MachineStateEnum.MACHINE_FROM_NETHOOD));
		}
		Assert.NotNull(range.GetChild("127.0.0.2"));
		Assert.True(container.IsIPNetworkAvailable());
	}

	// With a netmask the network and broadcast addresses are left out of the scan.
	[Fact]
	public void NetmaskScanSkipsNetworkAndBroadcast()
	{
		IPScanLoader loader = new IPScanLoader("WORKGROUP", "127.0.0.0", "255.255.255.252", true);
		loader.SetMachineTable(new MachineTable());
		GroupEntry range = loader.CreateRoot();
		Assert.Equal("Y", range.GetString("netmask"));
		Assert.Equal(2, loader.LoadLive(range));
		Assert.NotNull(range.GetChild("127.0.0.2"));
		Assert.Null(range.GetChild("127.0.0.3"));
	}

	// A network that does not fit its netmask is refused; the error keeps its code when it is
	// serialized, as it is when it crosses remoting to the console.
	[Fact]
	public void NetworkOutsideNetmaskIsRefused()
	{
		IPNetScanException e = Assert.Throws<IPNetScanException>(delegate { new IPNetworkScan("127.0.0.1", "255.255.255.0", true); });
		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, e);
		stream.Position = 0;
		IPNetScanException copy = (IPNetScanException)new BinaryFormatter().Deserialize(stream);
		Assert.Contains("INVALID_NETMASK_FOR_NETWORK (0x", copy.ToString());
		Assert.Equal("127.0.0.1:255.255.255.0", copy.Message);
	}
}
