using System;
using System.Data;
using System.Globalization;
using System.DirectoryServices;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using BELMEDOR.DirectoryServices;
using BELMEDOR.Net;
using sysEvent = BELMEDOR.Grouping.Share.Threading.SystemEvent;
using sysEventArgs = BELMEDOR.Grouping.Share.Threading.SystemEventArgs;

namespace BELMEDOR.Grouping
{
	/// <summary>
	/// Base class for object that implements the GroupContainer interface.
	/// </summary>
	public abstract class BaseGroupContainer : MarshalByRefObject, GroupContainer, IDisposable
	{
		#region Constants

		private const uint		ALL_FEATURES							= 0xffffffff;

		private const string	DEFAULT_NETWORK_NEIGHBORHOOD_ROOT	= "Network Neighborhood";
		private const string	DEFAULT_ACTIVE_DIRECTORY_ROOT		= "Active Directory";
		private const string	DEFAULT_SYSTEM_ROOT					= "System";
		private const string	DEFAULT_GROUPING_ROOT				= "My Groups";
		private const string	DEFAULT_IP_NET_SCAN_ROOT			= "IP Network Scan";

		private const string	GROUP_DATASTORE_CHANGED_EVENT_NAME	= "LORRITOR.Grouping.GroupDataStoreChanged";

		#endregion

		#region Variables
		public delegate void BeforeSaveGroup(GroupEntry entry);
		public delegate void BeforeSaveMachine(Machine machine, DataStateEnum dataState);
		public BeforeSaveGroup dBeforeSaveGroup;
		public BeforeSaveMachine dBeforeSaveMachine;

		#endregion

		#region Variables

		/// <summary>
		/// The creation time plus the tick count gives each instance a readable stamp.
		/// </summary>
		public readonly string _createdTimeStamp = DateTime.Now.ToString ("MM/dd/yyyy HH:mm:ss.fffffff", DateTimeFormatInfo.InvariantInfo) + " " + Environment.TickCount.ToString();

		/// <summary>The name of this group container.</summary>
		protected string				_name;
		/// <summary>The root node.</summary>
		protected GroupEntry			_rootParent;
		/// <summary>The machine table.</summary>
		protected MachineTable			_machineTable;
		/// <summary>The group table.</summary>
		protected GroupTable			_groupTable;

		protected object				_lockKey;

		/// <summary>GroupContainer Change Event.</summary>
		private GroupContainerChangeEvent		_groupContainerChangeEvent;
		/// <summary>Group DataStore Change Event.</summary>
		private GroupDataStoreChangeEvent		_groupDataStoreChangeEvent;
		/// <summary>Machine DataStore Change Event.</summary>
		private MachineDataStoreChangeEvent		_machineDataStoreChangeEvent;
		/// <summary>Load Event.</summary>
		private LoadEvent						_loadEvent;
		/// <summary>Save Event.</summary>
		private SaveEvent						_saveEvent;
		private sysEvent						_systemGroupDataStoreChangeEvent;
		private sysEvent						_systemMachineDataStoreChangeEvent;
		private string							_groupSystemChangedEventName = string.Empty;
		private string							_machineSystemChangedEventName = string.Empty;
		protected bool							_enableInterProcessDataChangedEvent = true;
		#endregion

		#region Event
		/// <summary>GroupContainer Change Event</summary>
		public event GroupContainerChangeEvent eGroupContainerChange
		{
			// A synchronized accessor locks on this, so adding and removing handlers is serialized
			// across threads.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_groupContainerChangeEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_groupContainerChangeEvent -= value;		
			}
		}

