using System;
using System.Collections;
using BELMEDOR.Grouping;
using Xunit;

public class GroupTreeTests
{
	MasterGroupContainer container = new MasterGroupContainer();
	GroupEntry groups, servers, lab;
	Machine alpha;

	public GroupTreeTests()
	{
		groups = container.AddGrouping();
		servers = container.NewGroup("Servers", groups);
		lab = container.NewGroup("Lab", groups);
		servers.SetString("location", "Room 2");
		alpha = new Machine(7, "alpha", "WORKGROUP");
		alpha.AssociatedFeatures = 2;
		alpha.EnabledFeatures = 2;
		alpha.OrigEnabledFeatures = 2;
		AddMachine(servers, alpha);
		AddMachine(lab, alpha);
		for (int i = 0; i < 15; i++)
			AddMachine(lab, new Machine(100 + i, "host" + i, "WORKGROUP"));
	}

	// A machine stands in a group as an entry of type MACHINE, as the database load gives it.
	static GroupEntry AddMachine(GroupEntry parent, Machine machine)
	{
		GroupEntry entry = new GroupEntry(GroupTypeEnum.GROUPING, machine.Name);
		entry.SetGroupType(GroupTypeEnum.MACHINE, true);
		entry.SetGroupState(GroupStateEnum.ORIGIN_DATABASE, true);
		entry.Machine = machine;
		machine.AddGroup(entry);
		parent.Add(entry);
		return entry;
	}

	// The tree goes out as XML chunks (as the server container sends it) and is rebuilt in another container.
	[Fact]
	public void TreeWrittenToXmlChunksLoadsBack()
	{
		ArrayList chunks = new ArrayList();
		GroupTreeXmlWriter writer = new GroupTreeXmlWriter(groups, 4096, true, true, true, true);
		foreach (string chunk in writer)
			chunks.Add(chunk);
		Assert.True(chunks.Count > 1);
		Assert.Equal(20, writer.ProcessedCount());

		MasterGroupContainer copy = new MasterGroupContainer();
		foreach (string chunk in chunks)
			copy.Load(chunk);

		GroupEntry root = copy.GetRootEntry(GroupTypeEnum.GROUPING);
		Assert.Equal("My Groups", root.Name);
		GroupEntry copyServers = root.GetChild("Servers");
		Assert.Equal("Room 2", copyServers.GetString("location"));
		Assert.Equal(16, root.GetChild("Lab").Children.Count);

		Machine machine = copyServers.GetChild("alpha").Machine;
		Assert.NotSame(alpha, machine);
		Assert.Same(machine, root.GetChild("Lab").GetChild("alpha").Machine);
		Assert.Equal(2, machine.GetGroups().Count);
		Assert.Equal("WORKGROUP", machine.Domain);
		Assert.Equal(2u, machine.AssociatedFeatures);
		Assert.Equal(2u, machine.OrigEnabledFeatures);
	}

	// Selecting a group selects every machine below it; the tri-state follows the machines.
	[Fact]
	public void SelectAndUnselectGiveTriState()
	{
		container.SetSelected(groups, 1, true);
		Assert.Equal(TriStateEnum.ALL, container.IsAnySelected(groups, 1, GroupSourceEnum.ALL));
		container.SetSelected(servers, 1, false);
		Assert.Equal(TriStateEnum.SOME, container.IsAnySelected(groups, 1, GroupSourceEnum.ALL));
		Assert.Equal(TriStateEnum.NONE, container.IsAnySelected(servers, 1, GroupSourceEnum.ALL));
		Assert.Equal(TriStateEnum.NONE, container.IsAnySelected(groups, 2, GroupSourceEnum.ALL));
	}

	// A feature set on a machine shows in every group that holds it; it is not taken off while another
	// group still holds the machine, unless forced.
	[Fact]
	public void FeatureStaysWhileMachineInAnotherGroupUnlessForced()
	{
		GroupEntry inLab = lab.GetChild("alpha");
		Assert.True(container.SetForSave(servers, 1, true, false));
		Assert.Equal(3u, alpha.EnabledFeatures);
		Assert.Equal(3u, inLab.EnabledFeatures);
		Assert.True(container.IsSetForSave(inLab, 1));
		Assert.False(container.IsAlreadyLicensed(inLab, 1));
		Assert.True(container.IsAlreadyLicensed(inLab, 2));

		Assert.False(container.SetForSave(servers, 1, false, false));
		Assert.True(container.IsEnabledFeature(inLab, 1));

		Assert.True(container.SetForSave(servers, 1, false, true));
		Assert.False(container.IsEnabledFeature(inLab, 1));
		Assert.Equal(2u, alpha.AssociatedFeatures);
		Assert.False(container.IsSetForSave(servers, 1));
	}
}
