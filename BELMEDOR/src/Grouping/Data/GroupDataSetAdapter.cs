/*
 * Loads a group hierarchy with its machines, tree links, memberships and properties through five
 * table adapters, and keeps IDs consistent on save. Load gives every adapter a select filtered by
 * one shared group condition, optionally joined to a temporary #Groups table, then runs the base
 * load. On insert, paired RowUpdating/RowUpdated handlers pass a row's temporary negative ID
 * through mRowUpdatedPrevID. They then write the new database ID into cached objects and property
 * rows found in ObjectMap.
 */
using System.Text ;
using System.Data ;
using System.Data.SqlClient ;

using BELMEDOR.Share ;
using BELMEDOR.Share.Data ;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for GroupDataSetAdapter.
	/// </summary>
	public class GroupDataSetAdapter : BaseDataSetAdapter
	{
		// groups
		private BaseSqlAdapter mGroupAdapter;
		private BaseSqlAdapter mMachineAdapter;
		private BaseSqlAdapter mGroupTreeAdapter;
		private BaseSqlAdapter mMachineGroupAdapter;

		// Properties
		private BaseSqlAdapter mPropertyAdapter;

		// so that we can continue updating the parent of children
		private int mRowUpdatedPrevID;
		
		/// <summary>
		/// InitDataAdapters must come first, because the adapter fields stay null until it creates
		/// them.
		/// </summary>
		public GroupDataSetAdapter(GroupDataSet ds, SqlConnection conn) : base(ds)
		{
			InitDataAdapters(conn);
			Add(mGroupAdapter);
			Add(mMachineAdapter);
			Add(mGroupTreeAdapter);
			Add(mMachineGroupAdapter);
			Add(mPropertyAdapter);
		}

		/// <summary>
		/// A null entry gives group ID 0. Example: loadChildren and loadMachines both false with ID
		/// 5 gives "1=1 AND g.GroupType &lt; 8388608 AND g.GroupID =5". The 1=1 lets every later
		/// clause start with AND.
		/// </summary>
		public void Load(GroupEntry entry, bool loadChildren, bool loadMachines, SqlConnection conn, SqlTransaction tran)
		{
			StringBuilder groupCond = new StringBuilder(128);

			string gTree = "#Groups t";
			int groupID = (entry != null) ? entry.GroupID : 0;

			StringBuilder sql = new StringBuilder(256);
			SqlCommand cmd = null;
			if(loadChildren)
			{
				// With loadChildren, procLoadGroups fills #Groups with the IDs to load, and every
				// query joins it as t.
				sql.Append("CREATE TABLE #Groups (GroupID int);");
				sql.Append("EXEC procLoadGroups ").Append(groupID).Append(';');
				sql.Append("CREATE INDEX idx_tmp_groups ON #Groups(GroupID);");
				cmd = new SqlCommand(sql.ToString(), conn, tran);
				cmd.CommandTimeout = 600;
				cmd.ExecuteNonQuery();

				groupCond.Append("g.GroupID = t.GroupID");
			}
			else
			{
				groupCond.Append("1=1");
			}
			if(!loadMachines)
			{
				groupCond.Append(" AND g.GroupType < ").Append(8388608);
			}
			if(!loadChildren)
			{
				groupCond.Append(" AND g.GroupID =").Append(groupID);
			}

			sql.Length = 0;
			// Each query below puts a group table under alias g, because the shared groupCond
			// refers to g.
			sql.Append(SqlStringBuilder.BuildSelect(mGroupAdapter.Table, "g", null));
			if(loadChildren)
			{
				sql.Append(',').Append(gTree);
			}
			sql.Append(" WHERE ").Append(groupCond);
			mGroupAdapter.DataAdapter.SelectCommand = new SqlCommand(sql.ToString(), conn, tran);

			// Machines
			sql.Length = 0;
			sql.Append(SqlStringBuilder.BuildSelect(mMachineAdapter.Table, "m", null));
			sql.Append(", MachineGroup mg, GroupInfo g");
			if(loadChildren)
			{
				sql.Append(',').Append(gTree);
			}
			sql.Append(" WHERE ").Append(groupCond.ToString());
			sql.Append(" AND m.MachineID = mg.MachineID");
			sql.Append(" AND mg.GroupID = g.GroupID");
			mMachineAdapter.DataAdapter.SelectCommand = new SqlCommand(sql.ToString(), conn, tran);


			// GroupTree
			sql.Length = 0;
			sql.Append(SqlStringBuilder.BuildSelect(mGroupTreeAdapter.Table, "gt", null));
			sql.Append(", GroupInfo g");
			if(loadChildren)
			{
				sql.Append(',').Append(gTree);
			}
			sql.Append(" WHERE ").Append(groupCond.ToString());
			sql.Append(" AND gt.GroupID = g.GroupID");
			mGroupTreeAdapter.DataAdapter.SelectCommand = new SqlCommand(sql.ToString(), conn, tran);

			// Machine Group
			sql.Length = 0;
			sql.Append(SqlStringBuilder.BuildSelect(mMachineGroupAdapter.Table, "mg", null));
			sql.Append(", GroupInfo g");
			if(loadChildren)
			{
				sql.Append(',').Append(gTree);
			}
			sql.Append(" WHERE ").Append(groupCond.ToString());
			sql.Append(" AND mg.GroupID = g.GroupID");

			mMachineGroupAdapter.DataAdapter.SelectCommand = new SqlCommand(sql.ToString(), conn, tran);

			// Properties
			sql.Length = 0;
			sql.Append(SqlStringBuilder.BuildSelect(mPropertyAdapter.Table, "p", null));
			sql.Append(", GroupInfo g");
			if(loadChildren)
			{
				sql.Append(',').Append(gTree);
			}
			sql.Append(" WHERE ").Append(groupCond.ToString());
			// Group properties match SrcTable 'G'. With loadMachines, UNION ALL adds 'M'
			// properties of machines linked to a matching group.
			sql.Append(" AND p.SrcTable = 'G'");
			sql.Append(" AND p.SrcID = g.GroupID");
			if(loadMachines)
			{
				sql.Append(" UNION ALL ");
				sql.Append(SqlStringBuilder.BuildSelect(mPropertyAdapter.Table, "p", null));
				sql.Append(", MachineGroup mg, GroupInfo g");
				if(loadChildren)
				{
					sql.Append(',').Append(gTree);
				}
				sql.Append(" WHERE ").Append(groupCond.ToString());
				sql.Append(" AND p.SrcTable = 'M'");
				sql.Append(" AND p.SrcID = mg.MachineID");
				sql.Append(" AND mg.GroupID = g.GroupID");
			}

			mPropertyAdapter.DataAdapter.SelectCommand = new SqlCommand(sql.ToString(), conn, tran);

			// #Groups must still exist here, since the select commands join it.
			Load(conn, tran, false);

			// cmd is set only when #Groups was created. Dropping it lets a later Load on the same
			// connection create it again.
			if(cmd != null)
			{
				// drop temporary table
				cmd = new SqlCommand("DROP TABLE #Groups", conn, tran);
				cmd.ExecuteNonQuery();
			}
		}

		public void LoadMachines(SqlConnection conn, SqlTransaction tran)
		{
			// Unlike Load, this selects every machine with no group filter and fills only the
			// machine table.
			mMachineAdapter.DataAdapter.SelectCommand = new SqlCommand(SqlStringBuilder.BuildSelect(mMachineAdapter.Table, "m", null), conn, tran);
			Load(mMachineAdapter, conn, tran, false);
		}

		// Called when the Group table is updated
		protected void OnGroupRowUpdating(object sender, SqlRowUpdatingEventArgs args)
		{
			// Before the insert, row[0] still holds the temporary negative ID from the table's
			// seed of -1 and step of -1.
			if(args.StatementType == StatementType.Insert)
			{
				mRowUpdatedPrevID = (int) args.Row[0];
			}
		}

		protected void OnGroupRowUpdated(object sender, SqlRowUpdatedEventArgs args)
		{
			int newID = 0;

			if(args.StatementType == StatementType.Insert)
			{
				// row[0] now holds the database ID. For a temporary ID of -3, the keys "G-3" and
				// "GP-3" find the GroupEntry and its property rows, which take the new ID before
				// leaving ObjectMap.
				newID = (int) args.Row[0];
				// See if the row cached
				if(mRowUpdatedPrevID < 0)
				{
					string key = "G" + mRowUpdatedPrevID;

					// get the group entry
					GroupEntry ge = (GroupEntry) ((GroupDataSet)DataSet).ObjectMap[key];
					if(ge != null)
					{
						ge.GroupID = newID;
						((GroupDataSet)DataSet).ObjectMap.Remove(key);
					}

					// get the property entry
					key = "GP" + mRowUpdatedPrevID;
					DataRow[] props = (DataRow[]) ((GroupDataSet)DataSet).ObjectMap[key];

					if(props != null)
					{
						UpdateRowID(props, (int) PropertyDataTable.ColumnEnum.SrcID, newID);
						((GroupDataSet)DataSet).ObjectMap.Remove(key);
					}
				}
				mRowUpdatedPrevID = 0;
			}
		}

		// Called when Machine is updated
		protected void OnMachineRowUpdating(object sender, SqlRowUpdatingEventArgs args)
		{
			if(args.StatementType == StatementType.Insert)
			{
				mRowUpdatedPrevID = (int) args.Row[0];
			}
		}

		protected void OnMachineRowUpdated(object sender, SqlRowUpdatedEventArgs args)
		{
			int newID = 0;
			if(args.StatementType == StatementType.Insert)
			{
				// Same scheme as for groups, with keys "M" and "MP", e.g. "M-2" and "MP-2".
				newID = (int) args.Row[0];

				if(mRowUpdatedPrevID < 0)
				{
					// get the machine entry
					string key = "M" + mRowUpdatedPrevID;
					Machine m = (Machine)((GroupDataSet)DataSet).ObjectMap[key];
					if(m != null)
					{
						// Update the new machine ID in both of the object map and machine data table
						// Remove the machine data row, then add it to the table again
						m.MachineID = newID;
						((GroupDataSet)DataSet).ObjectMap.Remove(key);
						((GroupDataSet)DataSet).MachineTable.Remove(m);
						((GroupDataSet)DataSet).MachineTable.Add(m);
					}

					// get the property
					key = "MP" + mRowUpdatedPrevID;
					DataRow[] props = (DataRow[])((GroupDataSet)DataSet).ObjectMap[key];

					if(props != null)
					{
						UpdateRowID(props, (int)PropertyDataTable.ColumnEnum.SrcID, newID);
						((GroupDataSet)DataSet).ObjectMap.Remove(key);
					}
				}
				// Reset the previous ID of the machine
				mRowUpdatedPrevID = 0;
			}
		}


		/// <summary>
		/// Here colIdx is SrcID, so the properties follow their owner's new ID.
		/// </summary>
		private void UpdateRowID(DataRow[] rows, int colIdx, int newID)
		{
			foreach(DataRow dr in rows)
			{
				dr[colIdx] = newID;
			}
		}

		private void InitDataAdapters(SqlConnection conn)
		{
			mGroupAdapter = new GroupAdapter(((GroupDataSet)DataSet).GroupDataTable, conn);
			mGroupAdapter.DataAdapter.RowUpdated += new SqlRowUpdatedEventHandler(OnGroupRowUpdated);
			mGroupAdapter.DataAdapter.RowUpdating += new SqlRowUpdatingEventHandler(OnGroupRowUpdating);

			mMachineAdapter = new MachineAdapter(((GroupDataSet)DataSet).MachineDataTable, conn);
			mMachineAdapter.DataAdapter.RowUpdated += new SqlRowUpdatedEventHandler(OnMachineRowUpdated);
			mMachineAdapter.DataAdapter.RowUpdating += new SqlRowUpdatingEventHandler(OnMachineRowUpdating);

			// This default select orders by Depth and then SeqNum, but Load replaces it with an
			// unordered filtered select.
			mGroupTreeAdapter = new BaseSqlAdapter(((GroupDataSet)DataSet).GroupTreeDataTable, conn, "SELECT ParentGroupID, GroupID, Depth, SeqNum FROM GroupTree ORDER BY Depth, SeqNum");
			mMachineGroupAdapter = new BaseSqlAdapter(((GroupDataSet)DataSet).MachineGroupDataTable, conn);
			mPropertyAdapter = new BaseSqlAdapter(((GroupDataSet)DataSet).PropertyDataTable, conn);
		}
	}
}
