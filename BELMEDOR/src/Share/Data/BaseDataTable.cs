/*
 * A DataTable built from parallel arrays of column names and types. Columns are added in array
 * order, and then the parameterless Init hook runs, so subclasses set keys after the columns
 * exist.
 */
using System ;
using System.Data ;

namespace BELMEDOR.Share.Data
{
	/// <summary>
	/// Summary description for BaseDataTable.
	/// </summary>
	public class BaseDataTable : System.Data.DataTable
	{
		// cache these attribute objects so that they won't be created over and over
		public readonly static Type StringType = typeof(string);
		public readonly static Type Int32Type = typeof(int);
		public readonly static Type Int64Type = typeof(long);

		public BaseDataTable(string[] colNames, Type[] colTypes) : base()
		{
			// Mismatched array lengths throw before any column is added.
			if(colNames.Length != colTypes.Length)
			{
				throw new DataTableException(colNames, colTypes);
			}
			else
			{
				Init(colNames, colTypes);
			}
		}

		public BaseDataTable(string name, string[] colNames, Type[] colTypes) : base(name)
		{
			if(colNames.Length != colTypes.Length)
			{
				throw new DataTableException(colNames, colTypes);
			}
			else
			{
				Init(colNames, colTypes);
			}
		}


		protected virtual void Init(string[] colNames, Type[] colTypes)
		{
			// A column's index equals its array position, which lets subclasses index Columns by
			// enum value.
			for(int i=0; i<colNames.Length; ++i)
			{
				DataColumn dc = new DataColumn(colNames[i], colTypes[i]);
				Columns.Add(dc);
			}

			Init();
		}

		protected virtual void Init()
		{
		}
	}
}
