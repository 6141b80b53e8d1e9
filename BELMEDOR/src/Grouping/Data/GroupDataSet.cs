/*
 * Keeps five in-memory tables, for groups, machines, machine-to-group links, the group tree and
 * properties, and converts between their rows and GroupEntry and Machine objects. Reading goes
 * through ConvertToGroup or UpdateToGroup, which pull a group's row, its properties under source
 * "G" and, for machine groups, its machine and that machine's properties under source "M". Writing
 * goes through AddUpdateGroup into StoreGroup, which fills the group row, its machine, its
 * properties and its tree row, and records newly created objects in ObjectMap. The caller's
 * MachineTable is shared: conversions add machines to it and deletions remove them from it.
 */
using System;
using System.Data;

using BELMEDOR.Share.Data;
using BELMEDOR.Collections;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for GroupDataSet.
	/// </summary>
	public class GroupDataSet : BaseDataSet
	{
		private GroupDataTable mGroupTable;
		private MachineDataTable mMachineDataTable;
		private MachineGroupDataTable mMachineGroupTable;
		private GroupTreeDataTable mGroupTreeTable;
		private PropertyDataTable mPropertyTable;

		/// <summary>
		/// Shared with the caller; machines read from rows are merged into it and deleted machines
		/// are removed from it.
		/// </summary>
		private MachineTable mMasterMachineTable;
		/// <summary>
		/// Filled only by the store methods: "G" plus a group ID maps to the GroupEntry and "M"
		/// plus a machine ID to the Machine whose row was newly created, and "GP" plus a source ID
		/// maps to the DataRow array of the properties last stored.
		/// </summary>
		private BELMEDOR.Collections.Properties mObjectTableMap;

		public GroupDataSet(MachineTable masterMachineList)
		{
			mMasterMachineTable = masterMachineList;
			this.Init();
		}

		public MachineTable MachineTable
		{
			get 
			{ 
				return mMasterMachineTable;
			}
			set
			{
				mMasterMachineTable = value;
			}
		}
		public BELMEDOR.Collections.Properties ObjectMap
		{
			get
			{
				return mObjectTableMap;
			}
		}

		private void Init()
		{
			ForeignKeyConstraint constraint;

			mObjectTableMap = new Properties(53);

			mGroupTable = new GroupDataTable("GroupInfo");
			mMachineDataTable = new MachineDataTable("Machine");
			mGroupTreeTable = new GroupTreeDataTable("GroupTree");
			mMachineGroupTable = new MachineGroupDataTable("MachineGroup");
			mPropertyTable = new PropertyDataTable("Property");

			this.Tables.Add(mGroupTable);
			this.Tables.Add(mMachineDataTable);
			this.Tables.Add(mGroupTreeTable);
			this.Tables.Add(mMachineGroupTable);
			this.Tables.Add(mPropertyTable);
			
			
			// The keys below find columns by enum index, while the relations further down name the
			// same columns as strings, so both must agree with the tables' column layout.
			constraint = new ForeignKeyConstraint("FK_MachineGroupID",
								mGroupTable.Columns[(int) GroupDataTable.ColumnEnum.GroupID],
								mMachineGroupTable.Columns[(int) MachineGroupDataTable.ColumnEnum.GroupID]);

			constraint.UpdateRule = Rule.Cascade;
			constraint.DeleteRule = Rule.Cascade;

			mMachineGroupTable.Constraints.Add(constraint);


			constraint = new ForeignKeyConstraint("FK_MachineID",
								mMachineDataTable.Columns[(int) MachineDataTable.ColumnEnum.MachineID],
								mMachineGroupTable.Columns[(int) MachineGroupDataTable.ColumnEnum.MachineID]);

			constraint.UpdateRule = Rule.Cascade;
			constraint.DeleteRule = Rule.Cascade;

			mMachineGroupTable.Constraints.Add(constraint);


			constraint = new ForeignKeyConstraint("FK_TreeGroupID",
							mGroupTable.Columns[(int) GroupDataTable.ColumnEnum.GroupID],
							mGroupTreeTable.Columns[(int) GroupTreeDataTable.ColumnEnum.GroupID]);

			constraint.UpdateRule = Rule.Cascade;
			constraint.DeleteRule = Rule.Cascade;

			mGroupTreeTable.Constraints.Add(constraint);


			//
			// Relations are ignored by the .NET data framework, so do not bother.
			//
			this.EnforceConstraints = false;


			// GroupTree1 leads from a group to its own tree rows, GroupTree2 to the tree rows
			// whose parent is that group, and GroupTree from a tree row to the tree rows beneath
			// it.
			this.Relations.Add("MachineGroupToMachine", 
						mMachineDataTable.Columns["MachineID"],
						mMachineGroupTable.Columns["MachineID"]);

			this.Relations.Add("MachineGroupToGroup", 
						mGroupTable.Columns["GroupID"],
						mMachineGroupTable.Columns["GroupID"]);

			this.Relations.Add("GroupTree1",
						mGroupTable.Columns["GroupID"],
						mGroupTreeTable.Columns["GroupID"]);

			this.Relations.Add("GroupTree2",
						mGroupTable.Columns["GroupID"],
						mGroupTreeTable.Columns["ParentGroupID"]);

			this.Relations.Add("GroupTree",
						mGroupTreeTable.Columns["GroupID"],
						mGroupTreeTable.Columns["ParentGroupID"]);
		}

		public GroupDataTable GroupDataTable 
		{ 
			get 
			{
				return mGroupTable;
			}
		}
		public MachineDataTable MachineDataTable
		{
			get
			{
				return mMachineDataTable;
			}
		}
		public MachineGroupDataTable MachineGroupDataTable
		{
			get
			{
				return mMachineGroupTable;
			}
		}
		public GroupTreeDataTable GroupTreeDataTable
		{
			get
			{
				return mGroupTreeTable;
			}
		}
		public PropertyDataTable PropertyDataTable
		{
			get
			{
				return mPropertyTable;
			}
		}
		
		/// <summary>
		/// Skips entries that are already in the database, together with their machine for machine
		/// groups; anything else is written. For example, an EXISTING machine group whose Machine
		/// is not EXISTING is still stored.
		/// </summary>
		public void AddUpdateGroup(GroupEntry entry)
		{
			if ((entry.DataState != DataStateEnum.EXISTING)
				|| (entry.IsGroupType(GroupTypeEnum.MACHINE) && entry.Machine.DataState != DataStateEnum.EXISTING))
			{
				this.StoreGroup(entry);
			}
		}
		/// <summary>
		/// Rebuilds a GroupEntry from the loaded row for groupID and attaches it to parent, which
		/// must not be null because its GroupID is compared with parentID. Throws GroupException
		/// with GROUPINFO_DATAROW_NOT_FOUND when no row has that ID.
		/// </summary>
		public GroupEntry ConvertToGroup(int groupID, int parentID, GroupEntry parent)
		{
			DataRow groupRow = this.GroupDataTable.Rows.Find(groupID);

			if (groupRow == null)
			{
				throw new BELMEDOR.Grouping.Exception.GroupException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.GROUPINFO_DATAROW_NOT_FOUND, groupID.ToString());
			}

			GroupEntry group = new GroupEntry((GroupTypeEnum) groupRow[(int) GroupDataTable.ColumnEnum.GroupType],
											(string) groupRow[(int) GroupDataTable.ColumnEnum.GroupName]);

			group.GroupID = groupID;

			this.UpdateToGroup(groupID, groupRow, group);

			group.Parent = parent;

			if (parent.GroupID == parentID)
			{
				group.DataState = DataStateEnum.EXISTING;
			}


			return group;
		}

		/// <summary>
		/// Refreshes an existing entry from the loaded row; does nothing when no row has that ID.
		/// </summary>
		public void UpdateToGroup(int groupID, GroupEntry entry)
		{
			DataRow groupRow = this.GroupDataTable.Rows.Find(groupID);

			if (groupRow != null)
			{
				this.UpdateToGroup(groupID, groupRow, entry);
			}
		}
		
		/// <summary>
		/// Merges every loaded machine row into the master table: a Machine already held under the
		/// same ID is updated in place, otherwise a new one is built, and either way its "M"
		/// properties are reloaded.
		/// </summary>
		public void UpdateMachines()
		{
			DataRowCollection rows = mMachineDataTable.Rows;
			Machine machine;

			foreach(DataRow row in rows)
			{
				int machineID = (int) row[(int) MachineDataTable.ColumnEnum.MachineID];

				machine = this.mMasterMachineTable.Get(machineID);

				if (machine == null)
				{
                    machine = ConvertToMachine(machineID, row, null);
				}
				else
				{
                    machine = ConvertToMachine(machineID, row, machine);
				}

				mMasterMachineTable.Add(machine);
			}
		}

		/// <summary>
		/// Copies one group row into entry, marks it as saved and as coming from the database, and
		/// at the end marks it EXISTING, which lets AddUpdateGroup skip it.
		/// </summary>
		private void UpdateToGroup(int groupID, DataRow row, GroupEntry entry)
		{
			entry.SubType = (int) row[(int) GroupDataTable.ColumnEnum.SubType];

			entry.SetGroupState(GroupStateEnum.SAVE, true);
			entry.SetGroupState(GroupStateEnum.ORIGIN_DATABASE, true);

			// In the default unchecked context the int is read as a uint with the same bits, so a
			// stored -1 reads as 4294967295.
			entry.Selected = ((uint)(int) row[(int) GroupDataTable.ColumnEnum.Selected]);
			entry.EnabledFeatures = ((uint)(int) row[(int) GroupDataTable.ColumnEnum.EnabledFeatures]);

			int key;

			key = (int) GroupDataTable.ColumnEnum.GroupDesc;
			// DBNull in the description or query column becomes null instead of failing the string
			// cast.
			entry.Description = row.IsNull(key) ? null : (string) row[key];

			key = (int) GroupDataTable.ColumnEnum.Query;
			entry.Query = row.IsNull(key) ? null : (string) row[key];


			// Rows found are added into the entry's current collection, replacing values under
			// matching keys; the result stays null when the entry had none and no rows match.
			entry.Properties = this.RetrieveProperties(entry.Properties, "G", groupID);

			if (entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				// The link table is searched by group ID alone, so each machine group leads to at
				// most one machine.
				DataRow machineGroupRow = this.mMachineGroupTable.Rows.Find(groupID);

				if (machineGroupRow != null)
				{
					int machineID = (int) machineGroupRow[(int) MachineGroupDataTable.ColumnEnum.MachineID];

					Machine machine = this.ConvertToMachine(machineID);

					if (machine != null)
					{
						entry.Machine = machine;

						// Records where the machine came from by group type; network-neighborhood
						// and IP-network groups both set MACHINE_FROM_NETHOOD.
						if (entry.IsGroupType(GroupTypeEnum.ACTIVE_DIRECTORY))
						{
							machine.SetState(MachineStateEnum.MACHINE_FROM_AD, true);
						}
						else if (entry.IsGroupType(GroupTypeEnum.NETWORK_NEIGHBORHOOD))
						{
							machine.SetState(MachineStateEnum.MACHINE_FROM_NETHOOD, true);
						}
						else if (entry.IsGroupType(GroupTypeEnum.IP_NETWORK))
						{
							machine.SetState(MachineStateEnum.MACHINE_FROM_NETHOOD, true);
						}


						// The machine's features replace the value just read from the group row.
						entry.EnabledFeatures = machine.EnabledFeatures;

						machine.AddGroup(entry);
					}
				}
			}
			
			entry.DataState = DataStateEnum.EXISTING;
		}

		/// <summary>
		/// Builds the filter from srcTable and srcID, for example SrcTable = 'G' AND SrcID = 7, and
		/// turns each matching row into a typed value with its attribute bits. A new collection
		/// sized to the match count is made only when props is null and at least one row matches;
		/// otherwise props comes back as given, possibly null.
		/// </summary>
		protected virtual BELMEDOR.Collections.AttribProperties RetrieveProperties(BELMEDOR.Collections.AttribProperties props, 
											  string srcTable, int srcID)
		{
			DataRow[] rows = mPropertyTable.Select("SrcTable = '" + srcTable + "' AND SrcID = " + srcID);

			if (rows.Length > 0)
			{
				if (props == null)
				{
					props = new AttribProperties(rows.Length);
				}

				foreach(DataRow row in rows)
				{
					string key = (string) row[(int) PropertyDataTable.ColumnEnum.PropKey];
					// Only the first character of the type column is used; it picks the conversion
					// in ConvertToObject.
					char dataType = ((string) row[(int) PropertyDataTable.ColumnEnum.PropType])[0];
					int attrib = (int) row[(int) PropertyDataTable.ColumnEnum.PropAttrib];
					string data = (string) row[(int) PropertyDataTable.ColumnEnum.PropValue];

					object objVal = ConvertToObject(data, dataType);

					props.Add(key, objVal, attrib);
				}
			}

			return props;
		}
		/// <summary>
		/// Turns stored text back into the type named by its code: 'I' gives an int through
		/// Int32.Parse, 'L' a long through Int64.Parse, and 'C' or any other code the text itself.
		/// For example, ("42", 'I') yields 42; Parse throws FormatException on text that is not a
		/// number.
		/// </summary>
		private object ConvertToObject(string data, char dataType)
		{
			if (data == null)
			{
				return null;
			}

			object objVal;

			if (dataType == 'C')
			{
				objVal = (string) data;
			}
			else if (dataType == 'I')
			{
				objVal = Int32.Parse(data);
			}
			else if(dataType == 'L')
			{
				objVal = Int64.Parse(data);
			}
			// Default to string type
			else
			{
				objVal = (string) data;
			}

			return objVal;
		}
		/// <summary>
		/// Reverse of ConvertToObject for saving: strings, ints and longs map to 'C', 'I' and 'L',
		/// and any other value is saved as 'C' with its ToString text, so it reads back as a
		/// string.
		/// </summary>
		private char GetObjectTypeAsChar(object val)
		{
			char cVal;

			if (val is string)
			{
				cVal = 'C';
			}
			else if(val is int)
			{
				cVal = 'I';
			}
			else if(val is long)
			{
				cVal = 'L';
			}
			// Default to string type
			else
			{
				cVal = 'C';
			}

			return cVal;
		}
		
		/// <summary>
		/// Writes entry into the group table, creating the row when its ID is new and registering
		/// the entry in ObjectMap under "G" plus the ID, for example "G12". Every column is
		/// rewritten on each call; after that come the machine for machine groups, the properties
		/// when any keys exist, and the tree row, in that order.
		/// </summary>
		private void StoreGroup(GroupEntry entry)
		{
			DataRow groupRow = mGroupTable.Rows.Find(entry.GroupID);

			if (groupRow == null)
			{
				groupRow = mGroupTable.NewRow();
				mGroupTable.Rows.Add(groupRow);

				mObjectTableMap.Add("G" + entry.GroupID, entry);
			}

			groupRow[(int) GroupDataTable.ColumnEnum.GroupID] = entry.GroupID;
			groupRow[(int) GroupDataTable.ColumnEnum.GroupName] = entry.Name;
			groupRow[(int) GroupDataTable.ColumnEnum.GroupPath] = entry.GetPath();
			groupRow[(int) GroupDataTable.ColumnEnum.GroupDesc] = entry.Description;
			groupRow[(int) GroupDataTable.ColumnEnum.GroupType] = entry.GroupType;
			groupRow[(int) GroupDataTable.ColumnEnum.SubType] = (int) entry.SubType;
			groupRow[(int) GroupDataTable.ColumnEnum.Selected] = (int) entry.Selected;
			groupRow[(int) GroupDataTable.ColumnEnum.EnabledFeatures] = (int) entry.EnabledFeatures;

			if (entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				this.StoreMachine(entry.Machine, entry.GroupID);
			}

			if (entry.GetPropertyKeys().Count > 0)
			{
				this.StoreGroupProperties(entry);
			}
			
			// An entry without a parent is stored under parent 0.
			int parentID = (entry.Parent != null) ? entry.Parent.GroupID : 0;
			// The tree table is keyed by parent ID then group ID, so the same group under a
			// different parent gets a row of its own.
			groupRow = mGroupTreeTable.Rows.Find(new Object[] {parentID, entry.GroupID});

			if (groupRow == null)
			{
				groupRow = mGroupTreeTable.NewRow();
				groupRow[(int) GroupTreeDataTable.ColumnEnum.GroupID] = entry.GroupID;
				groupRow[(int) GroupTreeDataTable.ColumnEnum.ParentGroupID] = parentID;
				mGroupTreeTable.Rows.Add(groupRow);
			}

			// Depth and SeqNum are rewritten even when the tree row already existed, so they
			// follow the entry's current position.
			groupRow[(int) GroupTreeDataTable.ColumnEnum.Depth] = entry.Depth;
			// SeqNum is the entry's index among its parent's children, for example 2 for the third
			// child; 0 for an entry without a parent.
			groupRow[(int) GroupTreeDataTable.ColumnEnum.SeqNum] = (entry.Parent != null) ? entry.Parent.Children.IndexOf(entry) : 0;

		}
		private void StoreGroupProperties(GroupEntry entry)
		{
			this.StoreProperties("G", entry.GroupID, entry.Properties, entry);
		}
		/// <summary>
		/// Writes each property that passes SaveProperty as a row holding its type code, attribute
		/// bits and ToString text, then records all rows written in ObjectMap under "GP" plus
		/// srcID. A null props writes nothing and records nothing.
		/// </summary>
		protected virtual void StoreProperties(string srcTable, int srcID, AttribProperties props, GroupEntry entry)
		{
			if (props == null)
			{
				return;
			}

			System.Collections.ArrayList propRows = new System.Collections.ArrayList(props.Count);
			char dataType = '\0';
			object val = null;
			bool saveProp = false;
			Attributes attrib = null;

			foreach (string key in props.Keys)
			{
				if (key != null)
				{
					// Retrieve the attribute values previously determined
					// for the group and assigned to the current property.
					attrib = (Attributes) props.GetAttributes(key);

					saveProp = this.SaveProperty(key, attrib);

					if (saveProp)
					{
						val = props.Get(key);

						dataType = this.GetObjectTypeAsChar(val);

						this.StoreProperty(propRows, srcTable, srcID, key,
										dataType.ToString(), attrib.Value, val.ToString());
					}
				}
			}

			mObjectTableMap.Add("GP" + srcID, propRows.ToArray(typeof(DataRow)));

		}
		private void StoreProperty(System.Collections.ArrayList propRows, string srcTable, int srcID,
									string key, string dataType, int attrib, string val)
		{
			DataRow propRow;

			// The property table is keyed by source ID, source table and key, in that order.
			propRow = mPropertyTable.Rows.Find(new object[] {srcID, srcTable, key});

			if (propRow == null)
			{
				// The identifying columns are set only on a new row; an existing row keeps them
				// and has only its type, attributes and value overwritten.
				propRow = mPropertyTable.NewRow();
				propRow[(int) PropertyDataTable.ColumnEnum.SrcTable] = srcTable;
				propRow[(int) PropertyDataTable.ColumnEnum.SrcID] = srcID;
				propRow[(int) PropertyDataTable.ColumnEnum.PropKey] = key;

				mPropertyTable.Rows.Add(propRow);
			}

			propRow[(int) PropertyDataTable.ColumnEnum.PropType] = dataType;
			propRow[(int) PropertyDataTable.ColumnEnum.PropAttrib] = attrib;
			propRow[(int) PropertyDataTable.ColumnEnum.PropValue] = val;

			propRows.Add(propRow);
		}
		/// <summary>
		/// By default only properties with bit 1 set are saved; a value added through Add without
		/// attributes has 0 and is skipped.
		/// </summary>
		protected virtual bool SaveProperty(string key, Attributes attrib)
		{
			return attrib.IsAttributeEnabled(1);
		}
		
		/// <summary>
		/// Marks the group row deleted, removes a machine group's machine once no link row still
		/// names it, and deletes the rows for the entry's current property keys.
		/// </summary>
		public void DeleteGroup(GroupEntry entry)
		{
			DataRow groupRow = mGroupTable.Rows.Find(entry.GroupID);

			if (groupRow != null)
			{
				groupRow.Delete();
			}

			if (entry.IsGroupType(GroupTypeEnum.MACHINE))
			{
				// DataTable.Select leaves out rows already marked deleted, so only links still in
				// effect are counted.
				DataRow[] rows = mMachineGroupTable.Select("MachineID = " + entry.Machine.MachineID);

				if (rows.Length == 0)
				{
					this.DeleteMachine(entry.GroupID, entry.Machine);
				}
			}

			this.DeleteGroupProperties(entry);
		}
		private void DeleteGroupProperties(GroupEntry entry)
		{
			this.DeleteProperties("G", entry.GroupID, entry.Properties);
		}
		/// <summary>
		/// Deletes only the rows for keys in props now; property rows for keys no longer in the
		/// collection stay.
		/// </summary>
		protected virtual void DeleteProperties(string srcTable, int srcID, AttribProperties props)
		{
			if (props == null)
			{
				return;
			}

			foreach (string key in props.Keys)
			{
				if (key != null)
				{
					DataRow propRow = mPropertyTable.Rows.Find(new object[] {srcID, srcTable, key});

					if (propRow != null)
					{
						propRow.Delete();
					}
				}
			}
		}
		/// <summary>
		/// Deletes the machine's row, drops the machine from the master table and sets its feature
		/// baseline to its current features.
		/// </summary>
		private void DeleteMachine(int grpID, Machine machine)
		{
			DataRow machineRow = mMachineDataTable.Rows.Find(machine.MachineID);

			if (machineRow != null)
			{
				machineRow.Delete();
			}

			mMasterMachineTable.Remove(machine);

            machine.OrigEnabledFeatures = machine.EnabledFeatures;
		}

		private Machine ConvertToMachine(int machineID)
		{
			DataRow row = mMachineDataTable.Rows.Find(machineID);

			if (row == null)
			{
				return null;
			}

			return ConvertToMachine(machineID, row, null);
        }
        /// <summary>
        /// Picks the Machine to fill: the one passed in, else the master table's entry for
        /// machineID, else a new one built from name and domain. It then copies the row's features,
        /// flags and OS fields, reloads properties under source "M", adds the machine to the master
        /// table and marks it EXISTING.
        /// </summary>
        private Machine ConvertToMachine(int machineID, DataRow row, Machine machine)
        {
            if (machine == null)
            {
                machine = mMasterMachineTable.Get(machineID);
            }

            if (machine == null)
            {
                machine = new Machine(machineID, (string)row[(int)MachineDataTable.ColumnEnum.MachineName], (string)row[(int)MachineDataTable.ColumnEnum.DomainName]);
            }
            else
            {
                machine.MachineID = machineID;
                
                machine.Name = (string)row[(int)MachineDataTable.ColumnEnum.MachineName];
                machine.Domain = (string)row[(int)MachineDataTable.ColumnEnum.DomainName];
            }
        

            machine.EnabledFeatures = ((uint)(int)row[(int)MachineDataTable.ColumnEnum.EnabledFeatures]);
            // The baseline is set to the loaded value; StoreMachine and DeleteMachine set it the
            // same way.
            machine.OrigEnabledFeatures = machine.EnabledFeatures;
            machine.AssociatedFeatures = ((uint)(int)row[(int)MachineDataTable.ColumnEnum.AssociatedFeatures]);

            int key;

            key = (int)MachineDataTable.ColumnEnum.Flags;
            // Nullable flag and OS columns fall back to 0 for numbers and null for text.
            int flags = row.IsNull(key) ? 0 : (int)row[key];
            machine.SetFlags(flags, true);

            key = (int)MachineDataTable.ColumnEnum.OSServicePack;
            machine.OSServicePack = row.IsNull(key) ? 0 : (int)row[key];

            key = (int)MachineDataTable.ColumnEnum.OSServicePackDesc;
            machine.OSServicePackDescription = row.IsNull(key) ? null : (string)row[key];

            key = (int)MachineDataTable.ColumnEnum.OSVerBuild;
            machine.OSVersionBuild = row.IsNull(key) ? 0 : (int)row[key];

            key = (int)MachineDataTable.ColumnEnum.OSVerInfo;
            machine.OSVersionInfo = row.IsNull(key) ? null : (string)row[key];

            key = (int)MachineDataTable.ColumnEnum.OSVerMajor;
            machine.OSVersionMajor = row.IsNull(key) ? 0 : (int)row[key];

            key = (int)MachineDataTable.ColumnEnum.OSVerMinor;
            machine.OSVersionMinor = row.IsNull(key) ? 0 : (int)row[key];


            machine.Properties = this.RetrieveProperties(machine.Properties, "M", machineID);

            mMasterMachineTable.Add(machine);

            machine.DataState = DataStateEnum.EXISTING;

            return machine;
        }
		/// <summary>
		/// Writes machine into the machine table, registering a newly created row in ObjectMap
		/// under "M" plus its ID, then stores its properties under source "M" when it has any and
		/// adds a link row for groupID if none exists. An existing link row keeps its MachineID.
		/// </summary>
		private void StoreMachine(Machine machine, int groupID)
		{
			DataRow machineRow = mMachineDataTable.Rows.Find(machine.MachineID);

			if (machineRow == null)
			{
				machineRow = mMachineDataTable.NewRow();
				mMachineDataTable.Rows.Add(machineRow);

				mObjectTableMap.Add("M" + machine.MachineID, machine);
			}

			machineRow[(int) MachineDataTable.ColumnEnum.MachineID] = machine.MachineID;
			machineRow[(int) MachineDataTable.ColumnEnum.MachineName] = machine.Name;
			machineRow[(int) MachineDataTable.ColumnEnum.DomainName] = machine.Domain;
			machineRow[(int) MachineDataTable.ColumnEnum.Flags] = machine.Flags;
			machineRow[(int) MachineDataTable.ColumnEnum.DnsHostName] = machine.DnsHostName;
			machineRow[(int) MachineDataTable.ColumnEnum.AssociatedFeatures] = (int) machine.AssociatedFeatures;
			machineRow[(int) MachineDataTable.ColumnEnum.EnabledFeatures] = (int) machine.EnabledFeatures;
			machineRow[(int) MachineDataTable.ColumnEnum.OSServicePack] = machine.OSServicePack;
			machineRow[(int) MachineDataTable.ColumnEnum.OSServicePackDesc] = machine.OSServicePackDescription;
			machineRow[(int) MachineDataTable.ColumnEnum.OSVerBuild] = machine.OSVersionBuild;
			machineRow[(int) MachineDataTable.ColumnEnum.OSVerInfo] = machine.OSVersionInfo;
			machineRow[(int) MachineDataTable.ColumnEnum.OSVerMajor] = machine.OSVersionMajor;
			machineRow[(int) MachineDataTable.ColumnEnum.OSVerMinor] = machine.OSVersionMinor;


			machine.OrigEnabledFeatures = machine.EnabledFeatures;

			if (machine.Properties != null && machine.Properties.Count > 0)
			{
				this.StoreProperties("M", machine.MachineID, machine.Properties, null);
			}

			DataRow machineGroupRow = mMachineGroupTable.Rows.Find(groupID);

			if (machineGroupRow == null)
			{
				machineGroupRow = mMachineGroupTable.NewRow();
				machineGroupRow[(int) MachineGroupDataTable.ColumnEnum.GroupID] = groupID;
				machineGroupRow[(int) MachineGroupDataTable.ColumnEnum.MachineID] = machine.MachineID;

				mMachineGroupTable.Rows.Add(machineGroupRow);
			}
		}
	}
}
