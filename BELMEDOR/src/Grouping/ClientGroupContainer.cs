/*
 * Keeps a client-side copy of a group tree in step with a ServerGroupContainer, exchanging data
 * with it through XML writers. Load checks the requested load type against the parent's
 * loaded-state flags and fetches only when something is missing or a refresh is asked for. It
 * first saves pending edits, then hands the server's GroupXmlWriter to the base class. Save sends
 * the ids of changed nodes to the server, has the server save, and can reload the tree from the
 * data store. Server change events reach this container through a GroupEventSink and trigger
 * reloads without saving first.
 */
using System;
using System.Data.SqlClient;

namespace BELMEDOR.Grouping
{
	public class ClientGroupContainer : BaseGroupContainer
	{
		private delegate int LoadDelegate( int groupID, bool loadMachines, bool refresh, LoadTypeEnum loadType);
		/// <summary>
		/// Buffer size passed to the GroupTreeXmlWriter that Save builds; AfterAddRootGroup uses
		/// its own 2048.
		/// </summary>
		private const int XML_BUFFER_TRANSFER_SIZE = 100000;
		GroupEventSink	  _eventSink;
		ServerGroupContainer _serverGroupContainer;

		public ClientGroupContainer( ServerGroupContainer serverGC ) : this( serverGC, "Client" )
		{
		}
		public ClientGroupContainer( ServerGroupContainer serverGC, string name) : base(name)
		{
			_serverGroupContainer = serverGC;	

			_eventSink = new GroupEventSink();
			// Each server event goes first to the matching sink handler, which raises the sink's
			// event, which calls this container's handler. serverGC must not be null.
			_serverGroupContainer.eGroupContainerChange += new GroupContainerChangeEvent(_eventSink.GroupContainerChangeEventHandler);
			_eventSink.eGroupContainerChange += new GroupContainerChangeEvent(GroupContainerChangeEventHandler);
			_serverGroupContainer.eGroupDataStoreChange += new GroupDataStoreChangeEvent(_eventSink.GroupDataStoreChangeEventHandler);
			_eventSink.eGroupDataStoreChange += new GroupDataStoreChangeEvent(GroupDataStoreChangeEventHandler);
			_serverGroupContainer.eMachineDataStoreChange += new MachineDataStoreChangeEvent(_eventSink.MachineDataStoreChangeEventHandler);
			_eventSink.eMachineDataStoreChange += new MachineDataStoreChangeEvent(MachineDataStoreChangeEventHandler);
		}
		
		public override void Load( GroupEntry parent, bool loadMachines, bool refresh, LoadTypeEnum loadType)
		{
			Load( parent, loadMachines, refresh, loadType, true );
		}

		protected virtual void Load( GroupEntry parent, bool loadMachines, bool refresh, LoadTypeEnum loadType, bool doSave )
		{
			// A null parent means the whole tree under _rootParent.
			if ( parent == null )
			{
				parent = _rootParent;
			}
			int parentID = parent.GroupID;

			// Each flag must be tested as a bit because loadType may combine LOAD_FROM_DATASTORE
			// and LOAD_LIVE.
			bool loadMachinesFromDB = ((int)loadType & (int)LoadTypeEnum.LOAD_FROM_DATASTORE) > 0;
			bool loadGroupsFromLive = ((int)loadType & (int)LoadTypeEnum.LOAD_LIVE) > 0;

			bool loadFromDB = false;
			bool loadFromLive = false;

			if ( parent == null )
			{
				loadFromDB = true;
				loadFromLive = true;
			}
			else
			{
				// Machine entries have no child groups to fetch.
				if ( parent.IsGroupType(GroupTypeEnum.MACHINE) )
				{
					return;
				}
				// Example: refresh false, CHILDREN_LOADED_FROM_DB set and loadMachines false gives
				// false. Asking for machines while MACHINES_LOADED_DB is clear gives true.
				loadFromDB =  refresh ||
					!parent.IsGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_DB ) || 
					(loadMachines &&  !parent.IsGroupState( GroupStateEnum.MACHINES_LOADED_DB ));
				loadFromLive = refresh || !parent.IsGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_LIVE);
			}

