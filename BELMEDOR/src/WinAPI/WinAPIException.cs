using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace BELMEDOR.WinAPI
{
	/// <summary>
	/// Represents an exception specific to Windows Platform API.
	/// </summary>
	[Serializable]
	public class WinAPIException : Grouping.Exception.GroupException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WinAPIException"/> class.
		/// </summary>
		/// <param name="errCode">Theerr code.</param>
		public WinAPIException(int errCode)
			:base(Grouping.Exception.ErrorCodeEnum.WINDOWS_API_ERROR, new Win32Exception(errCode)) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="WinAPIException"/> class.
		/// </summary>
		/// <param name="errCode">The err code.</param>
		/// <param name="message">The message.</param>
		public WinAPIException(int errCode, string message)
			:base(Grouping.Exception.ErrorCodeEnum.WINDOWS_API_ERROR, message, new Win32Exception(errCode)) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="WinAPIException"/> class.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
		public WinAPIException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {}

		/// <summary>
		/// Gets the system's error code.
		/// </summary>
		public int SystemErrorCode
		{
			// Both code-taking constructors always wrap the number in a Win32Exception as the
			// inner exception, which makes this cast hold; the number returned is the one passed
			// in.
			get { return ((Win32Exception)InnerException).NativeErrorCode; }
		}

		/// <summary>
		/// Gets the system's error message.
		/// </summary>
		public String SystemErrorMessage
		{
			// This is the system's text for that error number, taken from the inner
			// Win32Exception, not the message given to the constructor.
			get { return InnerException.Message; }
		}
	}
}
