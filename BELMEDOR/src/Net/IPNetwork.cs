/*
 * Describes an IP range and offers static checks for classful network addresses and for netmasks.
 * Both checks report failure by throwing GroupException.
 */
using System;
using System.Net;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Net
{
	/// <summary>
	/// IP network object
	/// </summary>
	public class IPNetwork
	{
		/// <summary>
		/// Each value is the leading-bit pattern of the first octet for that class.
		/// </summary>
		public enum NetworkClassEnum : byte
		{
			CLASS_A = 0x00,
			CLASS_B = 0x80,
			CLASS_C = 0xC0,
			CLASS_D = 0xE0,
		}
		
		private IPAddress mStartIP = null;
		private IPAddress mEndIP = null;

		public IPNetwork(IPAddress startIP,  IPAddress endIP) : this (startIP, endIP, false)
		{
		}

		/// <summary>
		/// With useNetmask set, ip1 is checked as a class A to C network and ip2 as a mask that
		/// fits it.
		/// </summary>
		public IPNetwork(IPAddress ip1, IPAddress ip2, bool useNetmask)
		{
			if (!useNetmask)
			{
				mStartIP = ip1;
				mEndIP = ip2;
			}
			else
			{
				NetworkClassEnum nwClass = GetNetworkClass(ip1);
				CheckNetmask(ip1, ip2);
			}
		}
		
		/// <summary>
		/// Validate the ip address to see if it is a legal network address
		/// </summary>
		/// <returns></returns>
		public static NetworkClassEnum GetNetworkClass(IPAddress network)
		{
			// Examples: 10 has bit 7 clear and is class A; 172 (0xAC) masked with 0xC0 gives 0x80,
			// class B; 192 masked with 0xE0 gives 0xC0, class C. First octets of 224 and above
			// throw, so CLASS_D is never returned.
			NetworkClassEnum netClass = (NetworkClassEnum)0;
			byte ipFirstByte = network.GetAddressBytes()[0];
			// class A
			if ((ipFirstByte & 0x80) == 0)
			{
				netClass = NetworkClassEnum.CLASS_A;
			}
			// class B
			else if ((ipFirstByte & 0xC0) == 0x80)
			{
				netClass = NetworkClassEnum.CLASS_B;
			}
			// class C
			else if ((ipFirstByte & 0xE0) == 0xC0)
			{
				netClass = NetworkClassEnum.CLASS_C;
			}
			else
			{
				throw new BELMEDOR.Grouping.Exception.GroupException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.INVALID_IP_NETWORK_CLASS, network.ToString());
			}
			return netClass;
		}

		public static void CheckNetmask(IPAddress network, IPAddress netmask)
		{
			long nwIP = IPAddressToLong(network);
			long nmIP = IPAddressToLong(netmask);
			if ((nwIP & nmIP) != nwIP)
			{
				throw new BELMEDOR.Grouping.Exception.GroupException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.INVALID_NETMASK_FOR_NETWORK);
			}
		}

		public static long IPAddressToLong(IPAddress ip)
		{
            byte[] ipBytes = ip.GetAddressBytes();
			int nBytes = ipBytes.Length;
			long ipLong = 0;
			for (int i = 0; i < nBytes; i++)
			{
				// Puts the first octet in the lowest byte, the reverse of IPAddressEx.ToLong;
				// CheckNetmask only needs both operands in the same order.
				ipLong += (1L << i * 8) * ipBytes[i];
			}
			return ipLong;
		}
	}
}
