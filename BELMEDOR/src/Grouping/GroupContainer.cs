/*
 * Declares the operations on a tree of GroupEntry nodes. These cover finding, creating, moving,
 * copying and removing groups, per-feature save and selection marks, and adding several kinds of
 * root grouping. Loading and saving go through a SQL connection. In MasterGroupContainer,
 * SetDataSource must be called before Load or Save; without it, those calls do nothing or return
 * false.
 */
using System;
using System.Data.SqlClient;

namespace BELMEDOR.Grouping {
	//----------------------------------
	// Interface GroupContainer
	//----------------------------------
	public interface GroupContainer: IDisposable {
		void			Clear();
		void			Close();

		bool			IsADAvailable();
		bool			IsADAvailable(string domain, string user, string password);
		bool			IsIPNetworkAvailable();

		GroupEntry		Find(int groupType, int groupState, string groupName);
		GroupEntry		Find(GroupEntry root, int groupType, int groupState, string groupName);

		GroupEntry		NewGroup(string name, GroupEntry parent);
		void			RemoveGroup(GroupEntry entry, int featureNum);
		void			RemoveGroup(GroupEntry entry);
		void			RenameGroup(GroupEntry entry, string newName);
		void			MoveGroup(GroupEntry entry, GroupEntry tgtParent);
		GroupEntry		CopyGroup(GroupEntry entry, GroupEntry tgtParent, bool copyChildren);
		GroupEntry		CopyGroup(GroupEntry entry, GroupEntry tgtParent, bool copyChildren, GroupSourceEnum source);
		GroupEntry		CopyGroup(GroupEntry entry, GroupEntry tgtParent);
		GroupEntry		CopyGroup(GroupEntry entry, GroupEntry tgtParent, GroupSourceEnum source);
		GroupEntry		AddDomain(string domain, GroupEntry tgtParent);
		GroupEntry		AddMachine(string name, GroupEntry tgtParent);

		bool			SetForSave(GroupEntry entry, int featureNum, bool save, bool force);
		bool			IsSetForSave(GroupEntry entry, int featureNum);
		void			SetSelected(GroupEntry entry, int featureNum, bool enable);
		bool			IsSelected(GroupEntry entry, int featureNum);
		/// <summary>
		/// Answers with TriStateEnum NONE, SOME or ALL instead of a bool, so a partial selection
		/// can be told apart from a full one.
		/// </summary>
		TriStateEnum	IsAnySelected(GroupEntry entry, int featureNum, GroupSourceEnum source);
		TriStateEnum	IsAnySelected(GroupEntry entry, int featureNum, GroupSourceEnum source, bool findOne);
		void			SetMachineFlags(GroupEntry entry, int flags, bool enable);
		int				GetFlags(GroupEntry entry);
		bool			IsEnabledFeature(GroupEntry entry, int featureNum);
		bool			IsAlreadyLicensed(GroupEntry entry, int featureNum);
		bool			IsAssociatedFeature(GroupEntry entry, int featureNum);

		GroupEntry		GetRootEntry(GroupTypeEnum type);
		GroupEntries	GetRootEntries();

		GroupEntry		AddGrouping();
		GroupEntry		AddGrouping(string name);
		GroupEntry		AddSystemGrouping();
		GroupEntry		AddSystemGrouping(string name);
		GroupEntry		AddNetworkNeighborhood();
		GroupEntry		AddNetworkNeighborhood(string name);
		GroupEntry		AddActiveDirectory();
		GroupEntry		AddActiveDirectory(string name);
		GroupEntry		AddActiveDirectory(string domain, string user, string password);
		GroupEntry		AddActiveDirectory(string name, string domain, string user, string password);
		GroupEntry		AddIPNetwork();
		GroupEntry		AddIPNetwork(string name);
		GroupEntry		AddIPNetwork(string domain, bool useNetmask, string ipAddr1, string ipAddr2);
		GroupEntry		AddIPNetwork(string name, string domain, bool useNetmask, string ipAddr1, string ipAddr2);
		GroupEntry		AddMachineGroup(string name, string parentName, int flags, bool enabled, bool refresh);

		/// <summary>
		/// MasterGroupContainer reads loadType as bits: LOAD_ALL (3) is LOAD_FROM_DATASTORE (1)
		/// plus LOAD_LIVE (2). A null entry means the whole tree, and machine entries are skipped.
		/// </summary>
		void			Load(GroupEntry entry, bool loadMachines, bool refresh, LoadTypeEnum loadType);
		/// <summary>
		/// In MasterGroupContainer, null event names are built from the connection's server and
		/// database, so instances pointing at the same database end up with the same names.
		/// </summary>
		void			SetDataSource(SqlConnection conn, string groupChangedEventName, string machineChangedEventName);
		/// <summary>
		/// In MasterGroupContainer this returns false when no connection was set, and database
		/// failures surface as GroupException.
		/// </summary>
		bool			Save();
	}
}
