using System;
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
}
