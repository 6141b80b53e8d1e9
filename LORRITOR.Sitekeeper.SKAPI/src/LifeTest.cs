/*
 * Test types for remoting object lifetimes. LifeObj and LifeObj1 derive from MarshalByRefObject,
 * so remote callers work with proxies to them, and LifeObj returns a new LifeObj1 on each
 * GetLifeObj1 call. GenError throws BaseException, which is serializable and has a serialization
 * constructor, so it can cross the remoting boundary.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
// Test classes for Lifetime Testing
namespace LORRITOR.Sitekeeper.SKAPI
{

	public class LifeObj1:MarshalByRefObject
	{
		public LifeObj1()
		{
		}
		public string GetTime()
		{
			return DateTime.Now.ToLongTimeString();
		}
	}
	[Serializable]
	public class BaseException: ApplicationException
	{
		public string test = " This is my base exception data to be transfered";
		public BaseException() :base()
		{		
		}
		public BaseException(string message):base(message)
		{		
		}
		public BaseException(Exception ex):base("", ex)
		{
		}
		public BaseException(string message,Exception inner):base(message, inner)
		{
		}
		public BaseException(SerializationInfo info, StreamingContext context):base(info, context)
		{
		}	
		/// <summary>
		/// Puts the test text in front of the standard exception text.
		/// </summary>
		public override string ToString()
		{
			return test + base.ToString();
		}
	}

	public class LifeObj : MarshalByRefObject
	{
		public LifeObj()
		{
		}
		public string GetTime()
		{
			return DateTime.Now.ToLongTimeString();
		}
		public LifeObj1 GetLifeObj1()
		{	return new LifeObj1();
		}
		public void GenError()
		{
			throw new BaseException(" This is my test exception");
		}
	}
}
