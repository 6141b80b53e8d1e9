namespace BELMEDOR.Grouping
{
	using System;
	
	/// <summary>
	/// Class representing a machine.
	/// </summary>
	public class Machine
	{
		//Instance variables
		private int mID; //Unique machine identifier.
		private string mName; // machine name.
		private string mDnsHostName; // machine FQDN name.
		private string mDomain; // machine domain name.
		private int mFlags;
		private string mOSName; // OS name string. E.g. Windows XP, SLES.
		private string mOSVerInfo; // OS version string. E.g. Windows XP (Build 2600), x86; SLES 9(x86-64)
		private int mOSVerMajor; // OS version info. Major version.
		private int mOSVerMinor; // OS version info. Minor version. 
		private int mOSVerBuild; // OS build number.
		private int mOSServicePack;	// OS service pack number at the time of discovery.
		private string mOSServicePackDesc; //OS service pack version at the time of discovery.
		private int mStatusCode;
		private int mState;
		private GroupEntries mGroups;

		private uint mEnabledFeatures = 0;
		private uint mOrigEnabledFeatures = 0;
		private uint mAssociatedFeatures = 0;
		private DataStateEnum mDataState;

		private BELMEDOR.Collections.AttribProperties mProperties;

		//temporary next ID value calulator.
		private static int mNextID = 0;
		//empty groups to return when the machine has no group membership.
		private static readonly GroupEntries mEmptyGroups = new GroupEntries(0);
		
		/// <summary>
		/// Machine Constructor.
		/// </summary>
		public Machine(string name, string domain) : this(--mNextID, name, domain)
		{
		}

		/// <summary>
		/// Machine Constructor.
		/// </summary>
		public Machine(int id, string name, string domain)
		{
			mID = id;
			mName = name;
			mDomain = domain;
			mState = 0;
			mGroups = null;
			mDnsHostName = name;
			// New machines start as NEW. Setters only move EXISTING to MODIFIED, so a NEW machine
			// stays NEW however often it is edited.
			mDataState = DataStateEnum.NEW;
		}

		/// <summary>
		/// Set the unique machine identification code at time of creation.
		/// </summary>
		public int MachineID
		{
			get { return mID; }
			set 
			{ 
				if (value != mID)
				{
					mID = value;
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets the machine's name.
		/// </summary>
		public string Name
		{
			get { return mName; }
			set 
			{
				mName = value;
				if (mDataState == DataStateEnum.EXISTING)
				{
					mDataState = DataStateEnum.MODIFIED;
				}
			} 
		}

		/// <summary>
		/// Gets or Sets the machine's DNS host name.
		/// </summary>
		public string DnsHostName
		{
			get { return mDnsHostName; }
			set 
			{
				mDnsHostName = value;
				if (mDataState == DataStateEnum.EXISTING)
				{
					mDataState = DataStateEnum.MODIFIED;
				}
			} 
		}

		/// <summary>
		/// Gets or Sets the machine's domain name.
		/// </summary>
		public string Domain
		{
			get { return mDomain; }
			set 
			{
				mDomain = value;
				if (mDataState == DataStateEnum.EXISTING)
				{
					mDataState = DataStateEnum.MODIFIED;
				}
			} 
		}

		/// <summary>
		/// Get or Set the features enabled on the machine.
		/// </summary>

		public uint EnabledFeatures 
		{
			get { return mEnabledFeatures; }
			set 
			{
				if (value != mEnabledFeatures)
				{
					mEnabledFeatures = value;
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}
		
		/// <summary>
		/// Get or Set the Original features enabled on the machine.
		/// </summary>
		public uint OrigEnabledFeatures {get {return mOrigEnabledFeatures;} set {mOrigEnabledFeatures = value;}}
		
		/// <summary>
		/// Get or Set the features that are associated with the machine.
		/// </summary>
		public uint AssociatedFeatures 
		{
			get { return mAssociatedFeatures; }
			set 
			{
				if (value != mAssociatedFeatures)
				{
					mAssociatedFeatures = value;
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets the various status flags. 
		/// </summary>
		public int Flags
		{
			get { return mFlags; }
			set 
			{ 
				if (value != mFlags)
				{
					mFlags = value;
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}

		public BELMEDOR.Collections.AttribProperties Properties
		{
			get
			{
				return mProperties;
				}
			set
			{
				mProperties = value;
				if (mDataState == DataStateEnum.EXISTING)
				{
					mDataState = DataStateEnum.MODIFIED;
				}
			}
		}

		/// <summary>
		/// Gets or Sets the machine OS name.
		/// </summary>
		public string OSName
		{
			get { return mOSName; }
			set 
			{
				mOSName = value;
				if (mDataState == DataStateEnum.EXISTING)
				{
					mDataState = DataStateEnum.MODIFIED;
				}
			}
		} 

		/// <summary>
		/// Gets or Sets the machine OS version information.
		/// </summary>
		public string OSVersionInfo
		{
			get { return mOSVerInfo; }
			set 
			{
				mOSVerInfo = value;
				if (mDataState == DataStateEnum.EXISTING)
				{
					mDataState = DataStateEnum.MODIFIED;
				}
			}
		}

		/// <summary>
		/// Gets or Sets the OS version major number code at the time of discovery.
		/// </summary>
		public int OSVersionMajor
		{
			get { return mOSVerMajor; }
			set 
			{ 
				if (value != mOSVerMajor)
				{
					mOSVerMajor = value;
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets the OS version minor number code at the time of discovery.
		/// </summary>
		public int OSVersionMinor
		{
			get { return mOSVerMinor; }
			set 
			{ 
				if (value != mOSVerMinor)
				{
					mOSVerMinor = value;
					
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets the OS version build number at the time of discovery.
		/// </summary>
		public int OSVersionBuild
		{
			get { return mOSVerBuild; }
			set 
			{ 
				if (value != mOSVerBuild)
				{
					mOSVerBuild = value;
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets the OS service pack number at the time of discovery.
		/// </summary>
		public int OSServicePack
		{
			get { return mOSServicePack; }
			set 
			{ 
				if (value != mOSServicePack)
				{
					mOSServicePack = value;
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets the OS service pack version at the time of discovery.
		/// </summary>
		public string OSServicePackDescription
		{
			get { return mOSServicePackDesc; }
			set 
			{ 
				mOSServicePackDesc = value;
				if (mDataState == DataStateEnum.EXISTING)
				{
					mDataState = DataStateEnum.MODIFIED;
				}
			}
		}

		/// <summary>
		/// Gets or Sets the machines operational status.
		/// </summary>
		public int Status
		{
			get { return mStatusCode; }
			set 
			{ 
				if (value != mStatusCode)
				{
					mStatusCode = value;
					if (mDataState == DataStateEnum.EXISTING)
					{
						mDataState = DataStateEnum.MODIFIED;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets the persistance state.
		/// </summary>
		public DataStateEnum DataState
		{
			get { return mDataState; }
			// Written directly, with no transition rules applied.
			set { mDataState = value; }
		}

		/// <summary>
		/// Gets or Sets the machines operational state.
		/// </summary>
		public int State
		{
			get { return mState; }
			// Changing the state never marks the machine MODIFIED.
			set { mState = value; }
		}

		/// <summary>
		/// Set a status flag
		/// </summary>
		/// <param name="flags">flags to set.</param>
		/// <param name="enable">true - enable, false - disable</param>
		public void SetFlags(int flags, bool enable)
		{
			int curFlags = mFlags;

			if (enable)
			{
				mFlags |= flags;
			}
			else
			{
				mFlags &= ~flags;
			}

			// DataState changes only when the bit operation actually changed the flags, so setting
			// an already set flag has no effect.
			if (curFlags != mFlags)
			{
				if (mDataState == DataStateEnum.EXISTING)
				{
					mDataState = DataStateEnum.MODIFIED;
				}
			}
		}

		public object GetProperty(object key)
		{
			if (mProperties == null)
			{
				return null;
			}
			return mProperties.Get(key);
		}

		public void SetProperty(Object key, Object val)
		{
			if (mProperties == null)
			{
				// The property bag is created on first write. GetProperty returns null until then.
				mProperties = new BELMEDOR.Collections.AttribProperties();
			}
			mProperties.Add(key, val);
			if (mDataState == DataStateEnum.EXISTING)
			{
				mDataState = DataStateEnum.MODIFIED;
			}
		}
		/// <summary>
		/// Determines if a machine is a specific state.
		/// </summary>
		/// <param name="state">state to check.</param>
		/// <return> true - in this state, false - otherwise.</return>
		public bool IsState(MachineStateEnum state)
		{
			// True if any bit of the given state is set in mState.
			return (mState & (int)state) > 0;
		}

		/// <summary>
		/// Set a state, enable or diable.
		/// </summary>
		/// <param name="state">state to set.</param>
		/// <param name="enable">true - set the flag, false - disable the flag.</param>
		public void SetState(MachineStateEnum state, bool enable)
		{
			if (enable)
			{
				mState |= (int)state;
			}
			else
			{
				mState &= ~(int)state;
			}
		}

		/// <summary>
		/// Get all groups the machine belongs to.
		/// </summary>
		/// <returns>All groups of the machine.</returns>
		public GroupEntries GetGroups()
		{
			if (mGroups != null)
			{
				return mGroups;
			}
			else
			{
				// The same empty collection instance is returned for every machine without groups.
				return mEmptyGroups;
			}
		}

		/// <summary>
		/// Adds the specified group to the machine's group array.
		/// </summary>
		/// <param name="entry">Group entry to add.</param>
		public void AddGroup(GroupEntry entry)
		{
			if (mGroups == null)
			{
				// The group list is allocated lazily on the first AddGroup.
				mGroups = new GroupEntries(3);
			}
			
			// Duplicates are ignored. A newly added group marks the group entry MODIFIED, not the
			// machine.
			if (!mGroups.Contains(entry))
			{
				mGroups.Add(entry);
				if (entry.DataState == DataStateEnum.EXISTING)
				{
					entry.DataState = DataStateEnum.MODIFIED;
				}
			}
		}

		/// <summary>
		/// Remove a group from a machines group set.
		/// </summary>
		/// <param name="entry">Group entry to remove.</param>
		public void RemoveGroup(GroupEntry entry)
		{
			// Removing from a machine that never had groups does nothing.
			if (mGroups == null) 
			{
				return;
			}
			mGroups.Remove(entry);
		}
	}

	/// <summary>
	/// Collection of Machine instances that are maintained for local processing.
	/// </summary>
	public class MachineTable : System.Collections.IEnumerable
	{
		public class MachineEnumerator : System.Collections.IEnumerator, IDisposable
		{
			private System.Collections.IEnumerator mEnum;
			
			///<summary>
			///Collection enumerator constructor.
			///</summary>
			///<param name="list">Objects collection to enumerator.</param>
			public MachineEnumerator(System.Collections.ICollection list)
			{
				mEnum = list.GetEnumerator();
			}
			
			///<summary>
			///Reset enumerator to it's initial position.
			///</summary>
			public void Reset()
			{
				mEnum.Reset();
			}
			
			///<summary>
			///Get the current element.
			///</summary>
			public object Current
			{
				get {return mEnum.Current;}
			}
			
			///<summary>
			///Advances the enumerator position to the next element in the collection.
			///</summary>
			///<returns>True - if the enumerator position is successfully advanced, false - otherwise</returns>
			public bool MoveNext()
			{
				return mEnum.MoveNext();
			}

			public void Dispose()
			{
			}
		}

		const int KEY_FACTOR = 4999;

		//Instance variables
		private System.Collections.Hashtable _machineTableByName;
		private System.Collections.Hashtable _machineTableByID;

		private System.Object _syncObj = new System.Object();

		public MachineTable() : this(11) {}

		/// <summary>
		/// MachineTable constructor
		/// </summary>
		public MachineTable(int capacity)
		{
			// Both tables use load factor 0.8 and the same initial capacity.
			_machineTableByName = new BELMEDOR.Collections.Properties(capacity, .8F);
			_machineTableByID = new BELMEDOR.Collections.Properties(capacity, .8F);
		}

		public int Count
		{
			// The count comes from the ID table; the name table can differ if two machines share a
			// name key.
			get { return _machineTableByID.Count; }
		}

		/// <summary>
		/// Get a machine by it's unique identification code.
		/// </summary>
		/// <param name="machineID">Code assigned to the machine in a previous discovery.</param>
		/// <returns>The machine whose ID matches the specified code, or a Null reference
		/// if the machine is not found in the table.</returns>
		public Machine Get(int machineID)
		{
			// Table keys are the machine ID times KEY_FACTOR, so every lookup, add and remove must
			// apply the same factor. For example, ID 3 is stored under key 14997.
			machineID *= KEY_FACTOR;
			return (Machine)_machineTableByID[machineID];
		}

		/// <summary>
		/// Get a machine reference based on the network FQDN.
		/// </summary>
		/// <param name="domain">Domain where the machine is a member.</param>
		/// <param name="host">Machine hostname.</param>
		/// <returns>The machine whose network address components match the input
		/// parametrs, or a Null reference if the machine is not found in the table.</returns>
		public Machine Get(string domain, string host)
		{
			string machineContextName = domain.ToLower() + '/' + host.ToLower();
			return (Machine)_machineTableByName[machineContextName];
		}

		/// <summary>
		/// Remove the specified machine from the table.
		/// </summary>
		/// <param name="machine">Machine to remove.</param>
		public void Remove(Machine machine)
		{
			lock (_syncObj)
			{
				// The key is derived the same way as in Add, so the ID and Domain/Name must still
				// be the values the machine had when it was added, or the entries are not found.
				int id = machine.MachineID * KEY_FACTOR;
				_machineTableByID.Remove(id);
				// The name key is "domain/host" in lower case, built from the machine's current
				// Domain and Name.
				string machineContextName = machine.Domain.ToLower() + '/' + machine.Name.ToLower();
				_machineTableByName.Remove(machineContextName);
			}
		}

		/// <summary>
		/// Add a machine to the table.
		/// </summary>
		/// <param name="machine">Machine to add.</param>
		public void Add(Machine machine)
		{
			lock (_syncObj)
			{
				int id = machine.MachineID * KEY_FACTOR;
				// Name keys are lower-cased so lookups through Get(domain, host) ignore case.
				string machineContextName = machine.Domain.ToLower() + '/' + machine.Name.ToLower();

				// A new ID is added to both tables. A known ID overwrites both entries, so
				// re-adding a machine replaces it rather than throwing.
				if (! _machineTableByID.Contains(id))
				{
					_machineTableByID.Add(id, machine);
					_machineTableByName[machineContextName] = machine;
				}
				else
				{
					_machineTableByID[id] = machine;
					_machineTableByName[machineContextName] = machine;
				}
			}
		}

		/// <summary>
		/// Remove all elements from the table.  This method should be used with
		/// prudence.  Normally a Machine should remove itself from the table.
		/// </summary>
		public void Clear()
		{
			lock (_syncObj)
			{
				_machineTableByID.Clear();
				_machineTableByName.Clear();
			}
		}

		/// <summary>
		/// Get a collection enumerator for the machine table.
		/// </summary>
		/// <returns>IEnumerator object.</returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
			// Enumeration runs over the by-name table, so a machine appears once per distinct name
			// key.
			return new MachineEnumerator(_machineTableByName.Values);
		}
	}

	/// <summary>
	/// Loader to process machine data into MachineTable objects.
	/// </summary>
	public class MachineXmlLoader : IDisposable
	{
		private GroupTable _groupTable;
		private MachineTable _machineTable;
		private GroupEntry _rootGroup;
		//whether to include group listing from incoming xml.
		private bool _includeState;

		/// <summary>
		/// MachineTableLoader constructor.
		/// </summary>
		public MachineXmlLoader(GroupEntry treeRoot, GroupTable groupTable, MachineTable machineTable)
		{
			_rootGroup = treeRoot;
			_groupTable = groupTable;
			_machineTable = machineTable;
			_includeState = false;
		}

		/// <summary>
		/// Load xml data into machine objects for local processing.
		/// </summary>
		/// <param name="xmlData">xml list of machines which follows the machine
		/// list schema.</param>
		public void Load(string xmlData)
		{
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			xmlDoc.LoadXml(xmlData);
			ProcessDocument(xmlDoc);
		}

		/// <summary>
		/// Load xml data into machine objects for local processing.
		/// </summary>
		/// <param name="xmlWriter">contains collection of xml docs.</param>
		public void Load(MachineXmlWriter xmlWriter)
		{
			System.Xml.XmlDocument xmlDoc = null;
			foreach (string xmlData in xmlWriter)
			{
				xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.LoadXml(xmlData);
				ProcessDocument(xmlDoc);
			}
		}

		private void ProcessDocument(System.Xml.XmlDocument xmlDoc)
		{
			System.Xml.XmlNode rootNode;
			System.Xml.XmlNode node;

			// Only the first machine element is inspected. Once any document carries a state
			// element, state and groups are read for all later documents too.
			rootNode = xmlDoc.SelectSingleNode("/" + MachineXmlWriter.ELEM_ROOT + "/" + MachineXmlWriter.ELEM_MACHINE);
			if (! _includeState && rootNode != null)
			{
				node = rootNode.SelectSingleNode(MachineXmlWriter.ELEM_STATE);
				
				_includeState = (node != null);
			}

			foreach (System.Xml.XmlNode xmlNode
				in xmlDoc.SelectNodes("/" + MachineXmlWriter.ELEM_ROOT + "/" + MachineXmlWriter.ELEM_MACHINE))
			{
				ProcessMachineNode(xmlNode);
			}
		}

		private void ProcessMachineNode(System.Xml.XmlNode node)
		{
			int machineID = GetXmlNodeInt32(node, MachineXmlWriter.ELEM_ID);

			// An already known machine keeps its name and domain; only the flags, features, state
			// and groups below are overwritten from the XML.
			Machine machine = _machineTable.Get(machineID);
			if (machine == null)
			{
				machine = new Machine(machineID, GetXmlNodeText(node, MachineXmlWriter.ELEM_NAME),
					GetXmlNodeText(node, MachineXmlWriter.ELEM_DOMAIN));
				
				_machineTable.Add(machine);
			}
			
			machine.Flags = GetXmlNodeInt32(node, MachineXmlWriter.ELEM_FLAGS);
			// Feature masks are parsed as Int32 and cast to uint. A missing element yields 0.
			machine.EnabledFeatures = (uint)GetXmlNodeInt32(node, MachineXmlWriter.ELEM_ENABLED);
			machine.AssociatedFeatures = (uint)GetXmlNodeInt32(node, MachineXmlWriter.ELEM_ASSOCIATED);
			machine.OrigEnabledFeatures = (uint)GetXmlNodeInt32(node, MachineXmlWriter.ELEM_ORIGINAL);
			if (_includeState)
			{
				machine.State = GetXmlNodeInt32(node, MachineXmlWriter.ELEM_STATE);
				// Group IDs are read from the i children of g. IDs not found in the table or the
				// tree are skipped.
				foreach (System.Xml.XmlNode groupNode in node.SelectNodes(MachineXmlWriter.ELEM_GROUPS + "/" + MachineXmlWriter.ELEM_ID))
				{
					// Groups are only ever added here, so memberships absent from the XML are not
					// removed from an existing machine.
					int groupID = Int32.Parse(groupNode.InnerText);
					GroupEntry entry = Find(groupID);
					if (entry != null)
					{
						machine.AddGroup(entry);
					}
				}
			}
		}

		/// <summary>
		/// Looks in the group table first, then searches the tree from the root. A hit from the
		/// tree is cached in the table for later lookups.
		/// </summary>
		private GroupEntry Find(int groupID)
		{
			GroupEntry entry = _groupTable.Get(groupID);
			if (entry == null)
			{
				entry = _rootGroup.Find(groupID);
				if (entry != null)
				{
					_groupTable.Add(groupID, entry);
				}
			}
			return entry;
		}

		private int GetXmlNodeInt32(System.Xml.XmlNode node, string xPath)
		{
			System.Xml.XmlNode dataNode = node.SelectSingleNode(xPath);
			// A missing element reads as 0 rather than failing; malformed text still throws from
			// Parse.
			if (dataNode == null)
			{
				return 0;
			}
			return int.Parse(dataNode.InnerText);
		}

		private long GetXmlNodeInt64(System.Xml.XmlNode node, string xPath)
		{
			System.Xml.XmlNode dataNode = node.SelectSingleNode(xPath);
			if (dataNode == null)
			{
				return 0L;
			}
			return long.Parse(dataNode.InnerText);
		}

		private string GetXmlNodeText(System.Xml.XmlNode node, string xPath)
		{
			System.Xml.XmlNode dataNode = node.SelectSingleNode(xPath);
			if (dataNode == null)
			{
				return string.Empty;
			}
			return dataNode.InnerText;
		}

		private string GetXMLAttributeValue(System.Xml.XmlNode node, string xPath, string xattib)
		{
			System.Xml.XmlNode dataNode = node.SelectSingleNode(xPath);
			if (dataNode == null)
			{
				return string.Empty;
			}
			// Throws if the node exists but lacks the attribute.
			return dataNode.Attributes[xattib].Value;
		}

		#region IDisposable Members

		public void Dispose()
		{
			_groupTable = null;
			_machineTable = null;
			_rootGroup = null;
		}

		#endregion
	}

	public class MachineXmlWriter : MarshalByRefObject, System.Collections.IEnumerator, IDisposable
	{
		internal const string ELEM_ROOT = "MachineTable";
		internal const string ELEM_MACHINE = "m";
		internal const string ELEM_ID = "i";
		internal const string ELEM_NAME = "n";
		internal const string ELEM_DOMAIN = "d";
		internal const string ELEM_STATE = "ms";
		internal const string ELEM_GROUPS = "g";
		internal const string ELEM_ENABLED = "e";
		internal const string ELEM_ORIGINAL = "o";
		internal const string ELEM_ASSOCIATED = "a";
		internal const string ELEM_FLAGS = "f";
		private const int MIN_BUFFER_SIZE = 2048;
		private const int MACHINE_DATA_SIZE = 512;

		//results of processing a single machine element.
		private const int PROCESS_SUCCESS = 0;
		private const int PROCESS_BUFFER_FULL = -1;
		private const int PROCESS_COUNT_REACHED = -2;

		//whether the xml data should include state activity for a machine.
		private bool _includeState;
		private MachineTable _machineTable;
		private Machine _nextElement;
		private System.Text.StringBuilder _xmlBuff;
		private int _xmlSizeLimit;
		private int _totalProcessed;
		private System.Xml.XmlTextWriter _xmlw;
		private System.Collections.IEnumerator _machineEnum;

		/// <summary>
		/// MachineTableWriter constructor.
		/// </summary>
		public MachineXmlWriter(MachineTable machineTable, int maxBuffSize, bool includeState)
		{
			_machineTable = machineTable;
			_includeState = includeState;
			_machineEnum = machineTable.GetEnumerator();
			// Primes the first machine. A null _nextElement means no documents remain.
			if (_machineEnum.MoveNext())
			{
				_nextElement = _machineEnum.Current as Machine;
			}
			else
			{
				_nextElement = null;
			}
			SetMaxBuffSize(null, maxBuffSize);
		}

		private void SetMaxBuffSize(System.Text.StringBuilder buff, int maxBuffSize)
		{
			// Sets the chunk size limit. For example, with maxBuffSize 10000 and 5 machines, the
			// limit is min(10000-2048, 5*512) = 2560, and the buffer capacity is 2560+2048 = 4608.
			// With 1 machine, 512 is raised to the 2048 minimum.
			_xmlSizeLimit = maxBuffSize - MIN_BUFFER_SIZE;

			if (buff == null)
			{
				int sbSize = _machineTable.Count * MACHINE_DATA_SIZE;
				_xmlSizeLimit = (sbSize < _xmlSizeLimit ? sbSize : _xmlSizeLimit);
				if (_xmlSizeLimit < MIN_BUFFER_SIZE)
				{
					_xmlSizeLimit = MIN_BUFFER_SIZE;
				}
				// The extra MIN_BUFFER_SIZE leaves headroom, because the last element of a chunk
				// is written after the size check and may pass the limit.
				_xmlBuff = new System.Text.StringBuilder((_xmlSizeLimit + MIN_BUFFER_SIZE));
			}
			else
			{
				if (_xmlSizeLimit < MIN_BUFFER_SIZE)
				{
					_xmlSizeLimit = MIN_BUFFER_SIZE;
				}
			}
		}

		private void InitXml()
		{
			// The buffer is reused for every document, so Current only holds the most recent
			// chunk.
			_xmlBuff.Length = 0;
			System.IO.StringWriter sw = new System.IO.StringWriter(_xmlBuff);
			_xmlw = new System.Xml.XmlTextWriter(sw);
			_xmlw.WriteStartDocument();
			_xmlw.WriteStartElement(ELEM_ROOT);
		}
		
		private void CloseXml()
		{
			_xmlw.WriteEndDocument();
			_xmlw.Close();
			_xmlw = null;
		}

		#region IEnumerator Members

		public System.Object Current
		{
			// Valid after MoveNext has returned true, when the document has been closed into the
			// buffer.
			get { return _xmlBuff.ToString(); }
		}

		/// <summary>
		/// Move to the next document contained in the collection.
		/// </summary>
		/// <returns>True - the document is at a valid position.</returns>
		public bool MoveNext()
		{
			// Returns false only when no machine remains. Every call that returns true has written
			// at least one machine, since an empty document is well under the limit.
			if (_nextElement == null)
			{
				return false;
			}
			
			InitXml();

			// Zero means no count limit; only the buffer size ends a chunk.
			bool isFinalDoc = MoveNextList(0);

			CloseXml();

			return isFinalDoc;
		}

		private bool MoveNextList(int numToGet)
		{
			int num = 0;
			int processCode = PROCESS_SUCCESS;

			while (_nextElement != null)
			{
				// On a non-success code the current machine is not advanced past, so it begins the
				// next document.
				processCode = ProcessElement(_nextElement, numToGet, ref num);
				if (processCode != PROCESS_SUCCESS)
				{
					break;
				}
				if (_machineEnum.MoveNext())
				{
					_nextElement = _machineEnum.Current as Machine;
				}
				else
				{
					_nextElement = null;
				}
			}

			// Always true; MoveNext decides termination through _nextElement.
			return true;
		}

		private int ProcessElement(Machine machine, int numToGet, ref int numGotten)
		{
			// The size check comes before writing, so a chunk ends once its text reaches
			// _xmlSizeLimit.
			if (_xmlBuff.Length >= _xmlSizeLimit)
			{
				return PROCESS_BUFFER_FULL;
			}

			// Counters are bumped before the count check, so with a limit of n only n-1 machines
			// are written per document and the nth waits for the next one.
			numGotten++;
			_totalProcessed++;

			if (numToGet > 0)
			{
				if (numGotten >= numToGet)
				{
					return PROCESS_COUNT_REACHED;
				}
			}
			
			WriteMachineElement(machine);

			return PROCESS_SUCCESS;
		}

		protected virtual void WriteMachineElement(Machine machine)
		{
			_xmlw.WriteStartElement(ELEM_MACHINE);
			_xmlw.WriteElementString(ELEM_ID, machine.MachineID.ToString());
			_xmlw.WriteElementString(ELEM_NAME, machine.Name);
			_xmlw.WriteElementString(ELEM_DOMAIN, machine.Domain);
			_xmlw.WriteElementString(ELEM_ASSOCIATED, machine.AssociatedFeatures.ToString());
			_xmlw.WriteElementString(ELEM_ENABLED, machine.EnabledFeatures.ToString());
			_xmlw.WriteElementString(ELEM_ORIGINAL, machine.OrigEnabledFeatures.ToString());
			_xmlw.WriteElementString(ELEM_FLAGS, machine.Flags.ToString());
			// State and groups are written only when requested. The loader enables reading them
			// when it sees the ms element.
			if (_includeState)
			{
				_xmlw.WriteElementString(ELEM_STATE, machine.State.ToString());
				_xmlw.WriteStartElement(ELEM_GROUPS);
				foreach (GroupEntry ge in machine.GetGroups())
				{
					_xmlw.WriteElementString(ELEM_ID, ge.GroupID.ToString());
				}
				_xmlw.WriteEndElement();
			}
			_xmlw.WriteEndElement();
		}

		/// <summary>
		/// Rewinds to the first machine. The next MoveNext rebuilds the documents from the start.
		/// </summary>
		public void Reset()
		{
			//reset machine table enum to start
			_machineEnum.Reset();
			//get next element.
			if (_machineEnum.MoveNext())
			{
				_nextElement = _machineEnum.Current as Machine;
			}
			else
			{
				_nextElement = null;
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			// The returned enumerator shares this writer's position, so all enumerators over one
			// writer advance together.
			return new XmlDocEnumerator(this);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Closes a writer left open mid-document. Errors on close are ignored so Dispose
				// does not throw.
				if (_xmlw != null)
				{
					try
					{
						_xmlw.Close();
					}
					catch (System.Exception)
					{
					}
					_xmlw = null;
				}
			}
		}

		#endregion

		#region XmlDocEnumerator Inner Class

		/// <summary>
		/// Exposes an enumerator and simple collection behaviour for machine 
		/// xml documents that have been generated from the owning object.  The
		/// owning object can then wrap this class and use a foreach construct
		/// to select the xml document and process the data.
		/// </summary>
		public class XmlDocEnumerator : MarshalByRefObject, System.Collections.IEnumerator
		{
			private MachineXmlWriter _xmlWriter;

			public XmlDocEnumerator(MachineXmlWriter xmlWriter)
			{
				_xmlWriter = xmlWriter;
			}

			#region IEnumerator Members

			public void Reset()
			{
				_xmlWriter.Reset();
			}

			public object Current
			{
				get
				{
					return _xmlWriter.Current;
				}
			}

			public bool MoveNext()
			{
				return _xmlWriter.MoveNext();
			}

			#endregion
		}
		#endregion
	}
}
