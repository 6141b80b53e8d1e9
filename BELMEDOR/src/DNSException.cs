using System;
using System.Runtime.Serialization;

using BELMEDOR.Grouping.Exception;

/// <summary>
/// Summary description for DNSException.
/// </summary>
[Serializable()]
public class DNSException : GroupException
{
	/// <summary>
	/// Every instance carries a message and an inner exception; both go to GroupException
	/// unchanged.
	/// </summary>
	public DNSException(ErrorCodeEnum errCode, string msg, System.Exception inner):
		base(errCode, msg, inner)
	{
	}

	/// <summary>
	/// Constructor for deserialization
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	public DNSException(SerializationInfo info, StreamingContext context) : base(info, context){}
}
