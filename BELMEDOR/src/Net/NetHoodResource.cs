/*
 * Holds a network-neighbourhood entry of type NETWORK, DOMAIN or SERVER. The constructor encodes
 * the entry's ancestors in a parent path, and the Network and Domain getters decode that path.
 */
using System;
using System.Net.Sockets;

using BELMEDOR.WinAPI;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Net
{
	/// <summary>
	/// A resource class that represents a resource object retrieved from the network neighbourhood. 
	/// The resource can be a network, a domain or a server.
	/// </summary>
	public class NetHoodResource
	{
		private ResourceTypeEnum mResourceType = ResourceTypeEnum.ALL;
		private string mResourceName = null;
		private string mParentPath = null;

		public NetHoodResource(ResourceTypeEnum resourceType, string name, string provider, string domain)
		{
			mResourceType = resourceType;
			mResourceName = name;
			// The path is "" for a network, the provider for a domain, and "provider/domain" for a
			// server. For example, server PC1 with provider P and domain D gets the path "P/D".
			// Any other type leaves the path null.
			if (resourceType == ResourceTypeEnum.NETWORK)
			{
				mParentPath = "";
			}
			else if (resourceType == ResourceTypeEnum.DOMAIN)
			{
				mParentPath = provider;
			}
			else if (resourceType == ResourceTypeEnum.SERVER)
			{
                mParentPath = provider + "/" + domain;
			}
		}

		/// <summary>
		/// Changing the type later does not rebuild the parent path, so Network and Domain keep
		/// reading the path set by the constructor.
		/// </summary>
		public ResourceTypeEnum ResourceType
		{
			set
			{
				mResourceType = value;
			}
			get 
			{
				return mResourceType;
			}
		}

		public string Name
		{
			set
			{
				mResourceName = value;
			}
			get 
			{
				return mResourceName;
			}
		}

		public string Network
		{
			get
			{
				if (mResourceType == ResourceTypeEnum.NETWORK)
				{
					return mResourceName;
				}
				else if (mResourceType == ResourceTypeEnum.DOMAIN)
				{
					return mParentPath;
				}
				else if (mResourceType == ResourceTypeEnum.SERVER)
				{
					// Splits at the first '/', so "P/D" gives P here and D in Domain; a path
					// without '/' yields "???".
					int idx = mParentPath.IndexOf('/');
                    if (idx > -1)
					{
						return mParentPath.Substring(0, idx);
					}
					else
					{
						return "???";
					}
				}
				// Reached for any other type, such as ALL.
				return "???";
			}
		}

		public string Domain
		{
			get
			{
				if (mResourceType == ResourceTypeEnum.NETWORK)
				{
					return "";
				}
				else if (mResourceType == ResourceTypeEnum.DOMAIN)
				{
					return mResourceName;
				}
				else if (mResourceType == ResourceTypeEnum.SERVER)
				{
					int idx = mParentPath.IndexOf('/');
					if (idx > -1)
					{
						return mParentPath.Substring(idx+1);
					}
					else
					{
						return "???";
					}
				}
				return "???";
			}
		}
	}
}
