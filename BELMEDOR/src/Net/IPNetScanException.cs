using System;
using System.Runtime.Serialization;

namespace BELMEDOR.Net
{
	/// <summary>
	/// A class specific to exceptions from IPNet scanning.
	/// </summary>
	[Serializable]
    public class IPNetScanException : Grouping.Exception.GroupException
    {
		/// <summary>
		/// Carries only the error code; the message and inner exception reach the base as null, and
		/// the code's enum name is stored with its number.
		/// </summary>
		public IPNetScanException(Grouping.Exception.ErrorCodeEnum errCode)
			: base(errCode) {}

		/// <summary>
		/// Carries a code and message with no inner exception, so callers see only what this
		/// service reports.
		/// </summary>
		public IPNetScanException(Grouping.Exception.ErrorCodeEnum errCode, String message)
			: base(errCode, message) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="IPNetScanException"/> class.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
		public IPNetScanException(SerializationInfo info, StreamingContext context)
			: base(info, context) {}
    }
}
