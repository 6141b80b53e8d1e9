using System;
using System.Data;
using BELMEDOR.Grouping;
using BELMEDOR.Grouping.Data;
using Xunit;

public class GroupDataSetTests
{
	// A machine group goes into the rows that are saved to the database, under the database's
	// column names, and comes back from them as a group with its machine and properties.
	[Fact]
	public void MachineGroupGoesToDatabaseRowsAndBack()
	{
		GroupDataSet data = new GroupDataSet(new MachineTable());
		GroupEntry servers = new GroupEntry(GroupTypeEnum.GROUPING, "Servers");
		GroupEntry entry = new GroupEntry(GroupTypeEnum.GROUPING, "srv01");
		entry.SetGroupType(GroupTypeEnum.MACHINE, true);
		Machine machine = new Machine(9, "srv01", "SITEKEEPER");
		machine.OSVersionInfo = "5.2 (3790)";
		machine.OSVersionMajor = 5;
		machine.OSServicePackDescription = "Service Pack 1";
		machine.EnabledFeatures = 1;
		entry.Machine = machine;
		servers.Add(entry);
		entry.SetString("owner", "lab", 1);
		data.AddUpdateGroup(entry);

		DataRow row = data.MachineDataTable.Rows.Find(9);
		Assert.Equal("SITEKEEPER", row["DomainName"]);
		Assert.Equal("5.2 (3790)", row["OSVerInfo"]);
		Assert.Equal("lab", data.PropertyDataTable.Rows.Find(new object[] { entry.GroupID, "G", "owner" })["PropValue"]);
		Assert.Equal(0, data.GroupTreeDataTable.Rows.Find(new object[] { servers.GroupID, entry.GroupID })["SeqNum"]);
		// A top-level group is stored under parent 0.
		data.AddUpdateGroup(servers);
		Assert.NotNull(data.GroupTreeDataTable.Rows.Find(new object[] { 0, servers.GroupID }));

		GroupEntry loaded = new GroupEntry(GroupTypeEnum.GROUPING, "Servers");
		GroupEntry copy = data.ConvertToGroup(entry.GroupID, loaded.GroupID, loaded);
		Assert.Equal(DataStateEnum.EXISTING, copy.DataState);
		Assert.Equal("lab", copy.GetString("owner"));
		Assert.NotSame(machine, copy.Machine);
		Assert.Equal("SITEKEEPER", copy.Machine.Domain);
		Assert.Equal(5, copy.Machine.OSVersionMajor);
		Assert.Equal("Service Pack 1", copy.Machine.OSServicePackDescription);
		Assert.Equal(1u, copy.EnabledFeatures);
	}
}
