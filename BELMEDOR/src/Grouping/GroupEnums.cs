using System;

namespace BELMEDOR.Grouping{
	//--------------------------
	// Enum GroupTypeEnum
	//--------------------------
	public enum GroupTypeEnum {
		GROUPING = 1,
		ACTIVE_DIRECTORY = 2,
		NETWORK_NEIGHBORHOOD = 4,
		IP_NETWORK = 8,
		SYSTEM = 16,
		TEMPORARY = 2048,
		MACHINE_GROUP	= 4096,
		UNKNOWN = 32768,
		GROUP_TYPE_MASK = 65535,
		ROOT_CHILD = 131072,
		ROOT = 262144,
		ROOT_PARENT = 524288,
		DO_NOT_REFRESH = 1048576,
		DOMAIN = 2097152,
		MACHINE = 8388608
	};

	//--------------------------
	// Enum GroupStateEnum
	//--------------------------
	public enum GroupStateEnum {
		SAVE = 1,
		CHILDREN_LOADED_FROM_DB = 2,
		CHILDREN_LOADED_FROM_LIVE = 4,
		MACHINES_LOADED_DB = 8,
		MACHINES_LOADED_LIVE = 16,
		ORIGIN_DATABASE	= 32,
		ORIGIN_LIVE	= 64,
		ORIGIN_MANUAL = 128,
		DELETE = 256,
		DISPOSED = 32768
	};
	//--------------------------
	// Enum LoadTypeEnum
	//--------------------------
	public enum LoadTypeEnum {
		/// <summary>
		/// LOAD_ALL is LOAD_FROM_DATASTORE | LOAD_LIVE.
		/// </summary>
		LOAD_FROM_DATASTORE = 1,
		LOAD_LIVE = 2,
		LOAD_ALL = 3
	};
	//-------------------------------
	// Enum GroupSourceEnum
	//-------------------------------
	/// <summary>
	/// GroupSourceEnum defines values indicating
	/// whether the transaction is to be carried out
	/// on the current memory copy (object) of the group,
	/// on the version stored in the database, or both.
	/// </summary>
	public enum GroupSourceEnum {
		LIVE = 1, 
		DATABASE = 2,
		/// <summary>
		/// 255 sets every source bit.
		/// </summary>
		ALL = 255
	}
	
	//--------------------------------------------------
	// Enum MachineStateEnum
	//--------------------------------------------------
	public enum MachineStateEnum {
		SAVE = 1,
		MACHINE_INFO_SET = 2,
		MACHINE_INFO_FROM_AD = 16,
		MACHINE_INFO_FROM_NETHOOD = 32,
		MACHINE_FROM_AD = 64,
		MACHINE_FROM_NETHOOD = 128
	};
	//------------------------------------------------------
	// Enum FeatureTypeEnum
	//------------------------------------------------------
	public enum FeatureTypeEnum { ASSOCIATED_FEATURES = 0, ENABLED_FEATURES, NONE };
	//----------------------------------------
	// ADTypeEnum defines values that can be used for GroupEntrys that are
	// of type Active Directory
	//------------------------------------------
	public enum ADTypeEnum {
		UNKNOWN = 0, ROOT, ACTIVE_DIRECTORY, AD_DC, AD_OU, AD_CN, AD_COMPUTER, AD_GROUP 
	};
	//----------------------------------------
	// NetHoodTypeEnum defines values that can be used for GroupEntrys that are
	// of type NetworkNeighborhood
	//------------------------------------------
	public enum NetHoodTypeEnum {
		/// <summary>
		/// The order follows the neighborhood depth, and the values are stored as
		/// GroupEntry.SubType.
		/// </summary>
		UNKNOWN = 0, NETWORK_NEIGHBORHOOD, NETWORK_PROVIDER, DOMAIN, COMPUTER
	};
	//--------------------------
	// Enum TriStateEnum
	//--------------------------
	public enum TriStateEnum {
		NONE = 1, SOME = 2, ALL = 3
	};
	//--------------------------
	// Enum DataStateEnum
	//--------------------------
	public enum DataStateEnum {
		NEW = 1,
		EXISTING = 2,
		MODIFIED = 4,
		DELETED = 8
	};
	//--------------------------
	// Enum GroupPropertyAttribEnum
	//--------------------------
	public enum GroupPropertyAttribEnum {
		NONE = 0,
		SAVE = 1
	};

}
