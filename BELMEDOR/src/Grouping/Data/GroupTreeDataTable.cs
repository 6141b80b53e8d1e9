using System ;
using System.Data ;
using BELMEDOR.Share.Data ;

namespace BELMEDOR.Grouping.Data
{
	/// <summary>
	/// Summary description for GroupTreeDataTable.
	/// </summary>
	public class GroupTreeDataTable : BaseDataTable
	{
		// This column name enum should be identical to the column names of the GroupTree table of the database
		public enum ColumnEnum
		{
			ParentGroupID = 0, 
			GroupID,
			Depth,
			SeqNum
		};
	
		private readonly static Type[] colTypes = new Type[]
		{
			Int32Type,
			Int32Type,
			Int32Type,
			Int32Type
		};

		private static int mInstanceCnt = 0;

		/// <summary>
		/// The shared static counter gives each default instance a unique name, e.g. GroupTree1,
		/// GroupTree2.
		/// </summary>
		public GroupTreeDataTable() : base("GroupTree" + (++mInstanceCnt), Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}
		public GroupTreeDataTable(string name) : base(name, Enum.GetNames(typeof(ColumnEnum)), colTypes)
		{
		}

		protected override void Init()
		{
			// The key is the pair (ParentGroupID, GroupID), so a group can appear under more than
			// one parent, but only once under each.
			DataColumn[] pk = new DataColumn[2] {Columns[(int) ColumnEnum.ParentGroupID], Columns[(int) ColumnEnum.GroupID]};
			PrimaryKey = pk;
		}
	}
}
