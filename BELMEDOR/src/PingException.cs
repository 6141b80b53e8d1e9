using System;
using System.Runtime.Serialization;

using BELMEDOR.Grouping.Exception;

/// <summary>
/// Ping exceptions
/// </summary>
[Serializable()]
public class PingException : GroupException
{
	/// <summary>
	/// Constructor using ErrorCodeEnum as parameter
	/// </summary>
	public PingException(ErrorCodeEnum errCode):
		base(errCode)
	{}

	/// <summary>
	/// Constructor with specified detail message
	/// </summary>
	public PingException(ErrorCodeEnum errCode, string msg, System.Exception inner):
		base(errCode, msg, inner)
	{}

	/// <summary>
	/// Constructor for deserialization
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	public PingException(SerializationInfo info, StreamingContext context) : base(info, context){}
}
