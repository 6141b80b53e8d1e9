using System ;
using System.Data ;
using BELMEDOR.Share.Data ;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for MachineGroupDataTable.
	/// </summary>
	public class MachineGroupDataTable : BaseDataTable
	{
		// This column name enum should be identical to the column names of the MachineGroup table of the database
		public enum ColumnEnum
		{
			GroupID = 0,
			MachineID
		};
	
		private readonly static Type[] colTypes = new Type[]
		{
			Int32Type, 
			Int32Type
		};

		private static int mInstanceCnt = 0;


		public MachineGroupDataTable() : base("MachineGroup" + (++mInstanceCnt), Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}
		public MachineGroupDataTable(string name) : base(name, Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}

		protected override void Init()
		{
			// Only GroupID is the key, so the table holds at most one row per group.
			DataColumn[] pk = new DataColumn[1];
			pk[0] = Columns[0];
			PrimaryKey = pk;
		}
	}
}
