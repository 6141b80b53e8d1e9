/*
 * Supplies the insert command for machine rows: the stored procedure procMachineInsert, with each
 * parameter bound by name to a MachineDataTable column. Every other command comes from
 * BaseSqlAdapter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using BELMEDOR.Share.Data;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for MachineAdapter.
	/// </summary>
	public class MachineAdapter : BaseSqlAdapter
	{

		public MachineAdapter(MachineDataTable table) : base(table)
		{
		}
		public MachineAdapter(MachineDataTable table, SqlConnection conn): base(table, conn)
		{
		}
		public override SqlCommand BuildInsertCommand()
		{
			SqlCommand insert = new SqlCommand("procMachineInsert");
			insert.CommandType = CommandType.StoredProcedure;

			// @id is an output parameter mapped to MachineID. With UpdatedRowSource set to
			// OutputParameters, the procedure's value replaces the row's temporary negative ID
			// after the insert. That replacement is what GroupDataSetAdapter's RowUpdated handler
			// then reads as args.Row[0].
			insert.Parameters.Add(new SqlParameter("@id", SqlDbType.Int, 0, ParameterDirection.Output, false, 0, 0, MachineDataTable.ColumnEnum.MachineID.ToString(), DataRowVersion.Current, null));
			insert.Parameters.Add("@machineName", SqlDbType.NVarChar, 256, MachineDataTable.ColumnEnum.MachineName.ToString());
			insert.Parameters.Add("@domainName", SqlDbType.NVarChar, 128, MachineDataTable.ColumnEnum.DomainName.ToString());
			insert.Parameters.Add("@dnsHostName", SqlDbType.NVarChar, 256, MachineDataTable.ColumnEnum.DnsHostName.ToString());
			insert.Parameters.Add("@enabledFeatures", SqlDbType.Int, 0, MachineDataTable.ColumnEnum.EnabledFeatures.ToString());
			insert.Parameters.Add("@associatedFeatures", SqlDbType.Int, 0, MachineDataTable.ColumnEnum.AssociatedFeatures.ToString());
			insert.Parameters.Add("@flags", SqlDbType.Int, 0, MachineDataTable.ColumnEnum.Flags.ToString());
			insert.Parameters.Add("@osVerInfo", SqlDbType.NVarChar, 64, MachineDataTable.ColumnEnum.OSVerInfo.ToString());
			insert.Parameters.Add("@osVerMajor", SqlDbType.Int, 0, MachineDataTable.ColumnEnum.OSVerMajor.ToString());
			insert.Parameters.Add("@osVerMinor" , SqlDbType.Int, 0, MachineDataTable.ColumnEnum.OSVerMinor.ToString());
			insert.Parameters.Add("@osVerBuild", SqlDbType.Int, 0, MachineDataTable.ColumnEnum.OSVerBuild.ToString());
			insert.Parameters.Add("@osServicePack", SqlDbType.Int, 0, MachineDataTable.ColumnEnum.OSServicePack.ToString());
			insert.Parameters.Add("@osServicePackDesc", SqlDbType.NVarChar, 64, MachineDataTable.ColumnEnum.OSServicePackDesc.ToString());
			// Char 12 is fixed length, so shorter values are padded on the server side.
			insert.Parameters.Add("@macAddress", SqlDbType.Char, 12, MachineDataTable.ColumnEnum.MACAddress.ToString());
			insert.UpdatedRowSource = UpdateRowSource.OutputParameters;
			// The connection is read from the adapter's select command, so that command must
			// already be set when this runs.
			insert.Connection = this.DataAdapter.SelectCommand.Connection;
			return insert;
		}
	}
}
