/*
 * GroupException subtype fixed to PROPERTY_NOT_FOUND that keeps the missing key and puts it before
 * the base ToString text.
 */
namespace BELMEDOR.Grouping.Exception
{
	using System;

	[Serializable]
			public class PropertyNotFoundException : GroupException
	{
		object mPropertyKey;

		public PropertyNotFoundException(object key) 
			:base(ErrorCodeEnum.PROPERTY_NOT_FOUND)
		{
			mPropertyKey=key;
		}

		public PropertyNotFoundException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context):
		base(info, context){}


		public override string ToString()
		{
			// A null key concatenates as empty, giving "Key Not Found: " then the base text.
			return "Key Not Found: " + mPropertyKey + Environment.NewLine + base.ToString();
		}

	}
}
