using System.Data.SqlClient;
using BELMEDOR.Grouping.Data;

namespace BELMEDOR.Grouping{

	//----------------------------------
	// Event handler LoadEvent
	//----------------------------------
	public delegate	void LoadEvent(object sender, GroupEventArgs e);

	//----------------------------------
	// Event handler SaveEvent
	//----------------------------------
	public delegate	void SaveEvent(object sender, GroupEventArgs e);

	//----------------------------------
	// Event handler GroupContainerChangeEvent
	//----------------------------------
	/// <summary>
	/// Event delegate for event (data save) occurring on the same process.
	/// </summary>
	public delegate	void GroupContainerChangeEvent(object sender, GroupEventArgs e);

	//----------------------------------
	// Event handler GroupDataStoreChangeEvent
	//----------------------------------
	/// <summary>
	/// Event delegate for event (data change) occurring on the other process.
	/// </summary>
	public delegate	void GroupDataStoreChangeEvent(object sender, System.EventArgs e);
	
	//----------------------------------
	// Event handler MachineDataStoreChangeEvent
	//----------------------------------
	/// <summary>
	/// Event delegate for event (data change) occurring on the other process.
	/// </summary>
	public delegate	void MachineDataStoreChangeEvent(object sender, System.EventArgs e);
}
