using System;
using System.Runtime.Serialization;

namespace LORRITOR.TALBEZO.Licensing
{
	/// <summary>
	/// A licensing error, carrying the code the licence server returned.
	/// </summary>
	[Serializable]
	public class LorritorLicensingException : ApplicationException
	{
		/// <summary>
		/// Codes of the licence server. Any code it returns is cast to this type, so codes it
		/// does not name pass through unchanged.
		/// </summary>
		public enum Error : uint
		{
			E_ERROR_UNKNOWN				= 0x80004005,
			LS_SLF_INVALID_LICENSEID	= 0x80040201,
			LS_SLF_INVALID_PRODTYPE		= 0x80040202,
			LS_SLF_INVALID_PRODCODE		= 0x80040203
		}

		private Error _errorCode;

		public LorritorLicensingException(Error errorCode, string message) : base(message)
		{
			_errorCode = errorCode;
		}

		protected LorritorLicensingException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			_errorCode = (Error)info.GetUInt32("ErrorCode");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("ErrorCode", (uint)_errorCode);
		}

		public Error ErrorCode
		{
			get{	return _errorCode;	}
		}
	}
}