		/// <summary>Group DataStore Change Event</summary>
		public event GroupDataStoreChangeEvent eGroupDataStoreChange
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_groupDataStoreChangeEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_groupDataStoreChangeEvent -= value;		
			}
		}

		/// <summary>Machine DataStore Change Event</summary>
		public event MachineDataStoreChangeEvent eMachineDataStoreChange
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_machineDataStoreChangeEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_machineDataStoreChangeEvent -= value;		
			}
		}

		/// <summary>Load Event</summary>
		public event LoadEvent eContainerLoad
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_loadEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_loadEvent -= value;		
			}
		}

		/// <summary>Save Event</summary>
		public event SaveEvent eContainerSave
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_saveEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_saveEvent -= value;		
			}
		}

		#endregion

		#region Abstract Methods

		/// <summary>Loads the specified entry.</summary>
		/// <param name="entry">The entry to load.</param>
		/// <param name="loadMachines">TRUE to load the machines too.</param>
		/// <param name="refresh">TRUE to refresh.</param>
		/// <param name="loadType">The source to load from.</param>
		public abstract void Load(GroupEntry entry, bool loadMachines, bool refresh, LoadTypeEnum loadType);

		/// <summary>Loads the machines.</summary>
		public abstract void LoadMachines();

		/// <summary>Sets the data source.</summary>
		/// <param name="conn">The database connection.</param>
		/// <param name="groupChangedEventName">The name of the group changed event.</param>
		/// <param name="machineChangedEventName">The name of the machine changed event.</param>
		public abstract void SetDataSource(System.Data.SqlClient.SqlConnection conn, string groupChangedEventName, string machineChangedEventName);

		/// <summary>Saves the container.</summary>
		public abstract bool Save();

		#endregion

		#region Constructor & Initialization

		/// <summary>Default constructor.</summary>
		public BaseGroupContainer() : this("Base")
		{
		}

		/// <summary>Constructor.</summary>
		/// <param name="name">The name of the node.</param>
		public BaseGroupContainer(string name)
		{
			_name = name;
			_machineTable = new MachineTable(111);
			// A random 10-byte value, distinct for each container.
			_lockKey = CreateKey(10);

			_rootParent = CreateRoot();
			_groupTable = new GroupTable(101, (float)0.75);
			// The root parent always has ID 0 in the group table, and Find(int, null) starts from
			// it.
			_groupTable.Add(0, _rootParent);
		}

		/// <summary>
		/// Inializes the events to capture system wide grouping data change
		/// </summary>
		/// <param name="groupChangedEventName">The name of the group chnaged event to attach.</param>
		/// <param name="machineChangedEventName">The name of the machine chnaged event to attach .</param>
		protected void InitSystemDataChangedEvents(string groupChangedEventName, string machineChangedEventName)
		{
			// Re-creating with a different name replaces the old listener; the same name keeps the
			// existing one, so repeated calls do not stack handlers.
			if(_systemGroupDataStoreChangeEvent != null && !this._groupSystemChangedEventName.Equals(groupChangedEventName))
			{
				_systemGroupDataStoreChangeEvent.Dispose();
				_systemGroupDataStoreChangeEvent = null;
			}
			if(_systemMachineDataStoreChangeEvent != null && !this._machineSystemChangedEventName.Equals(machineChangedEventName))
			{
				_systemMachineDataStoreChangeEvent.Dispose();
				_systemMachineDataStoreChangeEvent = null;
			}
			if(_systemGroupDataStoreChangeEvent == null)
			{
				this._groupSystemChangedEventName = groupChangedEventName;
				// The listener is started before the Signal handler is attached, so a signal that
				// arrives in between may be missed.
				_systemGroupDataStoreChangeEvent = new sysEvent(groupChangedEventName, false);
				_systemGroupDataStoreChangeEvent.Create();
				_systemGroupDataStoreChangeEvent.StartListener();
				_systemGroupDataStoreChangeEvent.Signal += new BELMEDOR.Grouping.Share.Threading.SystemSignalEventHandler(_systemGroupDataStoreChangeEvent_Signal);
			}
			if(_systemMachineDataStoreChangeEvent == null)
			{
				this._machineSystemChangedEventName = machineChangedEventName;
				_systemMachineDataStoreChangeEvent = new sysEvent(machineChangedEventName, false);
				_systemMachineDataStoreChangeEvent.Create();
				_systemMachineDataStoreChangeEvent.StartListener();
				_systemMachineDataStoreChangeEvent.Signal += new BELMEDOR.Grouping.Share.Threading.SystemSignalEventHandler(_systemMachineDataStoreChangeEvent_Signal);
			}

		}
		/// <summary>
		/// Creates a cryptographic key of the specified size.
		/// </summary>
		/// <param name="size"> The size of the key specified.</param>
		/// <returns></returns>
		protected byte[] CreateKey(int size)
		{
			byte[]					nonce			= new byte[size];
			RNGCryptoServiceProvider rng				= new RNGCryptoServiceProvider();
			rng.GetBytes(nonce);
  			return nonce;
		}
		#endregion

		#region Machine/Group Feature Methods
		/// <summary>
		/// Checks whether or not the Active Directory is available.
		/// </summary>
		public bool IsADAvailable()
		{
			return ActiveDirectoryHelper.IsADAvailable();
		}

		/// <summary>
		/// Checks whether or not the specified Active Directory is available.
		/// </summary>
		/// <param name="domain">The domain.</param>
		/// <param name="user">The user name.</param>
		/// <param name="password">The password.</param>
		public bool IsADAvailable(string domain, string user, string password)
		{
			return ActiveDirectoryHelper.IsADAvailable(domain, user, password);
		}
		
		
		/// <summary>
		/// Check to see if IP_NETWORK Scan is available in current group container.
		/// </summary>
		/// <returns>TRUE is IP_NETWORK's current state has atleast one machine. Otherwise, FALSE.</returns>
		public bool IsIPNetworkAvailable()
		{
			GroupEntry  entry = GetRootEntry(GroupTypeEnum.IP_NETWORK);
			if(entry == null)	return false;

			return entry.Children.Count > 0;
		}




		#endregion

		#region Find methods

		/// <summary>
		/// Finds a group.
		/// </summary>
		/// <param name="groupType">The search pattern.</param>
		/// <param name="groupState">The search pattern.</param>
		/// <param name="groupName">The search pattern.</param>
		public GroupEntry Find(int groupType, int groupState, string groupName)
		{
			return Find(_rootParent, groupType, groupState, groupName);
		}


		/// <summary>
		/// Finds a group.
		/// </summary>
		/// <param name="root">root node</param>
		/// <param name="groupType">The search pattern.</param>
		/// <param name="groupState">The search pattern.</param>
		/// <param name="groupName">The search pattern.</param>
		public GroupEntry Find(GroupEntry root, int groupType, int groupState, string groupName)
		{
			// The low 16 bits of a group type hold its category, such as grouping, system or
			// directory; the high bits are modifiers like MACHINE or DO_NOT_REFRESH.
			int groupTypeCategory = groupType & (0x0000ffff);
			return Find(root, groupTypeCategory, groupType, groupState, groupName);
		}


		/// <summary>Recursive call that finds a group..</summary>
		/// <param name="entry">The entry to search.</param>
		/// <param name="groupTypeCategory">The search pattern.</param>
		/// <param name="groupType">The search pattern.</param>
		/// <param name="groupState">The search pattern.</param>
		/// <param name="groupName">The search pattern.</param>
		/// <returns>A group entry.</returns>
		private GroupEntry Find(GroupEntry entry, int groupTypeCategory, int groupType, int groupState, string groupName)
		{
			// Prune whole subtrees whose category shares no bit with the search, so searching one
			// view never descends into another.
			if((entry.GroupType & groupTypeCategory) == 0)	return null;

			// The entry must carry every requested type and state bit, and its name is compared
			// case-insensitively. The first match in depth-first order wins.
			if((entry.GroupType & groupType) == groupType && (entry.GroupState & groupState) == groupState && string.Compare(entry.Name, groupName, true) == 0)
				return entry;

			GroupEntry grp = null;
			foreach(GroupEntry child in entry.Children)
			{
				grp = Find(child, groupTypeCategory, groupType, groupState, groupName);
				if(grp != null)
					return grp;
			}
			return null;
		}


		/// <summary>Finds a group.</summary>
		/// <param name="groupID">The group id to search for.</param>
		/// <param name="entry">The entry to search.</param>
		/// <returns>A group entry.</returns>
		public GroupEntry Find(int groupID, GroupEntry entry)
		{
			if(entry == null)
				entry = _rootParent;

			if(entry.GroupID == groupID)	return entry;

			return _Find(groupID, entry);
		}


		/// <summary>
		/// Recursive call that finds a group.
		/// </summary>
		/// <param name="groupID">The group id to search for.</param>
		/// <param name="entry">The entry to search.</param>
		/// <returns>A group entry.</returns>
		private GroupEntry _Find(int groupID, GroupEntry entry)
		{
			// Check all direct children before descending, so a match at a shallower level is
			// found before one deeper in an earlier branch.
			foreach(GroupEntry child in entry.Children)
			{
				if(child.GroupID == groupID)	return child;
			}
				
			GroupEntry grp = null;
			foreach(GroupEntry child in entry.Children)
			{
				grp = _Find(groupID, child);
				if(grp != null)
					return grp;
			}
			return null;
		}


		#endregion

		#region Clear Method

		/// <summary>Clears all nodes in the tree.</summary>
		public virtual void Clear() 
		{
			Clear(_rootParent);
			_groupTable.Clear();
			_machineTable.Clear();
		}

		/// <summary>Recursive call that clears a group.</summary>
		/// <param name="entry">The entry to clear.</param>
		private void Clear(GroupEntry entry)
		{
			if(entry == null)	return;

			// Every descendant is disposed before its parent. The child lists themselves are left
			// alone; the tables are cleared afterwards in Clear().
			foreach(GroupEntry child in entry.Children)
			{
				Clear(child);
			}

			entry.Dispose();
			entry = null;
		}

		/// <summary>Performs a cleanup on all resources and closes all open connections.</summary>
		public virtual void Close()
		{
			Clear();
		}

		#endregion

		#region CopyGroup Methods

        /// <summary>Creates a new group with a specified name as a child of the parent group.</summary>
        /// <param name="name">The name of the group.</param>
        /// <param name="parent">The parent group entry.</param>
        /// <returns>A newly created group entry.</returns>
        public virtual GroupEntry NewGroup(string name, GroupEntry parent)
		{	
			if( parent.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY)
				|| parent.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) 
                || parent.IsGroupType(GroupTypeEnum.IP_NETWORK)
                )
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.CANNOT_MODIFY_GROUPING_LIVEVIEW, parent.Name );
			}
			
			if(parent.IsGroupType(GroupTypeEnum.MACHINE))
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.TARGET_CANNOT_BE_A_MACHINE, parent.Name );
			}

			GroupEntry group = parent.GetChild(name);
			if(group != null)
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.GROUP_ALREADY_EXISTS_WITH_NAME, group.GetPath());

			// A new group takes only the category bits of its parent, so it lands in the same view
			// without inheriting ROOT or other modifier bits.
			GroupTypeEnum grpType = (GroupTypeEnum) (parent.GroupType & (0x0000ffff));
			group = new GroupEntry(grpType, name);

			group.SetGroupType(GroupTypeEnum.DO_NOT_REFRESH, true);

			parent.Add(group);

			return group;
		}


	    /// <summary>Removes the specified group.</summary>
		/// <param name="entry">The group to delete.</param>
		/// <param name="featureNum">The feature flag.</param>
		public virtual void RemoveGroup(GroupEntry entry, int featureNum)
		{
			if( entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY)
                || entry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) 
                || entry.IsGroupType(GroupTypeEnum.IP_NETWORK)
                )
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.CANNOT_MODIFY_GROUPING_LIVEVIEW, entry.Name );
			}
			// featureNum is 1-based: feature 1 maps to bit 0 and feature 3 to 0x4. A featureNum of
			// 0 or less, or above 32, gives a shift outside the 32 bit range.
			uint featureBitFlag = (uint) (1 << (featureNum - 1));
			_RemoveGroup(entry, featureBitFlag, true);
		}


		/// <summary>Removes the specified group.</summary>
		/// <param name="entry">The group to delete.</param>
		public virtual void RemoveGroup(GroupEntry entry)
		{
			if( entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY)
                || entry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) 
                || entry.IsGroupType(GroupTypeEnum.IP_NETWORK)
                )
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.CANNOT_MODIFY_GROUPING_LIVEVIEW, entry.Name );
			}
			_RemoveGroup(entry, ALL_FEATURES, true);
		}


		/// <summary>Recursive call that removes the specified group.</summary>
		/// <param name="entry">The group to delete.</param>
		private void _RemoveGroup(GroupEntry entry, uint featureBitFlag, bool force)
		{
			bool remove = _RemoveGroup(entry, featureBitFlag);
			if(remove)
			{
				entry.Parent.Remove(entry);
				entry = null;
			}
		}


		/// <summary>Recursive call that removes the specified group.</summary>
		/// <param name="entry">The entry to delete.</param>
		private bool _RemoveGroup(GroupEntry entry, uint featureBitFlag)
		{
			bool remove = false;
		
            { 
                GroupEntry child;
                // Walk the children backwards so RemoveAt(i) does not shift the indexes still to
                // be visited.
                for(int i= (entry.Children.Count - 1) ; i >=0; i--)
		        {            
                    child = entry.Children.Get(i);
				    remove = _RemoveGroup(child, featureBitFlag);
				    if(remove)
				    {
					    entry.Children.RemoveAt(i);
					    child.Dispose();
					    child = null;
				    }
                }
			}

			//clear the feature
			if((entry.EnabledFeatures & ~featureBitFlag) > 0)
			{
				entry.EnabledFeatures &= ~featureBitFlag;
				remove = false;
			}
			else
			{	
				remove = true;
				// A removed machine entry must also be unlinked from its Machine, or the machine
				// keeps listing a group that is no longer in the tree.
				if(entry.IsGroupType(GroupTypeEnum.MACHINE))
				{
					entry.Machine.RemoveGroup(entry);
				}
			}
			return remove;
		}


		/// <summary>Renames the specified group.</summary>
		/// <param name="entry">The group entry to rename.</param>
		/// <param name="newName">The new name of the group.</param>
		public virtual void RenameGroup(GroupEntry entry, string newName)
		{
			// Entries added by hand, for example through AddMachine or AddDomain, may be renamed
			// even inside a live view; other live-view entries may not. IP scan children of the
			// root are exempt as well.
			if(!entry.IsGroupState(GroupStateEnum.ORIGIN_MANUAL))
			{
				if( entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY)
					|| entry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD)
					|| (entry.IsGroupType(GroupTypeEnum.IP_NETWORK) && !entry.IsGroupType(GroupTypeEnum.ROOT_CHILD))
					)
				{
					throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.CANNOT_MODIFY_GROUPING_LIVEVIEW, entry.GetPath() );
				}

				if( entry.IsGroupType(GroupTypeEnum.MACHINE))
				{
					throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.CANNOT_RENAME_MACHINE, entry.GetPath());
				}
			}

			GroupEntry group = entry.Parent.GetChild(newName);
			if(group != null)
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException( BELMEDOR.Grouping.Exception.ErrorCodeEnum.GROUP_ALREADY_EXISTS_WITH_NAME, group.GetPath());

			entry.Name = newName;
			// The machine table is keyed on the machine, so the entry is taken out before the name
			// changes and added back after. Renaming in place would leave it filed under the old
			// name.
			if(entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				_machineTable.Remove(entry.Machine);
				entry.Machine.Name = newName;
				entry.Machine.DnsHostName = newName;
				_machineTable.Add(entry.Machine);
			}

		}


		/// <summary>Moves a group from one location to another.</summary>
		/// <param name="entry">The entry to move.</param>
		/// <param name="tgtParent">The destination.</param>
		public virtual void MoveGroup(GroupEntry entry, GroupEntry tgtParent)
		{
			if( tgtParent.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY)
				|| tgtParent.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) 
				|| tgtParent.IsGroupType(GroupTypeEnum.IP_NETWORK))
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.CANNOT_MODIFY_GROUPING_LIVEVIEW, entry.Name );
			}

			if( entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY)
				|| entry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) 
				|| entry.IsGroupType(GroupTypeEnum.IP_NETWORK))
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.CANNOT_MODIFY_GROUPING_LIVEVIEW, entry.Name );
			}
			
			if(tgtParent.IsGroupType(GroupTypeEnum.MACHINE))
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.TARGET_CANNOT_BE_A_MACHINE, entry.Name);
			}

			// Setting Parent unlinks the entry from its current parent, keeping its subtree and
			// feature flags.
			entry.Parent = tgtParent;
		}


		/// <summary>Copies a group from one location to another.</summary>
		/// <param name="entry">The entry to copy.</param>
		/// <param name="tgtParent">The destination.</param>
		public virtual GroupEntry CopyGroup(GroupEntry entry, GroupEntry tgtParent)
		{
			return CopyGroup(entry, tgtParent, false, GroupSourceEnum.ALL);
		}
	
		/// <summary>
		/// Copies a whole group tree with all its children.
		/// </summary>
		/// <param name="entry">The entry to copy.</param>
		/// <param name="tgtParent">The destination.</param>
		/// <returns></returns>
		public virtual GroupEntry CopyGroup(GroupEntry entry, GroupEntry tgtParent, bool copyChildren)
		{
			return CopyGroup(entry, tgtParent, copyChildren, GroupSourceEnum.ALL);
		}


		/// <summary>Copies a group from one location to another.</summary>
		/// <param name="entry">The entry to copy.</param>
		/// <param name="tgtParent">The destination.</param>
		/// <param name="source">Types of groups that can be source.</param>
		public virtual GroupEntry CopyGroup(GroupEntry entry, GroupEntry tgtParent, GroupSourceEnum source)
		{
			return CopyGroup(entry, tgtParent, false, source);
		}

				
		/// <summary>Recursive call that copies a group from one location to another.</summary>
		/// <param name="entry">The entry to copy.</param>
		/// <param name="tgtParent">The destination.</param>
		/// <param name="source">Types of groups that can be source.</param>
		public virtual GroupEntry CopyGroup(GroupEntry entry, GroupEntry tgtParent, bool copyChildren, GroupSourceEnum source)
		{
			if( tgtParent.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY)
				|| tgtParent.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) 
				|| tgtParent.IsGroupType(GroupTypeEnum.IP_NETWORK))
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.CANNOT_MODIFY_GROUPING_LIVEVIEW, entry.Name );
			}
			
			if(tgtParent.IsGroupType(GroupTypeEnum.MACHINE))
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.TARGET_CANNOT_BE_A_MACHINE, entry.Name);
			}

			GroupEntry group = tgtParent.GetChild(entry.Name);
			if(group != null)
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.GROUP_ALREADY_EXISTS_WITH_NAME, group.GetPath());
			
			return _CopyGroup(entry, tgtParent, copyChildren, source);
		}


		/// <summary>Recursive call that copies a group from one location to another.</summary>
		/// <param name="entry">The entry to copy.</param>
		/// <param name="tgtParent">The destination.</param>
		/// <param name="source">Types of groups that can be source.</param>
		/// <returns>A new GroupEntry.</returns>
		protected virtual GroupEntry _CopyGroup(GroupEntry entry, GroupEntry tgtParent, bool copyChildren, GroupSourceEnum source)
		{
			GroupEntry group = _CopyGroup(entry, tgtParent, source);
			if(group == null)	return group;

			if(copyChildren)
			{
				foreach(GroupEntry child in entry.Children)
				{
					_CopyGroup(child, group, true, source);
				}
			}

			return group;
		}

		/// <summary>Recursive call that copies a group from one location to another.</summary>
		/// <param name="entry">The entry to copy.</param>
		/// <param name="tgtParent">The destination.</param>
		/// <param name="source">Types of groups that can be source.</param>
		/// <returns>A new GroupEntry.</returns>
		protected virtual GroupEntry _CopyGroup(GroupEntry entry, GroupEntry tgtParent, GroupSourceEnum source)
		{
			// With a source filter, entries from other sources are skipped and so are all their
			// children, since the recursive copy stops on null.
			if(source != GroupSourceEnum.ALL && !entry.IsGroupSource(source))	return null;

			GroupEntry newGroup = entry.Copy();
			// Clear the copied type bits in the mask and re-derive the category from the target
			// parent, so a copy from a live view becomes an editable group of the target's view.
			newGroup.SetGroupType(GroupTypeEnum.GROUP_TYPE_MASK, false);

			GroupTypeEnum grpType = (GroupTypeEnum) (tgtParent.GroupType & (0x0000ffff));
			newGroup.SetGroupType(grpType, true);
			newGroup.SetGroupType(GroupTypeEnum.DO_NOT_REFRESH, true);
			newGroup.Parent = tgtParent;
			if(entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				// The copy is registered with its machine so that feature changes on the machine
				// reach the new entry as well.
				newGroup.Machine.AddGroup(newGroup);
			}
			return newGroup;
		}

		#endregion
	
		#region Add/New Group methods

		/// <summary>Adds a machine to the Neighborhood.</summary>
		/// <param name="name">The name of the machine to add.</param>
		/// <param name="tgtParent">The node to add the machine to.</param>
		public virtual GroupEntry AddMachine(string name, GroupEntry tgtParent)
		{
			if(	!tgtParent.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) 
				&& !tgtParent.IsGroupType(GroupTypeEnum.DOMAIN))
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.TARGET_IS_NOT_NETHOOD_DOMAIN, tgtParent.GetPath());
			}

			GroupEntry group = tgtParent.GetChild(name);
			if(group != null)
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.GROUP_ALREADY_EXISTS_WITH_NAME, group.GetPath());


			NetHoodLoader loader = new NetHoodLoader();
			loader.SetMachineTable(_machineTable);

			GroupEntry machine = loader.AddMachineToDomain(name, tgtParent);
			machine.SetGroupState(GroupStateEnum.ORIGIN_MANUAL, true);
			loader.Dispose();

			return machine;
		}

	
		/// <summary>Adds a domain to the Neighborhood.</summary>
		/// <param name="domain">The name of the domain to add.</param>
		/// <param name="tgtParent">The node to add the domain to.</param>
		public virtual GroupEntry AddDomain(string domain, GroupEntry tgtParent)
		{
			// A domain may go under the neighborhood root or under an entry of SubType 2; a new
			// domain entry always gets SubType 3.
			if( !tgtParent.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) && tgtParent.SubType != 2)
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.TARGET_IS_NOT_NETHOOD_NETWORK, tgtParent.GetPath());
			}

			// The lock on the root is held while the entry is linked into the tree. An exception
			// between Enter and Exit leaves the lock held, because no finally block releases it.
			Monitor.Enter(_rootParent);

			GroupEntry entry = new GroupEntry(GroupTypeEnum.NETWORK_NEIGHBORHOOD, domain);
			entry.SetGroupType(GroupTypeEnum.DOMAIN, true);
			entry.SubType = 3;
			entry.SetGroupState(GroupStateEnum.ORIGIN_MANUAL, true);
			entry.SetDefaultPropertyAttributes(1);
			entry.Parent= tgtParent;

			Monitor.Exit(_rootParent);
			return entry;
		}

		#endregion

		#region Feature Methods

		/// <summary>Sets the feature to be selected or unselected.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <param name="save">TRUE to select. FALSE to unselect.</param>
		/// <param name="force">If FALSE, a feature will be check to see if it's 
		/// OK to remove the feature. If TRUE, features are removed without any 
		/// verification.</param>
		/// <returns>TRUE if selection can be made or FALSE if operation failed.</returns>
		public virtual bool SetForSave(GroupEntry entry, int featureNum, bool save, bool force)
		{
			// featureNum is 1-based; feature 5 gives 1 << 4 = 0x10.
			uint featureBitFlag = (uint) (1 << (featureNum - 1));
			return SetForSave(entry, featureBitFlag, save, force);
			
		}


		/// <summary>Recursive call that sets the feature to be selected or unselected.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureBitFlag">The feature bit flag.</param>
		/// <param name="save">TRUE to select. FALSE to unselect.</param>
		/// <param name="force">If FALSE, a feature will be check to see if it's 
		/// OK to remove the feature. If TRUE, features are removed without any 
		/// verification.</param>
		/// <returns>TRUE if selection can be made or FALSE if operation failed.</returns>
		private bool SetForSave(GroupEntry entry, uint featureBitFlag, bool save, bool force)
		{
			bool success = true;
			// Children are processed first; if any machine refuses the change, the walk stops and
			// this entry's own flags are left untouched, though siblings handled earlier keep
			// their new flags.
			foreach(GroupEntry group in entry.Children)
			{
				success = SetForSave(group, featureBitFlag, save, force);
				if(!success)	return false;
			}
			

			if(entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				success = SetMachineFeature(entry.Machine, featureBitFlag, save, force);
				if(!success)	return false;
			}

			if(save)
			{
				entry.EnabledFeatures |= featureBitFlag;
			}
			else
			{
				entry.EnabledFeatures &= ~featureBitFlag;
			}

			// An entry is marked for saving exactly while it has at least one enabled feature.
			entry.SetGroupState(GroupStateEnum.SAVE, entry.EnabledFeatures == 0 ? false : true);
			return true;
		}


		/// <summary>Sets the feature of the Machine to be selected or unselected.</summary>
		/// <param name="machine">The machine.</param>
		/// <param name="featureBitFlag">The feature bit flag.</param>
		/// <param name="save">TRUE to select. FALSE to unselect.</param>
		/// <param name="force">If FALSE, a feature will be check to see if it's OK to 
		/// remove the feature. If TRUE, features are removed without any verification.</param>
		/// <returns>TRUE if selection can be made or FALSE if operation failed.</returns>
		private bool SetMachineFeature(Machine machine, uint featureBitFlag, bool save, bool force)
		{
			bool success = false;
			bool changed = false;
			if(save)
			{
				//The feature is added only when the feature is not already added
				//This is to make sure the original state
				if((machine.EnabledFeatures & featureBitFlag) == 0)
				{
					machine.AssociatedFeatures |= featureBitFlag;
					machine.EnabledFeatures |= featureBitFlag;
					changed = true;
				}
				success = true;
			}
			//The feature is removed only when: 1) the feature is the only only feature to
			//remove or 2) there are not other individual groups to account for this feature.
			//We don't want to remove features that have already been licensed.
			else if(machine.GetGroups().Count <= 1 || force)
			{
				//The feature is removed only when the feature is already set
				//This is to make sure the original state
				if((machine.EnabledFeatures & featureBitFlag) != 0)
				{
					machine.AssociatedFeatures &= ~featureBitFlag;
					machine.EnabledFeatures &= ~featureBitFlag;
					changed = true;
				}
				success = true;
			}

			// Every group that shows this machine mirrors the machine's feature mask and SAVE
			// state, so all its entries are persisted consistently.
			if(changed)
			{
				bool setState;
				foreach(GroupEntry groupEntry in machine.GetGroups())
				{
					setState = machine.EnabledFeatures == 0 ? false : true;
					groupEntry.SetGroupState(GroupStateEnum.SAVE, setState);

					groupEntry.EnabledFeatures = machine.EnabledFeatures;
					// NEW entries stay NEW; only entries already in the data store move to
					// MODIFIED.
					if(groupEntry.DataState == DataStateEnum.EXISTING)
						groupEntry.DataState = DataStateEnum.MODIFIED;
				}
			}

			return success;
		}


		/// <summary>Verifies if the feature is selected.</summary>
		/// <param name="entry">The object entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <returns>TRUE if the feature is selected or FALSE.</returns>
		public virtual bool IsSetForSave(GroupEntry entry, int featureNum)
		{
			if(!entry.IsGroupState(GroupStateEnum.SAVE))	return false;
			
			uint featureBitFlag = (uint) (1 << (featureNum - 1));
			
			bool enabled = (entry.EnabledFeatures & featureBitFlag) == 0 ? false : true;

			return enabled;
		}


		/// <summary>Verifies if the feature is enabled.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <returns>TRUE if the feature is enabled or FALSE.</returns>
		public virtual bool IsEnabledFeature(GroupEntry entry, int featureNum)
		{
			uint featureBitFlag = (uint) (1 << (featureNum - 1));
			
			bool enabled = entry.IsGroupType(GroupTypeEnum.MACHINE) ? 
				(entry.Machine.EnabledFeatures & featureBitFlag) == 0 ? false : true
				: (entry.EnabledFeatures & featureBitFlag) == 0 ? false : true;

			return enabled;
		}

		/// <summary>
		/// Verifies if the feature has already been licensed.
		/// </summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <returns>TRUE if the feature has already been licensed.</returns>
		public virtual bool IsAlreadyLicensed(GroupEntry entry, int featureNum)
		{
			bool alreadyLicensed = false;
			if(entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				// featureNum 0 means any feature, so the whole original mask is tested against
				// ALL_FEATURES.
				if(featureNum > 0)
				{
					uint featureBitFlag = (uint) (1 << (featureNum - 1));

					alreadyLicensed = (entry.Machine.OrigEnabledFeatures & featureBitFlag) == 0 ? false : true;
				}
				else	//featureNum=0 to indicate ANY feature
				{
					alreadyLicensed = (entry.Machine.OrigEnabledFeatures & ALL_FEATURES) == 0 ? false : true;
				}
			}
			return alreadyLicensed;
		}


		/// <summary>Verifies if the feature is somehow related to the entry.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <returns>TRUE if the feature is related or FALSE.</returns>
		public virtual bool IsAssociatedFeature(GroupEntry entry, int featureNum)
		{
			bool associated = false;
			if(entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				uint featureBitFlag = (uint) (1 << (featureNum - 1));

				associated = (entry.Machine.AssociatedFeatures & featureBitFlag) == 0 ? false : true;
			}
			return associated;
		}


		/// <summary>Sets the group entry and its children to be selected or unselected for the feature.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <param name="enable">TRUE to select. FALSE to unselect.</param>
		public virtual void SetSelected(GroupEntry entry, int featureNum, bool enable)
		{
			entry.SetSelected(featureNum, enable);

			foreach(GroupEntry group in entry.Children)
			{
				SetSelected(group, featureNum, enable);
			}
		}		


		/// <summary>Verifies if the group entry is selected for the feature.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <returns>TRUE if the group entry is selected. FALSE if the entry is not.</returns>
		public virtual bool IsSelected(GroupEntry entry, int featureNum)
		{
			return entry.IsSelected(featureNum);
		}


		/// <summary>Verifies if the group entry is selected for the feature.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <param name="source">Types of groups that can be source.</param>
		/// <returns>TRUE if the group entry is selected. FALSE if the entry is not.</returns>
		public virtual TriStateEnum IsAnySelected(GroupEntry entry, int featureNum, GroupSourceEnum source)
		{
			return IsAnySelected(entry, featureNum, source, false);
		}


		/// <summary>Verifies if the group entry is selected for the feature.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <param name="source">Types of groups that can be source.</param>
		/// <param name="findOne">TRUE to exit search at the first find.</param>
		/// <returns>TRUE if the group entry is selected. FALSE if the entry is not.</returns>
		public virtual TriStateEnum IsAnySelected(GroupEntry entry, int featureNum, GroupSourceEnum source, bool findOne)
		{
			int numMachines = 0;
			int numSelected = 0;
			IsAnySelected(ref numMachines, ref numSelected, entry, featureNum, source, findOne);

			// The order of tests matters: zero selected is NONE even with machines present,
			// fewer selected than counted is SOME, and only equal non-zero counts give ALL.
			// A subtree with no machines is NONE.
			TriStateEnum selectedState = 
				numSelected == 0 ? TriStateEnum.NONE :
				numSelected < numMachines ? TriStateEnum.SOME :
				numMachines == 0 ? TriStateEnum.NONE :
				TriStateEnum.ALL;

			return selectedState;
		}


		/// <summary>Counts the machines and the selected machines for the feature.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="featureNum">The feature flag.</param>
		/// <param name="source">Types of groups that can be source.</param>
		/// <param name="findOne">TRUE to exit search at the first find.</param>
		private void IsAnySelected(ref int numMachines, ref int numSelected, GroupEntry entry, int featureNum, GroupSourceEnum source, bool findOne)
		{
			if(entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				numMachines++;
				if(entry.IsSelected(featureNum) && entry.IsGroupSource( source ))
				{
					numSelected++;
					if(findOne)
					{
						// Force numMachines above numSelected so IsAnySelected reports GRAYED and
						// the caller stops at the first selected machine; the recursion still
						// walks the remaining siblings but their counts no longer change the
						// result.
						numMachines = numSelected + 1;	//Set to invalidate next test. We can break out of this code soon.
						return;
					}
				}
			}

			foreach(GroupEntry group in entry.Children)
			{
				IsAnySelected(ref numMachines, ref numSelected, group, featureNum, source, findOne);
			}
		}

		#endregion

		#region Machine Flags methods

		/// <summary>Sets the machine flag of the group entry and its children.</summary>
		/// <param name="entry">The group entry.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="enable">True to enable. False to disable.</param>
		public virtual void SetMachineFlags(GroupEntry entry, int flags, bool enable)
		{
			if(entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				entry.Machine.SetFlags(flags, enable);
				if(entry.DataState == DataStateEnum.EXISTING)
					entry.DataState = DataStateEnum.MODIFIED;
			}

			foreach(GroupEntry group in entry.Children)
			{
				SetMachineFlags(group, flags, enable);
			}
		}


		/// <summary>Returns the flags of the entry.</summary>
		/// <param name="entry">The group entry.</param>
		public virtual int GetFlags(GroupEntry entry)
		{
			if(!entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				throw new BELMEDOR.Grouping.Exception.InvalidGroupOperationException( BELMEDOR.Grouping.Exception.ErrorCodeEnum.GROUP_IS_NOT_A_MACHINE, entry.GetPath());
			}

			return entry.Machine.Flags;
		}
		#endregion

		#region Root Methods

		/// <summary>Returns the root node with the specified GroupTypeEnum.</summary>
		/// <param name="type">The type of the root node.</param>
		public virtual GroupEntry GetRootEntry(GroupTypeEnum type)
		{
			foreach(GroupEntry child in _rootParent.Children)
			{
				if(child.IsGroupType(type))	
					return child;
			}
			return null;
		}

		/// <summary>Returns the root nodes.</summary>
		public virtual GroupEntries GetRootEntries()
		{
			return _rootParent.Children;
		}


		/// <summary>Called after a root node has been added to the tree.</summary>
		/// <param name="rootEntry">The added root node.</param>
		protected virtual void AfterAddRootGroup(GroupEntry rootEntry)
		{
		}

		/// <summary>	Adds a root node to the tree.</summary>
		/// <param name="type">The GroupTypeEnum of the node to add.</param>
		/// <param name="name">The node to add.</param>
		/// <returns>The root GroupEntry.</returns>
		protected virtual GroupEntry AddRootEntry(GroupTypeEnum type, string name)
		{
			GroupEntry entry = GetRootEntry(type);
			// Root entries are unique per type; a second call returns the existing node and
			// ignores the new name.
			if(entry != null)	return entry;	//return if root entry already exists

			switch(type)
			{
				case GroupTypeEnum.GROUPING:
					entry = new GroupEntry(GroupTypeEnum.GROUPING, name);
					entry.SetGroupType(GroupTypeEnum.DO_NOT_REFRESH, true);
					break;
				case GroupTypeEnum.SYSTEM:
					entry = new GroupEntry( GroupTypeEnum.SYSTEM, name);
					entry.SetGroupType(GroupTypeEnum.DO_NOT_REFRESH, true);
					break;
				case GroupTypeEnum.ACTIVE_DIRECTORY:
					entry = new GroupEntry( GroupTypeEnum.ACTIVE_DIRECTORY, name);
					entry.SetGroupType(GroupTypeEnum.DO_NOT_REFRESH, true);
					entry.SubType = 1;
					break;
				case GroupTypeEnum.NETWORK_NEIGHBORHOOD:
					entry = new GroupEntry( GroupTypeEnum.NETWORK_NEIGHBORHOOD, name);
					// Unlike the other roots, the neighborhood root has no DO_NOT_REFRESH flag, so
					// LoadLive can expand it.
					entry.SubType = 1;
					break;
				case GroupTypeEnum.IP_NETWORK:
					entry = new GroupEntry( GroupTypeEnum.IP_NETWORK, name);
					entry.SetGroupType(GroupTypeEnum.DO_NOT_REFRESH, true);
					break;
			}
			// An unknown type leaves entry null and this line throws.
			entry.SetGroupType(GroupTypeEnum.ROOT, true);
			entry.Parent = _rootParent;
			
			return entry;
		}


		/// <summary>Adds a Grouping root node with the default name : "My Groups".</summary>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddGrouping()
		{
			return AddGrouping(null);
		}


		/// <summary>Adds a Grouping root node.</summary>
		/// <param name="name">The name of the node.</param>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddGrouping(string name)
		{
			if(name == null) name = DEFAULT_GROUPING_ROOT;
			return AddRootEntry(GroupTypeEnum.GROUPING, name);
		}


		/// <summary>Adds a System Grouping root node with the default name : "System".</summary>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddSystemGrouping()
		{
			return AddSystemGrouping(null);
		}


		/// <summary>Adds a System Grouping root node.</summary>
		/// <param name="name">The name of the node.</param>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddSystemGrouping(string name)
		{
			if(name == null) name = DEFAULT_SYSTEM_ROOT;
			return AddRootEntry(GroupTypeEnum.SYSTEM, name);
		}


		/// <summary>Adds a Network Neighborhood root node with the default name : "Network Neighborhood".</summary>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddNetworkNeighborhood()
		{
			return AddNetworkNeighborhood(null);
		}


		/// <summary>Adds a Network Neighborhood root node.</summary>
		/// <param name="name">The name of the node.</param>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddNetworkNeighborhood(string name)
		{
			if(name == null) name = DEFAULT_NETWORK_NEIGHBORHOOD_ROOT;

			GroupEntry neighborhood = AddRootEntry(GroupTypeEnum.NETWORK_NEIGHBORHOOD, name);
			AfterAddRootGroup(neighborhood);
			return neighborhood;
		}


		/// <summary>Adds an Active Directory root node with the default name : "Active Directory".</summary>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddActiveDirectory()
		{
			return AddActiveDirectory(null, null, null, null);
		}


		/// <summary>Adds an Active Directory root node.</summary>
		/// <param name="name">The name of the node.</param>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddActiveDirectory(string name)
		{
			return AddActiveDirectory(name, null, null, null);
		}

		
		/// <summary>
		/// Adds an Active Directory root node with the default name : "Active Directory".
		/// </summary>
		/// <param name="domain">The domain.</param>
		/// <param name="user">The user.</param>
		/// <param name="password">The password.</param>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddActiveDirectory(string domain, string user, string password)
		{
			return AddActiveDirectory(null, domain, user, password);
		}


		/// <summary>Adds an Active Directory root node.</summary>
		/// <param name="name">The name of the node.</param>
		/// <param name="domain">The domain.</param>
		/// <param name="user">The user.</param>
		/// <param name="password">The password.</param>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddActiveDirectory(string name, string domain, string user, string password)
		{
			if(name == null) name = DEFAULT_ACTIVE_DIRECTORY_ROOT;

			// Exit is in a finally block, so an exception from the directory loaders releases
			// the lock on _rootParent.
			Monitor.Enter(_rootParent);
			GroupEntry entry;
			try
			{
			entry = AddRootEntry(GroupTypeEnum.ACTIVE_DIRECTORY, name);

			ActiveDirectoryLoader[] adlist = ActiveDirectoryLoader.GetLoaders(domain, user, password);
			foreach(ActiveDirectoryLoader adl in adlist)
			{
				GroupEntry child = adl.CreateRoot();
				entry.Add( child );
            }

			AfterAddRootGroup(entry);
			}
			finally
			{
				Monitor.Exit(_rootParent);
			}

			return entry;
		}

		
		/// <summary>Adds an IP Network Scan root node with the default name : "IP Network Scan".</summary>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddIPNetwork()
		{
			return AddIPNetwork(null);
		}
		
		
		/// <summary>Adds an IP Network Scan root node.</summary>
		/// <param name="name">The name of the node.</param>
		/// <returns>The root GroupEntry.</returns>
        public virtual GroupEntry AddIPNetwork(string name)
		{
			if(name == null) name = DEFAULT_IP_NET_SCAN_ROOT;

			return AddRootEntry(GroupTypeEnum.IP_NETWORK, name);
		}


		/// <summary>Adds an IP Network Scan root node with the default name : "IP Network Scan".</summary>
		/// <param name="domain">The domain to scan.</param>
		/// <param name="useNetmask">True if using netmask.</param>
		/// <param name="ipAddr1">IP address 1.</param>
		/// <param name="ipAddr2">IP address 2.</param>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddIPNetwork(string domain, bool useNetmask, string ipAddr1, string ipAddr2)
		{
			return AddIPNetwork(null, domain, useNetmask, ipAddr1, ipAddr2);
		}

		
		/// <summary>Adds an IP Network Scan root node.</summary>
		/// <param name="name">The name of the node.</param>
		/// <param name="domain">The domain to scan.</param>
		/// <param name="useNetmask">True if using netmask.</param>
		/// <param name="ipAddr1">IP address 1.</param>
		/// <param name="ipAddr2">IP address 2.</param>
		/// <returns>The root GroupEntry.</returns>
		public virtual GroupEntry AddIPNetwork(string name, string domain, bool useNetmask, string ipAddr1, string ipAddr2)
		{
			if(name == null) name = DEFAULT_IP_NET_SCAN_ROOT;

			GroupEntry ipNetwork = AddRootEntry(GroupTypeEnum.IP_NETWORK, name);

			GroupEntryLoader loader = new IPScanLoader(domain, ipAddr1, ipAddr2, useNetmask);
			GroupEntry entry = loader.CreateRoot();
			loader.Dispose();
			ipNetwork.Add( entry );
			AfterAddRootGroup(ipNetwork);
		
			return ipNetwork;
		}


		/// <summary>Adds an MachineGroup root node.</summary>
		/// <param name="parentName">The name of the parent node. If null, "My Groups" is used.</param>
		/// <param name="refresh">TRUE to refresh the list or FALSE.</param>
		public virtual GroupEntry AddMachineGroup(string name, string parentName, int flags, bool enabled, bool refresh)
		{
			GroupEntry parent = GetRootEntry(GroupTypeEnum.GROUPING);
			if(parent == null)
			{
				parent = parentName != null ?
					AddGrouping(parentName) : AddGrouping();
			}

			GroupEntry child = null;
			foreach(GroupEntry entry in parent.Children)
			{
				if(entry.Name.Equals(name))
				{
					child = entry;
					break;
				}
			}

			// An existing machine group is returned unchanged unless refresh is requested.
			if(child != null && !refresh)	return child;

			if(child == null)
			{
				child = new GroupEntry( GroupTypeEnum.GROUPING, name);
				child.SetGroupType( GroupTypeEnum.ROOT_CHILD, true);
				child.SetGroupType( GroupTypeEnum.MACHINE_GROUP, true);
				parent.Add(child);
			}

			bool remove = false;
			GroupEntry childChild = null;
			for(int i=child.Children.Count-1; i>=0; i--)
			{
				childChild = child.Children.Get(i);
				if(enabled)
					remove = (childChild.Machine.Flags & flags) != flags;
				else
					remove = (childChild.Machine.Flags & flags) != 0;
				if(remove)
				{
					child.Children.RemoveAt(i);
					childChild.Dispose();
					childChild = null;
				}
			}

			bool success = false;
			GroupEntry gEntry;

			// Fill the group from every known machine that matches, and skip names already present
			// so a refresh adds no duplicates.
			foreach(Machine machine in _machineTable)
			{
				if(enabled)	success = (machine.Flags & flags) == flags;
				else		success = (machine.Flags & flags) == 0;

				if( success && !child.Contains(machine.Name))
				{
					gEntry = new GroupEntry( GroupTypeEnum.GROUPING, machine.Name);
					gEntry.SetGroupType(GroupTypeEnum.MACHINE, true);
					gEntry.Machine = machine;

					child.Add(gEntry);
				}
			}
			return child;
		}

		#endregion

		#region Load methods

		/// <summary>Creates a root.</summary>
		private GroupEntry CreateRoot()
		{
			GroupEntry entry = new GroupEntry(GroupTypeEnum.ROOT_PARENT, "_root");
			entry.GroupID = 0;
			entry.OrigGroupID = 0;
			return entry;
		}


		/// <summary>Notify load has completed.</summary>
		protected virtual void AfterLoad(GroupEntry entry)
		{
			if(_loadEvent != null)
				_loadEvent( this, new GroupEventArgs(entry));
		}


		/// <summary>Loads the tree from a XML file.</summary>
		/// <param name="xmlWriter">The writer holding the XML data.</param>
		public virtual void Load(GroupXmlWriter xmlWriter)
		{
			GroupXmlLoader xmlLoader = new GroupXmlLoader(_rootParent, _groupTable, _machineTable);
			xmlLoader.Load(xmlWriter);
			xmlLoader.Dispose();
			xmlLoader = null;
		}

		/// <summary>Loads the tree from a XML data.</summary>
		/// <param name="xmlData">The XML data.</param>
		public virtual void Load(string xmlData)
		{
			GroupXmlLoader xmlLoader = new GroupXmlLoader(_rootParent, _groupTable, _machineTable);
			xmlLoader.Load(xmlData);
			xmlLoader.Dispose();
			xmlLoader = null;
		}

		
		/// <summary>Loads the machines from a XML file.</summary>
		/// <param name="xmlWriter">The writer holding the XML data.</param>
		public virtual void LoadMachines(MachineXmlWriter xmlWriter)
		{
			MachineXmlLoader xmlLoader = new MachineXmlLoader(_rootParent, _groupTable, _machineTable);
			xmlLoader.Load(xmlWriter);
			xmlLoader.Dispose();
			xmlLoader = null;
		}


		/// <summary>Loads the machines from a XML data.</summary>
		/// <param name="xmlData">The XML data.</param>
		public virtual void LoadMachines(string xmlData)
		{
			MachineXmlLoader xmlLoader = new MachineXmlLoader(_rootParent, _groupTable, _machineTable);
			xmlLoader.Load(xmlData);
			xmlLoader.Dispose();
			xmlLoader = null;
		}



		/// <summary>Loads a subtree live.</summary>
		/// <param name="parent">The parent node.</param>
		/// <param name="refresh">TRUE to refresh the tree live or FALSE.</param>
		public virtual int LoadLive(GroupEntry parent, bool refresh)
		{
			if(parent == null || parent == _rootParent)	return 0;
			if(parent.IsGroupType(GroupTypeEnum.GROUPING))	return 0;
			if(parent.IsGroupType(GroupTypeEnum.SYSTEM))	return 0;

			// The return codes are 0 for views that are never loaded live and -1 for a skipped
			// load, which happens when the entry is marked DO_NOT_REFRESH or was already loaded
			// and refresh is false. Otherwise the loader's count is returned.
			if(parent.IsGroupType(GroupTypeEnum.DO_NOT_REFRESH))	return -1;
			if(parent.IsGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_LIVE) && !refresh)	return -1;

			GroupEntryLoader loader = GetLoader(parent);
			loader.SetMachineTable(_machineTable);
			int cnt = loader.LoadLive(parent);
			loader.Dispose();

			// The entry is marked as loaded from live so that a later call without refresh does
			// not query the source again.
			parent.SetGroupState(GroupStateEnum.CHILDREN_LOADED_FROM_LIVE, true);
			
			return cnt;
		}		


		/// <summary>Returns the loader for the specified rootNode.</summary>
		/// <param name="entry">The root node.</param>
		private GroupEntryLoader GetLoader(GroupEntry entry)
		{
			GroupEntryLoader loader = null;
		
			if( entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY) )
			{ 
				loader = ActiveDirectoryLoader.GetLoader(entry);
			}
			else if( entry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD) )
			{ 
				loader = new NetHoodLoader();
			}
			else if( entry.IsGroupType(GroupTypeEnum.IP_NETWORK) )
			{ 
				// An IP scan entry carries its scan range in properties; a netmask value of "Y"
				// turns on netmask mode.
				loader = new IPScanLoader(entry.GetString("domain"), entry.GetString("ipaddr1"), entry.GetString("ipaddr2"), entry.GetString("netmask").Equals("Y"));
			}
			return loader;
		}

		#endregion

		#region DataStore methods
		

		/// <summary>
		/// Calls the before-save callbacks for all groups and for each machine with its data state.
		/// </summary>
		protected void BeforeSave()
		{

			if(dBeforeSaveGroup != null)
			{
				_BeforeSaveGroup(_rootParent);
			}
			if(dBeforeSaveMachine != null)
			{
				DataStateEnum dState;
				foreach(Machine machine in _machineTable)
				{
					// A machine's state is derived from all its group entries: it starts as NEW,
					// becomes EXISTING if any entry exists, and MODIFIED if any entry is modified,
					// regardless of the order in which the entries are seen.
					dState = DataStateEnum.NEW;
					foreach( GroupEntry grpEntry in machine.GetGroups())
					{
						if((grpEntry.DataState == DataStateEnum.EXISTING) && (dState == DataStateEnum.NEW ))
						{
							dState = grpEntry.DataState;
						}
						if(grpEntry.DataState == DataStateEnum.MODIFIED)
						{
							if((dState == DataStateEnum.EXISTING) || (dState == DataStateEnum.NEW))
							{
								dState = grpEntry.DataState;
							}
						}				
					}
					dBeforeSaveMachine(machine, dState);
				}
			}
		}
		private void _BeforeSaveGroup(GroupEntry entry)
		{
			// Each group is handed to the callback before its children, top-down from the hidden
			// root.
			dBeforeSaveGroup(entry);
			foreach(GroupEntry child in entry.Children)
			{
				_BeforeSaveGroup(child);
			}
		
		}
		/// <summary>
		/// Event that is called when save is complete. 
		/// This method accepts the changes and notifies any of the events that were waiting. 
		/// </summary>
		/// <param name="dataChanged">TRUE if the data has changed.</param>
		protected void AfterSave(bool dataChanged)
		{
			// Changes are accepted before the events are raised, so handlers see entries marked
			// EXISTING.
			AcceptChanges();
			if(dataChanged && _groupContainerChangeEvent != null )
				_groupContainerChangeEvent( this, new GroupEventArgs());
			if(_saveEvent != null)
				_saveEvent( this, new GroupEventArgs());

		}


		/// <summary>Accepts the changes in the tree.</summary>
		protected void AcceptChanges()
		{
			AcceptChanges( _rootParent.Children );
		}


		/// <summary>Recursive call that accept the changes in the tree.</summary>
		protected void AcceptChanges(GroupEntries entries)
		{
            foreach(GroupEntry entry in entries)
			{
				// Children are accepted before their parent, bottom-up.
				AcceptChanges(entry.Children);
		
				// Only entries marked for saving become EXISTING; unsaved entries keep their NEW
				// or MODIFIED state.
				if(entry.IsGroupState(GroupStateEnum.SAVE))
				{
					entry.DataState = DataStateEnum.EXISTING;
					if(entry.IsGroupType(GroupTypeEnum.MACHINE))
					{
						entry.Machine.DataState = DataStateEnum.EXISTING;
					}
				}
			}
		}

		#endregion

		#region System-Wide Machine/Grouping Data Synchronization and Network refresh

		private void _systemGroupDataStoreChangeEvent_Signal(object sender, sysEventArgs e)
		{
			// Another process has changed the shared data, so reload every root from the data
			// store before telling local subscribers.
			UpdateTreeFromDatabase();
			if(_groupDataStoreChangeEvent != null)
				_groupDataStoreChangeEvent( this, e );
		}


		private void _systemMachineDataStoreChangeEvent_Signal(object sender, sysEventArgs e)
		{
			// Reload the machines before notifying subscribers, so they see the updated data.
			UpdateMachinesFromDatabase();
			if(_machineDataStoreChangeEvent != null)
				_machineDataStoreChangeEvent( this, e );
		}


		/// <summary>Reloads all root nodes from the data store on group change event.</summary>
		private void UpdateTreeFromDatabase()
		{
			foreach(GroupEntry entry in GetRootEntries())
			{
				Load(entry, true, true, LoadTypeEnum.LOAD_FROM_DATASTORE);		
			}
		}

		/// <summary>Reloads the machines on machine change event.</summary>
		private void UpdateMachinesFromDatabase()
		{
			LoadMachines();
		}

		#endregion

		#region Dispose Methods

		/// <summary> Releases all resources. </summary>
		public void Dispose()
		{
			Dispose(true);
			// take this object off the finalization queue and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}


		/// <summary> Dispose code that is customized per class. </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Clearing the tree first means no entries outlive the container. Then the
				// cross-process listeners are released.
				Close();
				if(_systemGroupDataStoreChangeEvent != null)
					_systemGroupDataStoreChangeEvent.Dispose();
				if(_systemMachineDataStoreChangeEvent != null)
					_systemMachineDataStoreChangeEvent.Dispose();
			}
		}

		#endregion
	}
}
