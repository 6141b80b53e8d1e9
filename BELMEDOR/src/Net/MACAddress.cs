using System;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Text;
using BELMEDOR.WinAPI;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Net
{
	/// <summary>
	/// Provide a set of utility functions to manipulate MAC Addresses
	/// </summary>
	public class MACAddress
	{
		/// <summary>
		/// Retrieve the remote MAC address for a given remote IP address
		/// </summary>
		/// <param name="remoteIPStr">An IP address in the format of xxx.xxx.xxx.xxx</param>
		public static byte[] GetRemoteMACAddress(string remoteIPStr)
        {			
			IPAddress remoteIP = null;
			try
			{
				remoteIP = IPAddress.Parse(remoteIPStr);
			}
			catch (ArgumentNullException e)
			{
				throw new GroupException(ErrorCodeEnum.IP_ADDRESS_IS_NULL, e);
			}
			catch (FormatException e)
			{
				throw new GroupException(ErrorCodeEnum.INVALID_IP_ADDRESS, remoteIPStr, e);
			}
			
			bool isSuccessful = false;
			byte[] result = null;
			
			// Try SendARP() first
			try
			{
				result = GetMACAddressFromARP(remoteIP);
				// isSuccessful is set but never used; the result is returned either way, even if
				// it is all zeros.
				isSuccessful = (LongValue(result) > 0);
			}
			catch (WinAPIException e)
			{
				throw new GroupException(ErrorCodeEnum.FAILED_TO_GET_MAC_ADDRESS_SENDARP, remoteIPStr, e);
			}
			
			return result;
		}

		/// <summary>
		/// Little-endian: byte 0 is the least significant. Arrays longer than 8 bytes overflow.
		/// </summary>
		public static long LongValue(byte[] macAddrBytes)
        {
            int nBytes = macAddrBytes.Length;
			long macLong = 0;
			for (int i = 0; i < nBytes; i++)
			{
				macLong += (1L << i * 8) * macAddrBytes[i];
			}
			return macLong;
		}

		/// <summary>
		/// Format the binary value of a MAC Address into a hexdecimal String
		/// </summary>
		public static string Format(byte[] macAddrBytes)
		{
			StringBuilder macAddr = new StringBuilder(macAddrBytes.Length * 3);
			for (int i = 0; i < macAddrBytes.Length; i++)
			{
				macAddr.Append(macAddrBytes[i].ToString("X2")).Append('-');
			}
			macAddr.Length = macAddr.Length - 1;
			return macAddr.ToString();
		}

		private static byte[] GetMACAddressFromARP(IPAddress remoteIPAddr)
		{
			// receives the MAC address returned by SendARP()
			uint[] nMACAddr = new uint[2]; // for invoking unmanaged code
            
			// the expected length of the MAC address in bytes;
			// SendARP() updates it with the number of bytes returned
			uint nMACAddrByteLen = 6; // Bytes

			// the remote machine to query for its MAC Address
			ulong intIPAddr = ConvertIPToLong(remoteIPAddr);
			// Invoke the SendARP() API to retrieve the MAC address
			int resVal = (int)WinAPIFunction.SendARP((uint)intIPAddr, (uint)0, nMACAddr, ref nMACAddrByteLen);
			if (resVal != 0)
				throw new WinAPIException(resVal, "SendARP: IP=" + remoteIPAddr.ToString());
			
			byte[] macBytes = new byte[nMACAddrByteLen];
			int idxM = 0;
			uint macAddrLong = nMACAddr[0];
			for (int i = 3; i >= 0; i--)
            {
                macBytes[idxM] = (byte)macAddrLong;
				macAddrLong >>= 8;
				idxM++;
			}
			macAddrLong = nMACAddr[1];
			// With the usual length of 6 this loop runs twice, taking the low two bytes of the
			// second word, so the output is bytes 0 to 5 in wire order.
			for (int i = (int)(nMACAddrByteLen - 5); i >= 0; i--)
			{
				macBytes[idxM] = (byte)macAddrLong;
				macAddrLong >>= 8;
				idxM++;
			}
			return macBytes;
		}

		private static byte[] GetMACAddressFromNbtstat(string remoteIPAddr)
		{
			IPAddress parsedIPAddr;
			string safeIPAddr = IPAddress.TryParse(remoteIPAddr, out parsedIPAddr) ? parsedIPAddr.ToString() : string.Empty;
			ProcessStartInfo startInfo = new ProcessStartInfo("nbtstat", "-A " + safeIPAddr);
			startInfo.RedirectStandardInput = true;
			startInfo.RedirectStandardOutput = true;
			startInfo.RedirectStandardError = true;
			startInfo.CreateNoWindow = true;
			startInfo.UseShellExecute = false;

			Process proc = null;
			string macAddrStr = null;
			try
			{
				proc = Process.Start(startInfo);
				string str = null;
				int pos = -1;
				while (pos == -1)
				{
					str = proc.StandardOutput.ReadLine();
					pos = str.ToLower().IndexOf("mac address", 0);
					int nBytes = proc.StandardOutput.Peek();
					if (nBytes == -1) break;
				}
				if (pos == -1) throw new GroupException(ErrorCodeEnum.FAILED_TO_GET_MAC_ADDRESS_NBTSTAT, remoteIPAddr);
				// Skips the matched label plus the fixed separator text that follows it.
				macAddrStr = str.Substring(pos + 14).Trim();
			}
			catch (System.Exception e)
			{
				throw new GroupException(ErrorCodeEnum.NBTSTAT_FAILURE, e);
			}
			macAddrStr = macAddrStr.Replace("-", "");
			long macAddr = long.Parse(macAddrStr, System.Globalization.NumberStyles.HexNumber);
			byte[] macBytes = new byte[6];
			// Fills the array from the end, so the most significant hex digits land in byte 0.
			for (int i = macBytes.Length - 1; i >= 0; i--)
			{
				byte b = (byte)macAddr;
				macBytes[i] = b;
				macAddr >>= 8;
			}
			return macBytes;
		}				
		
		private static ulong ConvertIPToLong(IPAddress ipAddr)
        {
            byte[] ipBytes = ipAddr.GetAddressBytes();
            int nBytes = ipBytes.Length;
            ulong ipLong = 0;
            for (int i = 0; i < nBytes; i++)
            {
                ipLong += ((ulong)1 << i * 8) * ipBytes[i];
            }
			return ipLong;
		}
	}
}
