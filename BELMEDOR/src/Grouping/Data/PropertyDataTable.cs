using System ;
using System.Data ;
using BELMEDOR.Share.Data ;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for PropertyDataTable.
	/// </summary>
	public class PropertyDataTable : BaseDataTable
	{
		// This column name enum should be identical to the column names of the Property table of the database
		public enum ColumnEnum
		{
			PropID = 0, 
			SrcTable, 
			SrcID, 
			PropKey,
			PropType,
			PropAttrib,
			PropValue
		};
	
		private readonly static Type[] colTypes = new Type[]
		{
			Int32Type, 
			StringType,
			Int32Type,
			StringType,
			StringType,
			Int32Type,
			StringType
		};

		private static int mInstanceCnt = 0;

		public PropertyDataTable() : base("Property" + (++mInstanceCnt), Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}
		public PropertyDataTable(string name) : base(name, Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}

		protected override void Init()
		{
			DataColumn idcol = Columns[(int)ColumnEnum.PropID];

			// PropID is generated but is not the key; rows are identified by owner id, owner table
			// and PropKey.
			idcol.AutoIncrement = true;
			idcol.AutoIncrementSeed = -1;
			idcol.AutoIncrementStep = -1;

			DataColumn[] pk = new DataColumn[3];
			// SrcID comes first in the key; it is rewritten after the owner is inserted, which
			// changes the row's key.
			pk[0] = Columns[(int) ColumnEnum.SrcID];
			pk[1] = Columns[(int) ColumnEnum.SrcTable];
			pk[2] = Columns[(int) ColumnEnum.PropKey];

			PrimaryKey = pk;
		}
	}
}
