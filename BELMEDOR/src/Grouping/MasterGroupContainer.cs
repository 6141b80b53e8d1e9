/*
 * Keeps the group tree in step with a SQL Server database through a GroupDataSet and its adapter.
 * Load decides whether database and live loading are needed, then LoadFromDatabase fills the data
 * set in a read-committed transaction and UpdateGroupTree merges its GroupTree rows into
 * GroupEntry nodes. Save walks the tree children-first, pushes groups marked SAVE into the data
 * set, deletes emptied ones, and writes everything in one transaction. Every database method
 * shares one connection, holds _loadLock while it is open, and returns early when SetDataSource
 * has not supplied a connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using BELMEDOR.Grouping.Data;
using BELMEDOR.Grouping.Exception;
using BELMEDOR.Grouping.Share.Threading;
using BELMEDOR.Net;
using BELMEDOR.Share;
using BELMEDOR.Share.Data;
using BELMEDOR.WinAPI;

namespace BELMEDOR.Grouping {
	/// <summary>
	/// Summary description for MasterGroupContainer.
	/// </summary>
	public class MasterGroupContainer: BaseGroupContainer { 
		/// <summary>
		/// Built over the base class's machine table in the constructor; holds the group and
		/// group-tree rows that UpdateGroupTree and UpdateDataSet work from.
		/// </summary>
		private GroupDataSet	mGroupDataSet;
		/// <summary>
		/// Created by SetDataSource, or by SaveToDatabase if still missing; it receives each
		/// transaction through SetTransaction before loading or saving.
		/// </summary>
		private GroupDataSetAdapter	mGroupDataSetAdapter;

		/// <summary>
		/// Opened and closed around each load or save rather than held open between calls.
		/// </summary>
		private SqlConnection	mSqlConnection;

		public MasterGroupContainer() : this("Master") {}

		/// <summary>
		/// Held from Open to Close of the connection, so only one load or save at a time uses
		/// mSqlConnection within this container.
		/// </summary>
		private object	_loadLock = new Object();

		public MasterGroupContainer(string name): base(name) {
			mGroupDataSet = new GroupDataSet(_machineTable);
		}
		//---------------------------------
		// Method implements GroupContainer
		//---------------------------------
		public override void Close(){
			base.Close();
			// Drops cached rows so a later load starts from an empty data set.
			mGroupDataSet.Clear();
		}
		//---------------------------------
		// Method implements GroupContainer
		//---------------------------------
		public override void Load(GroupEntry entry, bool loadMachines, bool refresh, LoadTypeEnum loadType){
			// With LOAD_ALL (3) both flags are true; with LOAD_FROM_DATASTORE (1) only
			// fromDatabase is true.
			bool	fromDatabase		= ((int)loadType & (int)LoadTypeEnum.LOAD_FROM_DATASTORE) > 0 ? true : false;
			bool	fromLive			= ((int)loadType & (int)LoadTypeEnum.LOAD_LIVE) > 0 ? true : false;
			bool	fromDatabaseNeeded	= false;
			bool	fromLiveNeeded		= false;
			//-------------------------------------------
			// Get which data store is needed for loading
			//-------------------------------------------
			if (entry == null){
				fromDatabaseNeeded = true;
				fromLiveNeeded = true;
			}
			else{
				// Machine entries have no child groups, so loading stops here.
				if (entry.IsGroupType(GroupTypeEnum.MACHINE)){
					return;
				}

				// The database is needed on refresh, when children never came from it, or when
				// machines are asked for but not yet loaded. For example, refresh=false, children
				// loaded, loadMachines=true and machines not loaded gives true.
				fromDatabaseNeeded = refresh || ! entry.IsGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_DB)
							|| (loadMachines && ! entry.IsGroupState(GroupStateEnum.MACHINES_LOADED_DB));

				// The live check ignores loadMachines; only refresh or unloaded live children
				// trigger it.
				fromLiveNeeded = refresh || ! entry.IsGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_LIVE);
			}
			//-------------------------------------------
			// Load groups
			//-------------------------------------------
			if (fromDatabase && fromDatabaseNeeded){
				// The database pass runs first; AfterLoad follows only a live load.
				LoadFromDatabase(entry, loadMachines, refresh);
			}

			if (fromLive && fromLiveNeeded){
				LoadLive(entry, refresh);

				AfterLoad(entry);
			}
		}
		//---------------------------
		// Method loading the machines
		//---------------------------
		public override void LoadMachines(){
			// Machines come only from the database here; no live source is consulted.
			LoadMachinesFromDatabase();
		}
		//--------------------------------------------------
		// Method implementing to load machines from Database
		//--------------------------------------------------
		public virtual void LoadMachinesFromDatabase(){

			// Without a data source this is a silent no-op.
			if (mSqlConnection == null) return;

			SqlConnection	tConn = mSqlConnection;
			SqlTransaction	tTrans = null;

			// The lock is taken before Open. A failed Open releases it in its own catch, because
			// the finally block below does not cover the first try.
			Monitor.Enter(_loadLock);

			try{
				tConn.Open();
			}
			catch (SqlException e){
				Monitor.Exit(_loadLock);
				throw new GroupException(ErrorCodeEnum.FAILED_TO_OPEN_DATABASE_CONNECTION, tConn.ConnectionString, e);
			}

			try{
				// The adapter must know the transaction before it runs its commands on the same
				// connection.
				tTrans = tConn.BeginTransaction(IsolationLevel.ReadCommitted);
				mGroupDataSetAdapter.SetTransaction(tTrans);

				// Paired with EndLoadData in the finally block, so the data set leaves load mode
				// even when loading throws.
				mGroupDataSet.BeginLoadData();
				mGroupDataSetAdapter.LoadMachines(tConn, tTrans);
				tTrans.Commit();
			}
			catch (SqlException e){
				// On failure the transaction is undone and the error is wrapped; the finally block
				// still closes the connection and releases the lock.
				tTrans.Rollback();
				throw new GroupException(ErrorCodeEnum.FAILED_TO_LOAD_GROUPING_FROM_DB, e);
			}
			finally{
				mGroupDataSet.EndLoadData();
				tConn.Close();

				Monitor.Exit(_loadLock);
			}

			// Runs after the lock is released and works only on the in-memory data set.
			UpdateMachines();
		}
		//---------------------------------------------
		// Method implementing loading from Database
		//---------------------------------------------
		protected virtual void LoadFromDatabase(GroupEntry entry, bool loadMachines,
												bool refresh){

			if (mSqlConnection == null) return;

			SqlConnection	tConn = mSqlConnection;
			SqlTransaction	tTrans = null;

			// Tells UpdateGroupTree to also refresh the entry's own fields from its row. It starts
			// as refresh and is forced true when a stored ID is found below.
			bool			checkDB = refresh;

			Monitor.Enter(_loadLock);
			try{
				tConn.Open();
			}
			catch (SqlException e){
				Monitor.Exit(_loadLock);
				throw new GroupException(ErrorCodeEnum.FAILED_TO_OPEN_DATABASE_CONNECTION, tConn.ConnectionString, e);
			}

			try{
				tTrans = tConn.BeginTransaction(IsolationLevel.ReadCommitted);
			
				//-------------------------------------------------
				// Add query to get the peer if this group doesn't not have id
				// This can happen  when the group is added from the 
				// AD / NetHood  but later it is made persistent.
				//-------------------------------------------------
				if (entry != null && entry.GroupID < 0 && entry.Parent.GroupID >= 0){
					// Keeps only the low 16 type bits, dropping flags such as DOMAIN or MACHINE.
					// For example, NETWORK_NEIGHBORHOOD|DOMAIN (2097156) becomes 4.
					int		type = entry.GroupType & 0xFFFF;
					// The bitwise test requires the stored type to contain every bit of
					// @groupType, not to equal it.
					string	query = "select g.GroupID from GroupInfo g, GroupTree gt where g.GroupName = @groupName "+
									"and (g.GroupType & @groupType) = @groupType and gt.GroupID = g.GroupID " +
									"and gt.Depth = @depth and gt.ParentGroupID = @parentGroupID";

					SqlCommand	cmd = new SqlCommand(query, tConn, tTrans);
						
					// Added first, so it is Parameters[0] when the value is set on the next line.
					cmd.Parameters.Add(new SqlParameter("@groupName", SqlDbType.NVarChar));
					cmd.Parameters[0].Value = entry.Name;
					cmd.Parameters.AddWithValue("@groupType", type);
					cmd.Parameters.AddWithValue("@depth", entry.Depth);
					cmd.Parameters.AddWithValue("@parentGroupID", entry.Parent.GroupID);

					SqlDataReader	reader = cmd.ExecuteReader();

					// Only the first row is used, and only a positive ID is adopted into the
					// entry.
					if (reader.Read() && (int)reader[0] > 0){
						checkDB = true;
						entry.GroupID = (int)reader[0];
					}
					// The reader is closed before the adapter issues further commands on the same
					// connection and transaction.
					reader.Close();
				}
				mGroupDataSetAdapter.SetTransaction(tTrans);
				mGroupDataSet.BeginLoadData();

				mGroupDataSetAdapter.Load(entry, true, loadMachines, tConn, tTrans);
				tTrans.Commit();
			}
			catch (SqlException e){
				tTrans.Rollback();
				throw new GroupException(ErrorCodeEnum.FAILED_TO_LOAD_GROUPING_FROM_DB, e);
			}
			finally{
				mGroupDataSet.EndLoadData();
				tConn.Close();
				Monitor.Exit(_loadLock);
			}

			// Runs outside the lock and the transaction, merging the freshly loaded rows into the
			// entry tree.
			UpdateGroupTree(entry, checkDB, loadMachines);
		}
		//--------------------------------------------------
		// Method implements GroupContainer
		//--------------------------------------------------
		public override bool Save(){

			// BeforeSave, the store write and AfterSave run in this order. An exception from the
			// store write skips AfterSave.
			BeforeSave();
			
			bool saved = SaveToDataStore();

			AfterSave(saved);

			return saved;
		}
		//--------------------------------------------------
		// Method that calls the saving to datastore
		//--------------------------------------------------
		protected virtual bool SaveToDataStore(){
			// Override point for containers whose data store is not this database.
			return SaveToDatabase();
		}
        //---------------------------------------------
        // Method implementing saving tp Database
        //---------------------------------------------
        protected virtual bool SaveToDatabase()
        {

            // Returns false with no connection. BeforeSave has already run by then.
            if (mSqlConnection == null) return false;
            bool saved = false;
            SqlConnection tConn = mSqlConnection;
            SqlTransaction tTrans = null;

            Monitor.Enter(_loadLock);
            try
            {
                tConn.Open();
            }
            catch (SqlException e)
            {
                Monitor.Exit(_loadLock);
                throw new GroupException(ErrorCodeEnum.FAILED_TO_OPEN_DATABASE_CONNECTION, tConn.ConnectionString, e);
            }

            try
            {
                tTrans = tConn.BeginTransaction();

                if (mGroupDataSetAdapter == null) {
                  mGroupDataSetAdapter = new GroupDataSetAdapter(mGroupDataSet, tConn);
                }
                mGroupDataSetAdapter.SetTransaction(tTrans);
                // Reloads the full stored tree and machines into the data set within the save
                // transaction, before in-memory changes are applied to it.
                mGroupDataSetAdapter.Load(null, true, true, tConn, tTrans);

                // Applies the tree's changes to the data set; the adapter then writes them.
                UpdateDataSet();
                saved = mGroupDataSetAdapter.Save(tConn);
                // Marks all rows unchanged so they are not written again on the next save.
                mGroupDataSet.AcceptChanges();
                tTrans.Commit();
            }
            catch (SqlException e)
            {
                tTrans.Rollback();
                throw new GroupException(ErrorCodeEnum.FAILED_TO_SAVE_GROUPING_TO_DB, e);
            }
            finally
            {
                tConn.Close();
                Monitor.Exit(_loadLock);
            }
            return saved;
        }
		//---------------------------------------------
		// Method implements GroupContainer
		//---------------------------------------------
		/// <summary>
		/// 
		/// </summary>
		/// <param name="conn"></param>
		/// <param name="groupChangedEventName"></param>
		/// <param name="machineChangedEventName"></param>
		public override void SetDataSource(SqlConnection conn, string groupChangedEventName, string machineChangedEventName){

			mSqlConnection = conn;

			// An existing adapter is kept and only switched to the new connection.
			if (mGroupDataSetAdapter == null){
				mGroupDataSetAdapter = new GroupDataSetAdapter(mGroupDataSet, conn);
			}
			else{
				mGroupDataSetAdapter.SetConnection(conn);
			}

			//-----------------------------------
			// Initialize data change (save) events
			//-----------------------------------
			if (_enableInterProcessDataChangedEvent){

				// Missing names are derived per data store. For example, server S and database D
				// give "GroupChangedEventName~S:D", so every container using that database arrives
				// at the same names.
				if (groupChangedEventName == null || machineChangedEventName == null) {
					string	dataStoreName = GetDataStoreName(conn);

					if (groupChangedEventName == null) {
						groupChangedEventName = "GroupChangedEventName~"+dataStoreName;
					}
					if (machineChangedEventName == null) {
						machineChangedEventName = "MachineChangedEventName~"+dataStoreName;
					}
				}

				InitSystemDataChangedEvents(groupChangedEventName, machineChangedEventName);
			}
		}
		//---------------------------------------------
		// Method to get the data store name of a connection
		//---------------------------------------------
		protected string GetDataStoreName(SqlConnection conn){
			// Both values are parsed from the connection string.
			string serverName = SqlHelper.GetServerName(conn.ConnectionString);
			string databaseName = SqlHelper.GetDatabaseName(conn.ConnectionString);

			// Gives "server:database" when both are found, the database alone when only it is
			// found, and "Undefined" otherwise, including a server with no database.
			string dataStoreName = (serverName != null && databaseName != null) ? serverName + ":" + databaseName
											: (databaseName != null) ? databaseName : "Undefined";
			return dataStoreName;
		}
		//---------------------------------------------
		// Methods implementing saving the group records
		//---------------------------------------------
		private void UpdateDataSet(){
			// Starts below _rootParent, which itself is never written.
			UpdateDataSet(_rootParent.Children);
		}
		//---------------------------------------------
		// Method implementing saving the group records
		//---------------------------------------------
		private void UpdateDataSet(GroupEntries entries){
			GroupEntry	entry = null;

			// Walks backwards so RemoveAt(i) does not shift entries not yet visited. Children are
			// handled before their parent, so a saved child marks the parent SAVE, and deleted
			// children are gone before the parent's Children.Count is tested.
			for (int i = entries.Count-1; i >= 0; i--){

				entry = (GroupEntry)entries.Get(i);

				UpdateDataSet(entry.Children);

				UpdateDataSet(entry);

				// A deleted entry leaves the tree. Its parent's loaded flags are cleared so the
				// next Load reads that parent again from both sources.
				if (entry.IsGroupState(GroupStateEnum.DELETE)){
					entries.RemoveAt(i);

					entry.Parent.SetGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_DB, false);
					entry.Parent.SetGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_LIVE, false);
					entry.Parent.SetGroupState(GroupStateEnum.MACHINES_LOADED_DB, false);
					entry.Parent.SetGroupState(GroupStateEnum.MACHINES_LOADED_LIVE, false);

					entry.Dispose();
				}
			}
		}
		//---------------------------------------------
		// Method implementing saving the group records
		//---------------------------------------------
		private void UpdateDataSet(GroupEntry entry){
			//----------------------------------
			// Update the changed group in DataSet
			//----------------------------------
			if (entry.IsGroupState(GroupStateEnum.SAVE)){
				// Adds or updates this group's row in the data set.
				mGroupDataSet.AddUpdateGroup(entry);
				
				if (entry.Parent != null){
					// Propagates SAVE upward so every ancestor of a saved group is saved too.
					// Feature bits are ORed in, for example 0b0101 into 0b0010 gives 0b0111.
					entry.Parent.SetGroupState(GroupStateEnum.SAVE, true);
					entry.Parent.EnabledFeatures |= entry.EnabledFeatures;
				}
			}
			//----------------------------------
			// Update the deleted group in DataSet
			//----------------------------------
			else if ((entry.DataState == DataStateEnum.EXISTING || entry.DataState == DataStateEnum.MODIFIED)
					  && (entry.Machine != null && entry.Machine.AssociatedFeatures == 0 || (entry.EnabledFeatures == 0 && entry.Children.Count == 0))){
				mGroupDataSet.DeleteGroup(entry);

				// The flag lets the calling loop remove and dispose the entry.
				entry.SetGroupState(GroupStateEnum.DELETE, true);
			}
		}
		//---------------------------------------------
		// Method implementing update mahcines in the DataSet
		//---------------------------------------------
		private void UpdateMachines(){
			mGroupDataSet.UpdateMachines();
		}
		//---------------------------------------------
		// Method to populate GroupTree to the GroupEntry tree
		//---------------------------------------------
		private void UpdateGroupTree(GroupEntry parent, bool refreshParent, bool machinesLoaded){

			// For a null parent the walk starts at _rootParent without refreshing it; otherwise
			// the parent's own row is applied first when refreshParent is set.
			if (parent == null){
				parent = _rootParent;
			}
			else if (refreshParent){
				mGroupDataSet.UpdateToGroup(parent.GroupID, parent);
			}

			// The filter selects the rows whose ParentGroupID equals the parent's ID, that is, its
			// direct children.
			DataRow[] groupIDRows = mGroupDataSet.GroupTreeDataTable.Select("ParentGroupID = " + parent.GroupID);

			UpdateGroupTree(parent, groupIDRows, machinesLoaded);
		}
		//---------------------------------------------
		// Method to populate GroupTree to the GroupEntry tree
		//---------------------------------------------
		private void UpdateGroupTree(GroupEntry parent, DataRow[] groupIDRows, bool machinesLoaded){

			int				groupID;
			int				parentGroupID;
			GroupEntry		group;
			DataRow[]		child;

			foreach(DataRow row in groupIDRows){

				// Columns are read by position: column 1 holds the group ID and column 0 the
				// parent ID.
				groupID			=  (int)row[1];
				parentGroupID	=  (int)row[0];

				group = null;
				// A child already in the tree is updated in place; otherwise a new entry is built
				// under parent. Repeated loads therefore do not duplicate children.
				group = (GroupEntry) parent.Children.Find(groupID);

				if (group == null){
					group = mGroupDataSet.ConvertToGroup(groupID, parentGroupID, parent);
				}
				else {
					mGroupDataSet.UpdateToGroup(groupID, group);
				}

				// Descends through the "GroupTree" relation to load deeper levels in the same
				// pass.
				child = row.GetChildRows("GroupTree");
				
				if (child.Length > 0){
					UpdateGroupTree(group, child, machinesLoaded);
				}
			}
			// Only groups passed in as parent receive these flags. A child without child rows is
			// not recursed into, so its flags stay as they were.
			parent.SetGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_DB, true);
			if (machinesLoaded){
				parent.SetGroupState(GroupStateEnum.MACHINES_LOADED_DB, true);
			}
		}
	}
}
