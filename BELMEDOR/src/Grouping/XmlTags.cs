/*
 * Defines the element and attribute names for the group-tree and machine-table XML, most of them
 * one or two letters. The same letters recur across structs (n, i, e, d, o), so a tag's meaning
 * depends on the element it appears in.
 */
namespace BELMEDOR.Grouping{
	//---------------------------
	// Struct XmlGroupTag
	//---------------------------
	public struct XmlGroupTag {
		public const string GroupTreeRoot = "GroupTree";
		public const string Group = "g";
		public const string GroupID = "i";
		public const string OrigGroupID = "o";
		public const string GroupName = "n";
		public const string ParentID = "p";
		public const string GroupType = "t";
		public const string SubType = "s";
		public const string Selected   = "l";
		public const string EnabledFeatures = "e";
		public const string Depth = "h";
		public const string GroupDesc = "d";
		public const string GroupQuery = "q";
		public const string DataState = "ds";
		public const string GroupState = "gs";
		public const string DefaultAttributes = "da";
	}

	//---------------------------
	// Struct XmlMachineTag
	//---------------------------
	public struct XmlMachineTag {

		public const string DocRoot = "MachineTable";
		public const string Machine = "m";
		public const string MachineName = "n";
		public const string DomainName = "d";
		public const string MachineID = "i";
		public const string MachineFlags = "f";
		public const string AssociatedFeatures = "a";
		public const string EnabledFeatures = "e";
		public const string OrigEnabledFeatures = "o";
		/// <summary>
		/// Uses the same "y" as XmlPropertyTag.Property for property elements.
		/// </summary>
		public const string Property = "y";
		public const string MachineState = "ms";
	}

	//---------------------------
	// Struct XmlPropertyTag
	//---------------------------
	public struct XmlPropertyTag {
		public const string Property = "y";
		public const string PropertyKey = "k";
		public const string PropertyAttrib = "a";
		public const string PropertyValue = "v";
	}
}
