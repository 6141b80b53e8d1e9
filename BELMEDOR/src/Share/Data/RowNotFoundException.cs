using System;
using System.Runtime.Serialization;

using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Share.Data
{
	/// <summary>
	/// Summary description for RowNotFoundException.
	/// </summary>
	[Serializable()]
	public class RowNotFoundException: GroupException
	{
		/// <summary>
		/// The error code is always ROW_NOT_FOUND; the message is the only detail that varies.
		/// </summary>
		public RowNotFoundException(string message):
			base(ErrorCodeEnum.ROW_NOT_FOUND, message)
		{}

		/// <summary>
		/// Constructor for deserialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public RowNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context){}
	}
}
