using System;

namespace BELMEDOR.Grouping.Exception
{
    /// <summary>
    /// A base class which represents an exception specific to 
    /// Grouping Service.
    /// </summary>
    [Serializable]
    public class GroupException : BELMEDOR.Share.Exception.BaseException
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupException"/> class.
		/// </summary>
		/// <param name="errCode">The err code.</param>
        public GroupException(ErrorCodeEnum errCode)
            : this(errCode, null, null) {}

        /// <summary>
		/// Initializes a new instance of the <see cref="GroupException"/> class.
		/// </summary>
		/// <param name="errCode">The err code.</param>
		/// <param name="message">The message that describes the error.</param>
		public GroupException(ErrorCodeEnum errCode, string message)
            : this(errCode, message, null) {}

        /// <summary>
		/// Initializes a new instance of the <see cref="GroupException"/> class.
		/// </summary>
		/// <param name="errCode">The err code.</param>
		/// <param name="inner">The exception that is the cause of the current exception.</param>
		public GroupException(ErrorCodeEnum errCode, System.Exception inner)
            : this(errCode, null, inner) {}

        /// <summary>
		/// Initializes a new instance of the <see cref="GroupException"/> class.
		/// </summary>
		/// <param name="errCode">The err code.</param>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner.</param>
		public GroupException(ErrorCodeEnum errCode, string message, System.Exception inner)
            : base(message, inner, (int) errCode, errCode.ToString()) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupException"/> class.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
		public GroupException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {}
    }
}
