using System;
using System.Net;
using System.Collections;
using BELMEDOR.Net;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Net
{
	/// <summary>
	/// IPNetworkScan provides IP address enumeration within a given IP address range.
	/// </summary>
	public class IPNetworkScan : IEnumerable
	{		
		private IPScanEnumerator mEnumerator = null;
		private string mIPAddr1 = null;
		private string mIPAddr2 = null;
		private bool mUseNetmask = false;

		public IPNetworkScan(string ipStr1, string ipStr2, bool useNetmask)
        {
			mIPAddr1 = ipStr1;
			mIPAddr2 = ipStr2;
			mUseNetmask = useNetmask;
			IPAddress ipAddr1 = null;
			IPAddress ipAddr2 = null;
			try
			{
				ipAddr1 = IPAddress.Parse(ipStr1);
			}
			catch (System.Exception e)
			{
				throw new BELMEDOR.Grouping.Exception.GroupException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.INVALID_IP_ADDRESS, ipStr1, e);
			}
			try
			{
				ipAddr2 = IPAddress.Parse(ipStr2);
			}
			catch (System.Exception e)
			{
				throw new BELMEDOR.Grouping.Exception.GroupException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.INVALID_IP_ADDRESS, ipStr2, e);
			}
			long startIP = IPAddressEx.ToLong(ipAddr1);
			long endIP = IPAddressEx.ToLong(ipAddr2);
			if (useNetmask)
			{
				long network = startIP;
				// Sets the upper 32 bits so a network with stray high bits fails the mask check
				// against a 32-bit mask.
				long netmask = endIP | unchecked((long)0xffffffff00000000);
				if ((network & netmask) != network)
				{
					throw new IPNetScanException(BELMEDOR.Grouping.Exception.ErrorCodeEnum.INVALID_NETMASK_FOR_NETWORK, (ipStr1 + ':' + ipStr2));
				}
				// Calculate the range of IP addresses based on the given network and the netmask used
				startIP = startIP + 1; // skip the network address
				endIP = network + ((~netmask) & 0xffffffff) - 1; // skip the broadcast address
			}
			mEnumerator = new IPScanEnumerator(startIP, endIP);
		}

		public string Address1
		{
			get
			{
				return mIPAddr1;
			}
		}

		public string Address2
		{
			get
			{
				return mIPAddr2;
			}
		}

		public bool IsNetworkNetmask()
		{
			return mUseNetmask;
		}
		
		/* IEnumerable implementation */

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mEnumerator;
		}

		/// <summary>
		/// Both GetEnumerator methods return the same enumerator instance without resetting it, so
		/// a second foreach continues from where the first stopped.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return mEnumerator;
		}

		public class IPScanEnumerator : IEnumerator
		{
			private IPScanResource mIPResource = null;
			private PingClient mPingClient = null;
		
			private long mStartIP;
			private long mNextIP;
			private long mEndIP;

			public IPScanEnumerator(long startIP, long endIP)
			{
				mStartIP = startIP;
				mEndIP = endIP;
				mPingClient = new PingClient();		        
 				Reset();
			}

			public void Reset()
			{
				mIPResource = null;
				mNextIP = mStartIP;
			}

			public object Current
			{
				get
				{
					return mIPResource;
				}
			}

			/// <summary>
			/// Pings addresses in sequence and stops at the first one that replies. mNextIP
			/// advances even on success, so the next call starts one address further on.
			/// </summary>
			public bool MoveNext()
            {
				IPAddress tgtIPAddr = null;
				bool isValidResource = false;
                while (!isValidResource)
                {
                    if (mNextIP > mEndIP) break;
                    tgtIPAddr = IPAddressEx.ToIPAddress(mNextIP);
                    isValidResource = Validate(tgtIPAddr);
                    mNextIP = mNextIP + 1;
                }
                if (isValidResource)
                {
                    string resourceName = null;
                    try
                    {
                        // retrieve the machine name associated with the ip address
                        IPHostEntry resourceEntry = Dns.GetHostByAddress(tgtIPAddr);
                        // strangely the GetHostByAddress may not the return a fully-qualified resource (+ domain name) in some cases.
                        // so, we need to call a GetHostByName() to resolve the machine name again up on the retrieved resource name.									
                        IPHostEntry verifyEntry = Dns.GetHostByName(resourceEntry.HostName);
                        foreach (IPAddress addr in verifyEntry.AddressList)
                        {
                            if (addr.Equals(tgtIPAddr))
                            {
                                // The short name, meaning the text before the first dot, is
                                // accepted only if it resolves back to the same IP.
                                int idx_1 = resourceEntry.HostName.IndexOf('.'); // the result from GetHostByAddress (maybe contains domain name)
                                int idx_2 = verifyEntry.HostName.IndexOf('.'); // the result from GetHostByName (even contains domain name)
                                if (idx_1 > -1 || idx_2 > -1)
                                {
                                    string shortName = ((idx_1 == -1) ? resourceEntry.HostName : resourceEntry.HostName.Substring(0, idx_1));
                                    IPHostEntry shortEntry = Dns.GetHostByName(shortName);
                                    foreach (IPAddress shortEntryAddr in shortEntry.AddressList)
                                    {
                                        if (shortEntryAddr.Equals(tgtIPAddr))
                                        {
                                            resourceName = shortName;
                                            break;
                                        }
                                    }
                                }
                                // Fallback order is short name, then the name from the reverse
                                // lookup, then the IP text.
                                if (resourceName != null) break;
                                // no way acquire workstation name, use the name acquired from GetHostByAddress instead.
                                resourceName = resourceEntry.HostName;
                                break;
                            }
                        }
                        if (resourceName == null)
                        {
                            // no way acquire workstation name, use the IP address instead.
                            resourceName = tgtIPAddr.ToString();
                        }
                    }
                    catch (System.Exception)
                    {
                        if (resourceName == null)
                        {
                            // no way acquire workstation name, use the IP address instead.
                            resourceName = tgtIPAddr.ToString();
                        }
                    }
                    mIPResource = new IPScanResource(tgtIPAddr, resourceName);
                }
				return isValidResource;
            }

            /// <summary>
            /// Only a PingException marks the host as not live. Any other exception propagates out
            /// of MoveNext.
            /// </summary>
            private bool Validate(IPAddress tgtIPAddr)
            {                
                bool retVal = true;
                try
                {
                    this.mPingClient.PingHost(tgtIPAddr);                        
                }
                catch (PingException)
                {                    
                    retVal = false;
                }
                return retVal;
            }
		}
	}
}
