/*
 * Exception for network-neighbourhood errors that passes an integer error code and optional
 * message to WinAPIException.
 */
using System;
using System.Runtime.Serialization;

namespace BELMEDOR.Net
{
	/// <summary>
	/// Summary description for NetHoodException.
	/// </summary>
	[Serializable()]
	public class NetHoodException : BELMEDOR.WinAPI.WinAPIException
    {
        public NetHoodException(int errCode) : base(errCode)
        {            
        }

        public NetHoodException(int errCode, string message) : 
            base (errCode, message)
        {            
        }

        /// <summary>
        /// Lets the formatter rebuild the exception when it is deserialized.
        /// </summary>
        public NetHoodException(SerializationInfo info,
            StreamingContext context) : base (info, context)
        {            
        }		
	}
}
