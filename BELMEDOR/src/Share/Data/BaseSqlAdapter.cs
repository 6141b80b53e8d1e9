/*
 * Wraps a SqlDataAdapter for one BaseDataTable, keeping a default select command and building
 * insert, update and delete commands through virtual Build methods that subclasses can replace.
 * Connection and Transaction are read from the select command and written to every command
 * present.
 */
using System.Data.SqlClient;

namespace BELMEDOR.Share.Data
{
	/// <summary>
	/// Summary description for SqlAdapter.
	/// </summary>
	public class BaseSqlAdapter
	{
		private SqlDataAdapter mAdapter;
		private BaseDataTable mTable;
		private SqlCommandBuilder mSqlBuilder;

		private SqlCommand mDefaultSelect;

		public BaseSqlAdapter(BaseDataTable table)
		{
			this.Init(table, null, null);
		}
		public BaseSqlAdapter(BaseDataTable table, SqlConnection conn)
		{
			this.Init(table, conn, null);
		}
		public BaseSqlAdapter(BaseDataTable table, SqlConnection conn, string sqlSelect)
		{
			this.Init(table, conn, sqlSelect);
		}
		/// <summary>
		/// mAdapter is created before BuildCommands because overrides such as the group insert
		/// builder read DataAdapter while the constructor is still running; BuildSelectCommand also
		/// runs here, before any subclass constructor body.
		/// </summary>
		private void Init(BaseDataTable table, SqlConnection conn, string sqlSelect)
		{
			mTable = table;
			mAdapter = new SqlDataAdapter();

			mDefaultSelect = (sqlSelect == null) ? BuildSelectCommand() : new SqlCommand(sqlSelect);

			this.BuildCommands(conn);
		}

		public SqlDataAdapter DataAdapter
		{
			get
			{
				return mAdapter;
			}
		}
		public SqlCommandBuilder CommandBuilder
		{
			get
			{
				return mSqlBuilder;
			}
		}
		public BaseDataTable Table
		{
			get
			{
				return mTable;
			}
		}

		public SqlConnection Connection
		{
			get
			{
				if (mAdapter.SelectCommand == null)
				{
					return null;
				}

				return mAdapter.SelectCommand.Connection;
			}
			set
			{
				if(mAdapter.SelectCommand != null)
				{
					mAdapter.SelectCommand.Connection = value;
				}
				if (mAdapter.InsertCommand != null)
				{
					mAdapter.InsertCommand.Connection = value;
				}
				if (mAdapter.UpdateCommand != null)
				{
					mAdapter.UpdateCommand.Connection = value;
				}
				if (mAdapter.DeleteCommand != null)
				{
					mAdapter.DeleteCommand.Connection = value;
				}
			}
		}
		public SqlTransaction Transaction
		{
			get
			{
				if (mAdapter.SelectCommand == null)
				{
					return null;
				}

				return mAdapter.SelectCommand.Transaction;
			}
			set
			{
				if (mAdapter.SelectCommand != null)
				{
					mAdapter.SelectCommand.Transaction = value;
				}
				if (mAdapter.InsertCommand != null)
				{
					mAdapter.InsertCommand.Transaction = value;
				}
				if (mAdapter.UpdateCommand != null)
				{
					mAdapter.UpdateCommand.Transaction = value;
				}
				if (mAdapter.DeleteCommand != null)
				{
					mAdapter.DeleteCommand.Transaction = value;
				}
			}
		}

		public void BuildCommands()
		{
			this.BuildCommands(null);
		}
		/// <summary>
		/// Resets the select to the default and makes a new command builder. Without a connection
		/// only the select is set, and SqlCommandBuilder generates any unset commands when Update
		/// runs; with one, the select gets the connection first because the Build methods read the
		/// schema or the connection through it.
		/// </summary>
		public void BuildCommands(SqlConnection conn)
		{
			mAdapter.SelectCommand = mDefaultSelect;

			this.mSqlBuilder = new SqlCommandBuilder(mAdapter);

			if (conn != null)
			{
				mAdapter.SelectCommand.Connection = conn;

				mAdapter.InsertCommand = this.BuildInsertCommand();
				mAdapter.UpdateCommand = this.BuildUpdateCommand();
				mAdapter.DeleteCommand = this.BuildDeleteCommand();
			}
		}
		public virtual SqlCommand BuildSelectCommand()
		{
			return new SqlCommand(SqlStringBuilder.BuildSelect(mTable));
		}
		/// <summary>
		/// Valid only after BuildCommands has created the builder.
		/// </summary>
		public virtual SqlCommand BuildInsertCommand()
		{
			return mSqlBuilder.GetInsertCommand();
		}
		public virtual SqlCommand BuildUpdateCommand()
		{
			return mSqlBuilder.GetUpdateCommand();
		}
		public virtual SqlCommand BuildDeleteCommand()
		{
			return mSqlBuilder.GetDeleteCommand();
		}
	}
}
