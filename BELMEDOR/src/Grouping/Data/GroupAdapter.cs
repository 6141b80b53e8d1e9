/*
 * Builds the insert command for group rows as a call to the procGroupInfoInsert stored procedure,
 * binding each parameter to a GroupDataTable column by name; the update and delete commands still
 * come from the base class.
 */
using System.Data;
using System.Data.SqlClient;

using BELMEDOR.Share.Data;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for GroupAdapter.
	/// </summary>
	public class GroupAdapter : BaseSqlAdapter
	{
		public GroupAdapter(GroupDataTable table) : base(table)
		{ }
		public GroupAdapter(GroupDataTable table, SqlConnection conn) : base(table, conn)
		{ }
		


		public override SqlCommand BuildInsertCommand()
		{
			SqlCommand comm = new SqlCommand("procGroupInfoInsert");
			comm.CommandType = CommandType.StoredProcedure;

			// @id is both sent and received, and it is bound to the GroupID column.
			comm.Parameters.Add(new SqlParameter("@id",
							SqlDbType.Int, 4, ParameterDirection.InputOutput,
							false, ((byte) 0), ((byte) 0),
							((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.GroupID).ToString(),	// Source column
							DataRowVersion.Default, null));

			// Each source column name is the enum member's name, so the table's column names must
			// match the enum names, for example GroupName.
			comm.Parameters.Add("@groupName", SqlDbType.NVarChar, 48, ((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.GroupName).ToString());
			comm.Parameters.Add("@groupPath", SqlDbType.NVarChar, 4000, ((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.GroupPath).ToString());
			comm.Parameters.Add("@groupDesc", SqlDbType.NVarChar, 512, ((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.GroupDesc).ToString());
			comm.Parameters.Add("@groupType", SqlDbType.Int, 4, ((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.GroupType).ToString());
			comm.Parameters.Add("@subType", SqlDbType.Int, 4, ((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.SubType).ToString());
			comm.Parameters.Add("@query", SqlDbType.NVarChar, 512, ((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.Query).ToString());
			comm.Parameters.Add("@selected", SqlDbType.Bit, 1, ((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.Selected).ToString());
			comm.Parameters.Add("@enabled", SqlDbType.Int, 4, ((GroupDataTable.ColumnEnum)GroupDataTable.ColumnEnum.EnabledFeatures).ToString());

			// The first row the procedure returns is copied back onto the inserted DataRow, which
			// is how values set by the database reach the table.
			comm.UpdatedRowSource = UpdateRowSource.FirstReturnedRecord;
			// Relies on the select command already holding its connection; BuildCommands sets it
			// before calling this method.
			comm.Connection = this.DataAdapter.SelectCommand.Connection;
			comm.CommandTimeout = 300;
			return comm;
		}
	}
}
