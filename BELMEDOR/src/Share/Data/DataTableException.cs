/*
 * Exception for column names and column types that do not match, always carrying the
 * INCONSISTENT_DATATABLE_PARAM error code. ToString adds a header line before the base exception
 * text.
 */
using System;
using System.Runtime.Serialization;

using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Share.Data
{
	/// <summary>
	/// Summary description for DataTableException.
	/// </summary>
	[Serializable()]
	public class DataTableException: GroupException
	{
		/// <summary>
		/// Stored as passed in, not copied; the deserialization constructor does not set these, so
		/// they stay null there.
		/// </summary>
		private String[] mColNames;
		private Type[] mColTypes;

		public DataTableException(string[] colNames, Type[] colTypes):
			base(ErrorCodeEnum.INCONSISTENT_DATATABLE_PARAM)
		{
			mColNames = colNames;
			mColTypes = colTypes;
		}

		/// <summary>
		/// Constructor for deserialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public DataTableException(SerializationInfo info, StreamingContext context) : base(info, context){}

		/// <summary>
		/// The base text starts on the line after the header.
		/// </summary>
		public override string ToString()
		{
			return "Inconsistent Parameters: Columns: " + mColNames + " Types: " + mColTypes +
				System.Environment.NewLine + base.ToString();
		}
	}
}
