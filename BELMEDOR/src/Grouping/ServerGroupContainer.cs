/*
 * Lets callers address groups by ID and get results back as XML. It loads a subtree or the machine
 * table through MasterGroupContainer and returns writers sized by XML_BUFFER_TRANSFER_SIZE. It can
 * also hand out a GroupXmlLoader bound to the container's tree and tables.
 */
using System.Data.SqlClient;

using BELMEDOR.Grouping.Data;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Grouping {
	/// <summary>
	/// Summary description for ServerGroupContainer.
	/// </summary>
	public class ServerGroupContainer: MasterGroupContainer {
		private	const int			XML_BUFFER_TRANSFER_SIZE = 100000;

		public ServerGroupContainer() : this("Server") {}

		public ServerGroupContainer(string name): base(name) {}
		//--------------------------------------------------
		// Method implementing Load
		//--------------------------------------------------
		public virtual GroupXmlWriter Load(int groupID, bool loadMachines, bool refresh, LoadTypeEnum loadType){

			// An ID of 0 stands for the root parent.
			if (groupID == 0) {
				groupID = _rootParent.GroupID;
			}

			//------------------------------------
			// Find GroupEntry specified by groupID
			//------------------------------------
			GroupEntry	entry = (GroupEntry) Find(groupID, null);
			
			// Loading follows the same database and live rules as MasterGroupContainer.Load.
			Load(entry, loadMachines, refresh, loadType);

            //------------------------------------
			// Get GroupEntry sepcified by groupID
			//------------------------------------
			GroupXmlWriter	writer = new GroupTreeXmlWriter(entry, XML_BUFFER_TRANSFER_SIZE, 
															true, true, true, true);
			return writer;
		}
		//--------------------------------------------------
		// Method implementing LoadMachines
		//--------------------------------------------------
		public virtual MachineXmlWriter LoadMachines(int groupID){
			//------------------------------------
			// Load machine information
			//------------------------------------
			LoadMachines();
            
			// Loads machines from the database, then serializes the whole machine table.
			return new MachineXmlWriter(_machineTable, XML_BUFFER_TRANSFER_SIZE, false);
		}
		//--------------------------------------------------
		// Method returning a loader for the group XML
		//--------------------------------------------------
		public virtual GroupXmlLoader GetXmlLoader(){
			GroupXmlLoader	loader = new GroupXmlLoader(_rootParent, _groupTable, _machineTable);
			return loader;
		}
	}
}
