using System;
using System.Runtime.Serialization;

namespace BELMEDOR.Share.Exception
{
	/// <summary>
	/// The base of the product's exceptions: a message, an error code and the code's name.
	/// Serializable, because it crosses remoting from the service to the console.
	/// </summary>
	[Serializable]
	public class BaseException : ApplicationException
	{
		private int mErrorCode;
		private string mErrorName;

		public BaseException(string message, int errCode, string errName)
			: base(message)
		{
			mErrorCode = errCode;
			mErrorName = errName;
		}

		public BaseException(string message, System.Exception inner, int errCode, string errName)
			: base(message, inner)
		{
			mErrorCode = errCode;
			mErrorName = errName;
		}

		/// <summary>
		/// Constructor for deserialization
		/// </summary>
		public BaseException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			mErrorCode = info.GetInt32("ErrorCode");
			mErrorName = info.GetString("ErrorName");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("ErrorCode", mErrorCode);
			info.AddValue("ErrorName", mErrorName);
		}

		public override string ToString()
		{
			return mErrorName + " (0x" + mErrorCode.ToString("X8") + ")" + Environment.NewLine + base.ToString();
		}
	}
}
