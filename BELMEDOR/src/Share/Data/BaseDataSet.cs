/*
 * Adds calls that put every table in the set into and out of load mode; BeginLoadData and
 * EndLoadData should be called as a pair.
 */
using System.Data;

namespace BELMEDOR.Share.Data
{
	/// <summary>
	/// Summary description for BaseDataSet.
	/// </summary>
	public class BaseDataSet : DataSet
	{
		public BaseDataSet()
		{ }
		public BaseDataSet(string name) : base(name)
		{ }

		public void BeginLoadData()
		{
			foreach (DataTable table in this.Tables)
			{
				table.BeginLoadData();
			}
		}
		public void EndLoadData()
		{
			foreach(DataTable table in this.Tables)
			{
				table.EndLoadData();
			}
		}
	}
}
