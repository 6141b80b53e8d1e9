using System.Net;

namespace BELMEDOR.Net
{
	/// <summary>
	/// IPScanResource describes a network resource acquired from scanning an IP address range.
	/// </summary>
	public class IPScanResource
	{
		private string mResourceName = null;		
		private System.Net.IPAddress mIPAddr = null;

		public IPScanResource(IPAddress ipAddr, string name)
        {
			mResourceName = name;
			mIPAddr = ipAddr;
		}
		
		public string Name
		{
			get 
			{
				return mResourceName;
			}
		}

		public System.Net.IPAddress Address
		{
			get 
			{
				return mIPAddr;
			}
		}

		public override string ToString()
		{
			return mResourceName + ": " + mIPAddr;
		}
	}
}
