using System ;
using System.Data ;
using BELMEDOR.Share.Data ;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for GroupDataTable.
	/// </summary>
	public class GroupDataTable : BaseDataTable
	{
		// This column name enum should be identical to the column names of the Group table of the database
		public enum ColumnEnum
		{
			GroupID = 0, 
			GroupName,
			GroupPath,
			GroupDesc,
			GroupType,
			SubType,
			Query,
			Selected,
			EnabledFeatures
		};
	
		private readonly static Type[] colTypes = new Type[]
		{
			Int32Type,
			StringType,
			StringType,
			StringType,
			Int32Type,
			Int32Type,
			StringType,
			Int32Type,
			Int32Type
		};

		private static int mInstanceCnt = 0;

		public GroupDataTable() : base("Group" + (++mInstanceCnt), Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}
		public GroupDataTable(string name) : base(name, Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}

		protected override void Init()
		{
			DataColumn idcol = Columns[(int)ColumnEnum.GroupID];

			// New rows get ids -1, -2, ... so they cannot collide with ids from the database, and
			// the update handlers can spot them by the negative value.
			idcol.AutoIncrement = true;
			idcol.AutoIncrementSeed = -1;
			idcol.AutoIncrementStep = -1;

			DataColumn[] pk = new DataColumn[1];
			pk[0] = idcol;
			PrimaryKey = pk;
		}
	}
}
