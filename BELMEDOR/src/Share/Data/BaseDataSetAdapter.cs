/*
 * Groups the per-table BaseSqlAdapters of one DataSet so they can share a connection and
 * transaction and be filled or saved together. Load and Save walk the adapters in the order Add
 * received them, so that order decides which table is read or written first.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace BELMEDOR.Share.Data
{
	/// <summary>
	/// Summary description for DataAdapterManager.
	/// </summary>
	public class BaseDataSetAdapter
	{
		protected DataSet mDataSet;

		private ArrayList mAdapters;

		public BaseDataSetAdapter(DataSet ds)
		{
			mDataSet = ds;

			mAdapters = new ArrayList(ds.Tables.Count);
		}

		protected DataSet DataSet
		{
			get
			{
				return mDataSet;
			}
		}

		public virtual void Add(BaseSqlAdapter adapter)
		{
			mAdapters.Add(adapter);
		}

		public virtual void SetConnection(SqlConnection conn)
		{
			foreach (BaseSqlAdapter adapter in mAdapters)
			{
				adapter.Connection = conn;
			}
		}
		public virtual void SetTransaction(SqlTransaction tran)
		{
			foreach (BaseSqlAdapter adapter in mAdapters)
			{
				adapter.Transaction = tran;
			}
		}

		public virtual void Load(SqlConnection conn)
		{
			this.Load(conn, null, true);
		}
		public virtual void Load(SqlConnection conn, SqlTransaction tran)
		{
			this.Load(conn, tran, true);
		}
		public virtual void Load(SqlConnection conn, SqlTransaction tran, bool reset)
		{
			foreach (BaseSqlAdapter adapter in mAdapters)
			{
				this.Load(adapter, conn, tran, reset);
			}
		}
        /// <summary>
        /// With reset set, commands are rebuilt from the select after the connection and
        /// transaction are applied.
        /// </summary>
        public virtual int Load(BaseSqlAdapter adapter, SqlConnection conn, SqlTransaction tran, bool reset)
		{
			if (conn != adapter.Connection)
			{
				adapter.Connection = conn;
			}
			if (tran != adapter.Transaction)
			{
				adapter.Transaction = tran;
			}
			if (reset)
			{
				adapter.BuildCommands(conn);
			}

            // Fill loads into the set's table with the adapter table's name and returns the number
            // of rows added or refreshed.
            return (int)adapter.DataAdapter.Fill(mDataSet, adapter.Table.TableName);
		}
		/// <summary>
		/// Runs each adapter's insert, update and delete commands on its table; a null conn keeps
		/// each adapter's current connection. Returns true when any row was affected in total.
		/// </summary>
		public virtual bool Save(SqlConnection conn)
		{
			int count = 0;

			foreach (BaseSqlAdapter adapter in mAdapters)
			{
				if (conn != null && conn != adapter.Connection)
				{
					adapter.Connection = conn;
				}
                count += (int)adapter.DataAdapter.Update(mDataSet, adapter.Table.TableName);
			}


			return (count > 0);
		}
	}
}
