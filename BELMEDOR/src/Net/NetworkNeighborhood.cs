using System;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;
using BELMEDOR.WinAPI;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Net
{
	/// <summary>
	/// Provides a number of static functions that will
	/// dump network resources to an array.  The class also
	/// provides precompiled functions that will return
	/// the networks under the WinNT network neighborhood
	/// and any windows domains that may be on those networks.
	/// </summary>
	public class NetworkNeighborhood : IEnumerable, IDisposable
	{
		#region Class Members

        private NetHoodEnumerator	mEnumerator;

		#endregion Class Members

        #region Class Construction

        /// <summary>
        /// Creates an instance of the NetworkNeighborhood class.
        /// </summary>
        /// <param name="enumMode">Type of enumeration to perform.
        /// network = 1, domain = 2, server = 4, shares = 8.</param>
		public NetworkNeighborhood(int enumMode)
		{
            mEnumerator = new NetHoodEnumerator(enumMode);
		}

        /// <summary>
        /// Creates an instance of the NetworkNeighborhood class.
        /// </summary>
        /// <param name="enumMode">Type of enumeration to perform.
        /// The enumeration modes are BITMAP values, so you can ask
        /// for a specific mode or an agregate of the different options.  
        /// network = 1, domain = 2, server = 4, shares = 8.</param>
        /// <param name="netProvider">The name of the network you
        /// would like to enumerate.  You can get the name of the network
        /// using the static member GetWinNetwork.</param>
		public NetworkNeighborhood(int enumMode, string netProvider)
		{
            mEnumerator = new NetHoodEnumerator(enumMode, netProvider);
		}

        /// <summary>
        /// Creates an instance of the NetworkNeighborhood class.
        /// </summary>
        /// <param name="enumMode">Type of enumeration to perform.
        /// The enumeration modes are BITMAP values, so you can ask
        /// for a specific mode or an agregate of the different options.  
        /// network = 1, domain = 2, server = 4, shares = 8.</param>
        /// <param name="netProvider">The name of the network you
        /// would like to enumerate.</param>
        /// <param name="domain">Use this param if you want to return
        /// children of a specific domain.  This can be more efficient
        /// than enumerating every part of the network and then trying
        /// to find a specific domain.</param>
		public NetworkNeighborhood(int enumMode, string netProvider, string domain)
		{
			mEnumerator = new NetHoodEnumerator(enumMode, netProvider, domain);
		}
		#endregion Class Construction
		#region public interface

		/// <summary>
		/// Returns the type NetHoodEnumerator
		/// </summary>
		/// <returns>NetHoodEnumerator</returns>
		public IEnumerator GetEnumerator()
		{
			// Every call returns the same stateful enumerator, so a second foreach continues where
			// the first one stopped unless Reset is called.
			return mEnumerator;
		}		

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// This function retrieves the name of the provider of the
		/// LAN Manager network type.
		/// </summary>
		/// <returns>this returns the network name that was
		/// returned by WNetGetProviderName</returns>
		public static string GetWinNetwork()
		{			
			// Starts at 128 characters. When the API reports a larger size through buffSize, the
			// buffer is grown and the call is made once more.
			StringBuilder sbNetwork = new StringBuilder(128);
			// LAN Manager network type
			uint resultType = 0x20000;
			uint buffSize = (uint) sbNetwork.Capacity;
			
			// get the buffer size 
			uint result = WinAPIFunction.WNetGetProviderName(resultType, sbNetwork, ref buffSize);
			
			if (buffSize > sbNetwork.Capacity)
			{
				// the buffer was not big enough, try again
				sbNetwork.Capacity = (int) buffSize;
				result = WinAPIFunction.WNetGetProviderName(resultType, sbNetwork, ref buffSize);
			}
			return sbNetwork.ToString();
		}

        /// <summary>
        /// Returns an ArrayList of network resource names.  The
        /// list is created by: new NetworkNeighborhood(1)
        /// </summary>
        /// <returns>An ArrayList of network name values (strings)</returns>
        public static ArrayList GetNetworks()
        {
            ArrayList networks = new ArrayList(3);
            // Mode 1 lists networks only, so no domain or server handles are opened.
            NetworkNeighborhood nets = new NetworkNeighborhood(1);

            // build an array
            foreach (NetHoodResource net in nets)
            {
                networks.Add(net.Name);
            }

            return networks;
        }

        /// <summary>
        /// Returns an ArrayList of domain names.  The
        /// list is created by: new NetworkNeighborhood(2, netProvider)
        /// </summary>
        /// <param name="netProvider">Name of network to enumerate.</param>
        /// <returns>An ArrayList of domain name values (strings)</returns>
        public static ArrayList GetDomains(string netProvider)
        {
            ArrayList domains = new ArrayList(10);
            // Mode 2 with a provider filter lists only the domains under the matching network.
            NetworkNeighborhood doms = new NetworkNeighborhood(2, netProvider);

            // build an array
            foreach (NetHoodResource dom in doms)
            {
                domains.Add(dom.Name);
            }

            return domains;
        }
		#endregion


		#region IDisposable pattern

        /// <summary>
        /// Releases the resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);            
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources held by this instance.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The outer instance owns the enumerator, so disposing it closes any WNet handles that
            // a partial enumeration left open.
            if (disposing)
            {
                // Dispose all the objects held by
                // the private members here.
                mEnumerator.Dispose();
            }
        }

        #endregion IDisposable pattern


        ///////////////////////////////
        ////////////////////////////////////////////////////////////
        #region internal class NetHoodEnumerator
        ////////////////////////////////////////////////////////////
        ///////////////////////////////

        /// <summary>
        /// Provides basic enumeration interface
        /// for the NetworkNeigborhood class.
        /// </summary>
        public class NetHoodEnumerator : IEnumerator, IDisposable
        {		
            #region Module Data

		    private static int NETHOOD_BUFFER_SIZE = 16384;
		    private static Type NetResourceType = typeof( BELMEDOR.WinAPI.WinAPIFunction.NETRESOURCE );				
            private NetHoodResource mNetHoodResource;
            private Stack	 mResourceStack;
            private int		 mEnumMode;
            private string	 mNetworkFilter;
            private string	 mDomainFilter;

            #endregion Module Data
            #region Data Structures

            /// <summary>
            /// This class is used to manage memory handles
            /// when opening, closing and enumerating network resources.
            /// </summary>
            private class NetHoodEnumHandle
            {
                public NetHoodEnumHandle parentHandle;
                public BELMEDOR.WinAPI.WinAPIFunction.NETRESOURCE winResourceInfo;
                public IntPtr winResourceBuffPtr;
                public IntPtr winHandle;
                public int numEntries;
                public int entryIdx;
                public bool enumChildren;

                public NetHoodEnumHandle()
                {
                    parentHandle = null;
                    winResourceInfo = null;
                    winResourceBuffPtr = IntPtr.Zero;
                    winHandle = IntPtr.Zero;
                    numEntries = 0;
                    entryIdx = 0;
                    enumChildren = false;
                }
            };

            #endregion Data Structures
            #region Class Construction

            /// <summary>
            /// Creates an instance of the NetHoodEnumerator
            /// class.  This class is used to enumerate 
            /// network neighborhood resources.
            /// </summary>
        public NetHoodEnumerator(int enumMode)
        {
            Init(enumMode, null, null);
        }

        /// <summary>
        /// Creates an instance of the NetHoodEnumerator
        /// class.  This class is used to enumerate 
        /// network neighborhood resources.
        /// </summary>
        public NetHoodEnumerator(int enumMode, string netProvider)
        {
            Init(enumMode, netProvider, null);
        }

        /// <summary>
        /// Creates an instance of the NetHoodEnumerator
        /// class.  This class is used to enumerate 
        /// network neighborhood resources.
        /// </summary>
        public NetHoodEnumerator(int enumMode, string netProvider,
            string domain)
        {
            Init(enumMode, netProvider, domain);
        }


        /// <summary>
        /// The stack starts with one root handle whose winResourceInfo is null. With that handle,
        /// WNetOpenEnum lists the top-level networks. The root is never closed or popped by
        /// CloseOpenHandles.
        /// </summary>
        private void Init( int enumMode, string netProvider, string domain )
        {
			mEnumMode = enumMode;
			mResourceStack = new Stack(4);
			NetHoodEnumHandle enumHandle = new NetHoodEnumHandle();
			enumHandle.enumChildren = true;
			mResourceStack.Push( enumHandle );
			mNetworkFilter = netProvider;
			mDomainFilter = domain;
        }
            #endregion Class Construction
            #region Implementation

            /// <summary>
            /// Memory from AllocHGlobal must be released with FreeMemory. An allocation failure
            /// surfaces as a GroupException.
            /// </summary>
            private IntPtr AllocMemory( int size )
            {
                IntPtr bufPtr = IntPtr.Zero;
                try
                {
                    bufPtr = Marshal.AllocHGlobal( size );
                }
                catch ( OutOfMemoryException e )
                {
                    throw new GroupException( ErrorCodeEnum.OUT_OF_MEMORY_WINAPI, e );
                }
                return ( bufPtr );
            }

			private void FreeMemory( IntPtr memPtr )
			{
				if ( memPtr != IntPtr.Zero )
				{
					Marshal.FreeHGlobal( memPtr );
				}
			}

			/// <summary>
			/// Returns null when WNetOpenEnum fails. The caller then skips descending and keeps
			/// scanning at the current level.
			/// </summary>
			private NetHoodEnumHandle OpenNetHood( NetHoodEnumHandle parentHandle )
			{
				NetHoodEnumHandle enumHandle = new NetHoodEnumHandle();

				// create the memory pointers
				int ret = WinAPIFunction.WNetOpenEnum( WinAPIFunction.RESOURCE_GLOBALNET,
					0, 0, parentHandle.winResourceInfo, out enumHandle.winHandle );

				// check the return value
				if ( ret != WinAPIFunction.NO_ERROR )
				{
					// nevermind, no network open
					enumHandle = null;
				}
				return ( enumHandle );
			}


			/// <summary>
			/// Calls WNetEnumResource into a fresh 16 KB buffer, asking for as many entries as fit
			/// (-1). On ERROR_MORE_DATA the call is retried once at the size that came back. Any
			/// other failure, or the end of data, leaves numEntries at 0, which the caller treats
			/// as the end of the level.
			/// </summary>
			private void EnumNetHoodResources( ref NetHoodEnumHandle enumHandle )
			{
				int buffSize = NetworkNeighborhood.NetHoodEnumerator.NETHOOD_BUFFER_SIZE;
				if ( enumHandle.winResourceBuffPtr != IntPtr.Zero )
				{
					FreeMemory( enumHandle.winResourceBuffPtr );
				}
				enumHandle.winResourceBuffPtr = AllocMemory( buffSize );

				// The value -1 asks for as many entries as the buffer can hold. On return it holds
				// the count that was actually written.
				enumHandle.numEntries = -1;
				int ret = WinAPIFunction.WNetEnumResource( enumHandle.winHandle,
					ref enumHandle.numEntries, enumHandle.winResourceBuffPtr,
					ref buffSize );

				if ( ret == WinAPIFunction.ERROR_MORE_DATA )
				{
					// the buffer size was not large enough, reallocate and retry once for 
					// the requisite memory

					FreeMemory( enumHandle.winResourceBuffPtr);

					// retry
					enumHandle.winResourceBuffPtr = AllocMemory( buffSize );
					enumHandle.numEntries = -1;
					ret = WinAPIFunction.WNetEnumResource( enumHandle.winHandle,
						ref enumHandle.numEntries, enumHandle.winResourceBuffPtr,
						ref buffSize );
				}

				if ( ret == WinAPIFunction.ERROR_NO_MORE_ITEMS )
				{
					// no more entries to enumerate
					enumHandle.numEntries = 0;
				}
				else if (ret != WinAPIFunction.NO_ERROR)
				{
					enumHandle.numEntries = 0;
				}
			}


			/// <summary>
			/// Frees the entry buffer and closes the WNet handle. Any handle that is popped from
			/// the stack must pass through here, or both are leaked.
			/// </summary>
			private void CloseNetHood( NetHoodEnumHandle enumHandle )
			{
				// clean up
				FreeMemory( enumHandle.winResourceBuffPtr );
				int ret = WinAPIFunction.WNetCloseEnum( enumHandle.winHandle );
				if ( ret != WinAPIFunction.NO_ERROR )
				{
				}
			}


			/// <summary>
			/// Returns the next network resource of the enumeration.
			/// </summary>
			/// <returns>next NetHoodResource instance, or null when the
			/// enumeration is complete</returns>
			private NetHoodResource GetNextResource()
			{
				bool doneEnumerating = false;
				bool validResource = false;
				NetHoodResource resource = null;

		        // The walk is depth first over a stack of enumeration handles. Each loop either
		        // descends into the children of the last entry, refills or pops the current level,
		        // or scans the current buffer for the next entry that matches the mode and
		        // filters.
		        while (!doneEnumerating)
				{			
					NetHoodEnumHandle enumHandle = (NetHoodEnumHandle) mResourceStack.Peek();

					// check if there are children to enumerate, and open the next handle
					if ( enumHandle.enumChildren == true )
					{
						NetHoodEnumHandle openHandle = OpenNetHood( enumHandle );
						if ( openHandle != null )
						{
							EnumNetHoodResources( ref openHandle );
							if ( openHandle.numEntries > 0)
							{
								// success
								openHandle.parentHandle = enumHandle;
								enumHandle = openHandle;
								mResourceStack.Push( enumHandle );
							}
						}
					}

					// check if we have reached the
					// end of the enumeration list
					if ( enumHandle.entryIdx >= enumHandle.numEntries )
					{
						// The root handle has no WNet handle to refill or close: with no level
						// open above it, the enumeration is complete.
						if ( enumHandle.parentHandle == null )
						{
							break;
						}
						// reset the index
						enumHandle.entryIdx = 0;
						EnumNetHoodResources( ref enumHandle );
						if ( enumHandle.numEntries == 0 )
						{
							// no more entries to enumerate at this handle level, close
							CloseNetHood( enumHandle );
							mResourceStack.Pop();
							enumHandle = (NetHoodEnumHandle) mResourceStack.Peek();
							// The bottom handle has no parent and no WNet handle. Reaching it
							// means every level has been closed, and the enumeration ends with a
							// null resource.
							if ( enumHandle.parentHandle == null )
							{
								doneEnumerating = true;
							}
						}
					}

					// enumerate until we find a valid resource
					enumHandle.enumChildren = false;
					ResourceTypeEnum resType = ResourceTypeEnum.NETWORK;
					validResource = false;
					while (enumHandle.entryIdx < enumHandle.numEntries)
					{
						// Each NETRESOURCE entry sits NETRESOURCE_SIZE bytes apart in the buffer,
						// so entry 3 starts at base + 3 * NETRESOURCE_SIZE.
						long ptrVal = enumHandle.winResourceBuffPtr.ToInt64() +
							BELMEDOR.WinAPI.WinAPIFunction.NETRESOURCE_SIZE *
							enumHandle.entryIdx;

						enumHandle.winResourceInfo = (BELMEDOR.WinAPI.WinAPIFunction.NETRESOURCE)
							Marshal.PtrToStructure(new IntPtr( ptrVal ),
							NetworkNeighborhood.NetHoodEnumerator.NetResourceType);

						// get the next object
						enumHandle.entryIdx++;

						// display types: 1 = domain, 6 = network, 2 = server
						if (enumHandle.winResourceInfo.dwDisplayType == 1 ||
							enumHandle.winResourceInfo.dwDisplayType == 6 ||
							enumHandle.winResourceInfo.dwDisplayType == 2 )
						{
							string netProvider = null;
							string domain = null;
							string server = null;
							if ( enumHandle.winResourceInfo.dwDisplayType == 2 )
							{
								resType = ResourceTypeEnum.SERVER;
								// A server entry is read two levels below its network, so the
								// grandparent handle holds the provider name and the parent handle
								// holds the domain. This holds only when the stack depth matches
								// network, then domain, then server.
								netProvider = enumHandle.parentHandle.parentHandle.winResourceInfo.remoteName;
								domain = enumHandle.parentHandle.winResourceInfo.remoteName;
								// Server names can come back in UNC form, such as \\HOST; the two
								// leading backslashes are removed so callers get the bare host
								// name.
								if ( enumHandle.winResourceInfo.remoteName.IndexOf("\\\\") == 0 )
								{
									server = enumHandle.winResourceInfo.remoteName.Substring(2);
								}
								else
								{
									server = enumHandle.winResourceInfo.remoteName;
								}

								// return the current value if this enumeration type is acceptable
								if ((mEnumMode & 4) == 0)
								{
									break;
								}
								validResource = true;
							}
							else if ( enumHandle.winResourceInfo.dwDisplayType == 1 )
							{
								resType = ResourceTypeEnum.DOMAIN;
								netProvider = enumHandle.parentHandle.winResourceInfo.remoteName;
								domain = enumHandle.winResourceInfo.remoteName;
								server = enumHandle.winResourceInfo.remoteName;

								// validate proper domain filter
								if (mDomainFilter != null)
								{
									// must match
									if (String.Compare(mDomainFilter, domain, true) != 0)
									{
										// A domain that fails the filter is skipped, and
										// enumChildren stays false, so its servers are never
										// opened.
										continue;
									}
									else
									{
										// only one entry, enumerate quickly!
										enumHandle.entryIdx = enumHandle.numEntries;
									}
								}

								// need to set up to enumerate child objects
								if (mEnumMode > 2)
								{
									enumHandle.enumChildren = true;
								}

								// return the current value if this enumeration type is acceptable
								if ((mEnumMode & 2) == 0)
								{
									break;
								}
								validResource = true;
							}
							else if ( enumHandle.winResourceInfo.dwDisplayType == 6 )
							{
								resType = ResourceTypeEnum.NETWORK;
								netProvider = enumHandle.winResourceInfo.remoteName;
								domain = null;
								server = enumHandle.winResourceInfo.remoteName;

								// validate proper network filter
								if (mNetworkFilter != null)
								{
									// must match
									if (String.Compare(mNetworkFilter, netProvider, true) != 0)
									{
										continue;
									}
									else
									{
										// only one entry, enumerate quickly!
										enumHandle.entryIdx = enumHandle.numEntries;
									}
								}

								// need to set up to enumerate child objects
								if (mEnumMode > 1)
								{
									// enumerate every network we find
									enumHandle.enumChildren = true;
								}

								// return the current value if this enumeration type is acceptable
								if ((mEnumMode & 1) == 0)
								{
									break;
								}
								validResource = true;
							}
							else
							{
								resType = ResourceTypeEnum.UNKNOWN;
							}
							if (validResource)
							{
					            resource = new NetHoodResource( resType, server, netProvider, domain );
								doneEnumerating = true;
								break;
							}
						}
					}
				}
				return ( resource );
			}

            /// <summary>
            /// Sets the enumerator to its initial position, which is before
            /// the first element in the collection.  This method will close
            /// any open handles to child network objects
            /// </summary>
            public void Reset()
            {
                // Open handles are closed before Init replaces the stack. Otherwise the replaced
                // handles could never be closed.
                CloseOpenHandles();
                Init(mEnumMode, mNetworkFilter, mDomainFilter);
                mNetHoodResource = null;
            }

            /// <summary>
            /// Gets the current element in the collection.
            /// </summary>
            public object Current
            {
                get
                {
                    return (mNetHoodResource);
                }
            }

            /// <summary>
            /// Advances the enumerator to the next next
            /// element of the collection.
            /// </summary>
            /// <returns></returns>
            public bool MoveNext()
            {
                mNetHoodResource = GetNextResource();
				if (mNetHoodResource == null)
				{
					return ( false );
				}
				return ( true );
            }

            /// <summary>
            /// Pops and closes every level above the root. This runs on Reset and on Dispose; a
            /// walk that ends on its own has already closed each level.
            /// </summary>
            private void CloseOpenHandles()
            {
                NetHoodEnumHandle enumHandle = (NetHoodEnumHandle) mResourceStack.Peek();
                while (enumHandle.parentHandle != null)
                {
                    CloseNetHood( enumHandle );
                    mResourceStack.Pop();
                    enumHandle = (NetHoodEnumHandle) mResourceStack.Peek();
                }
            }

            #endregion Implementation
            #region IDisposable pattern

            /// <summary>
            /// Releases the resources held by this instance.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Releases the resources held by this instance.
            /// </summary>
            /// <param name="disposing"></param>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Dispose all the objects held by
                    // the private members here.
                    CloseOpenHandles();
                }
            }

            #endregion IDisposable pattern
            ///////////////////////////////
        } // end class NetHoodEnumerator
            ////////////////////////////////////////////////////////////
            ///////////////////////////////

        #endregion internal class NetHoodEnumerator

    }
} // end namespace
