/*
 * GroupException subtype that adds no state of its own and passes an ErrorCodeEnum code, with or
 * without a message, straight to the base constructors.
 */
using System;

namespace BELMEDOR.Grouping.Exception
{
	[Serializable]
		public class ActiveDirectoryException : GroupException
	{
		public ActiveDirectoryException(ErrorCodeEnum errCode)
			: base(errCode)
			{}

		public ActiveDirectoryException(ErrorCodeEnum errCode, string msg)
			: base(errCode, msg)
			{}

		/// <summary>
		/// Used by the runtime when the exception is deserialized.
		/// </summary>
		public ActiveDirectoryException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context):
			base(info, context){}

	}
}
