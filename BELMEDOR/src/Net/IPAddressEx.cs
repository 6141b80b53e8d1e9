using System.Net;

namespace BELMEDOR.Net
{
	/// <summary>
	/// Summary description for IPAddressEx.
	/// </summary>
	public class IPAddressEx : IPAddress
    {
        public IPAddressEx(IPAddress ip) : base(ip.GetAddressBytes())
		{}

		public long ToLong()
		{
			return ToLong(this);
		}

		public static long ToLong(IPAddress ipAddr)
        {
			long returnIP = 0;
			byte[] ipBytes = ipAddr.GetAddressBytes();
			for (int i = 0; i < ipBytes.Length; i++)
			{
				returnIP <<= 8;
				returnIP += ipBytes[i];
			}
			return returnIP;
		}

		/// <summary>
		/// Reverses the four low bytes so the first octet lands in the lowest byte, the order
		/// IPAddress(long) reads back.
		/// </summary>
		public static IPAddress ToIPAddress(long ip)
        {
			long returnIP = 0;
			for (int i = 0; i < 4; i++)
			{
				returnIP <<= 8;
				returnIP += (byte)ip;
				ip >>= 8;
			}
			return new IPAddress(returnIP);
		}
	}
}