			// With LOAD_FROM_DATASTORE | LOAD_LIVE, a parent already loaded from the data store
			// but not yet from live still fetches, because the live half is true.
			if ( ( loadMachinesFromDB && loadFromDB) || ( loadGroupsFromLive && loadFromLive))
			{
				// save first incase someone added new entries
				if ( doSave )
					Save( false );

				// The base class reads the writer, which is then disposed.
				GroupXmlWriter writer = _serverGroupContainer.Load( parentID,loadMachines, refresh, loadType); 
				base.Load( writer );
				writer.Dispose();
				writer = null;
			}
		}

		public override void LoadMachines()
		{
			MachineXmlWriter writer = _serverGroupContainer.LoadMachines(0);
			base.LoadMachines( writer );
			writer.Dispose();
			writer = null;
		}

		public override bool Save()
		{
			bool synchRefreshed = Save( true);
			return synchRefreshed;
		}
	
		private bool Save( bool syncBack )
		{
			// Get a subtree containing nodes that have been modified
			// get out the xml and ids of the modified nodes
			GroupXmlWriter groupXmlWriter = new GroupTreeXmlWriter( _rootParent, XML_BUFFER_TRANSFER_SIZE, true, false, true, true );
			// Only nodes that are MODIFIED, NEW or DELETED are enumerated.
			int dataStateFilter = (int)(DataStateEnum.MODIFIED | DataStateEnum.NEW | DataStateEnum.DELETED );
			groupXmlWriter.SetDataStateFilter( dataStateFilter );
			// Each string the writer yields is passed to the server's Load before the server is
			// asked to save.
			foreach ( string origID in groupXmlWriter )
			{
				_serverGroupContainer.Load( origID );
			}
			groupXmlWriter.Dispose();
			groupXmlWriter = null;

			bool synchRefreshed = _serverGroupContainer.Save();
			
			// doSave is false so this reload does not start another save.
			if ( syncBack )
			{
				Load( null, true, true, LoadTypeEnum.LOAD_FROM_DATASTORE, false );
			}
			
			// Changes are accepted only after the server save and the optional reload.
			AcceptChanges();
			return synchRefreshed;
		}

		public override void SetDataSource( SqlConnection conn, string groupChangedEventName, string machineChangedEventName )
		{

		}

		protected override void AfterAddRootGroup( GroupEntry rootEntry )
		{
			// No data-state filter is set, so every id the writer yields under the new root
			// reaches the server.
			GroupXmlWriter xmlWriter = new GroupTreeXmlWriter( rootEntry,2048,true, true, true, true);
			foreach ( string origID in xmlWriter )
			{
				_serverGroupContainer.Load( origID );
			}
			xmlWriter.Dispose();
		}

		public override void Clear()
		{
			// The server container is cleared before the local tree, and the same order holds in
			// Close.
			_serverGroupContainer.Clear();
			base.Clear();
		}

		public override void Close()
		{
			_serverGroupContainer.Close();
			base.Close();
		}

		protected void GroupContainerChangeEventHandler(object sender, GroupEventArgs e)
		{
			// Change handlers pass doSave false, so a notification never pushes local edits.
			Load( e.GroupEntry, true, true, LoadTypeEnum.LOAD_FROM_DATASTORE, false);
		}

		protected void GroupDataStoreChangeEventHandler(object sender, EventArgs e)
		{
			Load( null, true, true, LoadTypeEnum.LOAD_FROM_DATASTORE, false );
		}

		protected void MachineDataStoreChangeEventHandler(object sender, EventArgs e)
		{
			LoadMachines();
		}

		protected override void Dispose(bool disposing )
		{
			if ( disposing )
			{
				// This container disposes the server container it was given, so the caller must
				// not keep using it.
				_serverGroupContainer.Dispose();
				base.Dispose(true);
			}
		}
	}
}
