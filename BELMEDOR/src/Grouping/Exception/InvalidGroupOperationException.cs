/*
 * GroupException subtype that always needs both an error code and a message; the SerializationInfo
 * constructor rebuilds it during deserialization.
 */
using System;

namespace BELMEDOR.Grouping.Exception
{
	[Serializable]
		public class InvalidGroupOperationException : GroupException
	{
		public InvalidGroupOperationException( ErrorCodeEnum errCode, string msg)
			:base(errCode, msg)
		{}

		public InvalidGroupOperationException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context):
			base(info, context){}

	}
}
