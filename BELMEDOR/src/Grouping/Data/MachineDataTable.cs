/*
 * Defines the in-memory machine table whose column names and types mirror the database Machine
 * table. Its ID column hands new rows temporary negative keys.
 */
using System ;
using System.Data ;
using BELMEDOR.Share.Data ;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for MachineDataTable.
	/// </summary>
	public class MachineDataTable : BaseDataTable
	{
		// This column name enum should be identical to the column names of the Machine table of the database
		public enum ColumnEnum
		{
			/// <summary>
			/// MachineID must stay at index 0, because the adapter's update handlers read it as
			/// Row[0].
			/// </summary>
			MachineID = 0, 
			MachineName,
			DomainName,
			DnsHostName,
			EnabledFeatures,
			AssociatedFeatures,
			Flags,
			OSVerInfo,
			OSVerMajor,
			OSVerMinor,
			OSVerBuild,
			OSServicePack,
			OSServicePackDesc,
			MACAddress
		};
	
		/// <summary>
		/// Entries pair with ColumnEnum by position, so both must change together.
		/// </summary>
		private readonly static Type[] colTypes = new Type[]
		{
			Int32Type,
			StringType,
			StringType,
			StringType,
			Int32Type,
			Int32Type,
			Int32Type,
			StringType,
			Int32Type,
			Int32Type,
			Int32Type,
			Int32Type,
			StringType,
			StringType
		};

		private static int mInstanceCnt = 0;

		public MachineDataTable() : base("Machine" + (++mInstanceCnt), Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}
		public MachineDataTable(string name) : base(name, Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}

		/// <summary>
		/// New rows get -1, -2, and so on, which the update handlers recognise as unsaved because
		/// they are negative.
		/// </summary>
		protected override void Init()
		{
			DataColumn idcol = Columns[(int)ColumnEnum.MachineID];

			idcol.AutoIncrement = true;
			idcol.AutoIncrementSeed = -1;
			idcol.AutoIncrementStep = -1;

			DataColumn[] pk = new DataColumn[1];
			pk[0] = idcol;
			PrimaryKey = pk;
		}
	}
}
