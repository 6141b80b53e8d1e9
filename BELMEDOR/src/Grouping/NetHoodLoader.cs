/*
 * Lists the Windows network neighborhood one level at a time. LoadLive uses the parent's
 * NetHoodTypeEnum subtype to choose what to enumerate: providers under the neighborhood, domains
 * under a provider, or computers under a domain. It adds a GroupEntry for each name not already a
 * child. Computer entries also get a Machine record through AddMachineToDomain, flagged as found
 * by the network neighborhood. When a domain is listed, the local workstation is looked up once
 * through NetWkstaGetInfo, cached, and added if the enumeration left it out. SetMachineInfo
 * separately queries one machine's OS version.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

using Microsoft.Win32;

using BELMEDOR.Grouping.Exception;
using BELMEDOR.Share;
using BELMEDOR.WinAPI;
using BELMEDOR.Net;

namespace BELMEDOR.Grouping {
	/// <summary>
	/// Summary description for NetHoodLoader.
	/// </summary>
	public class NetHoodLoader: AbstractGroupEntryLoader, IDisposable {

		/// <summary>
		/// Both names stay null until a NetWkstaGetInfo call succeeds. While null, each domain
		/// listing tries again.
		/// </summary>
		private		string	_localMachineName = null;
		private		string	_localDomainName = null;

		public NetHoodLoader(): base(){}

		//--------------------------------------------------
		// Method implementing GroupEntryLoader
		//--------------------------------------------------
		public override void Close(){}
		//--------------------------------------------------
		// Method implementing GroupEntryLoader
		//--------------------------------------------------
		public override GroupEntry CreateRoot(){
			// This loader has no root of its own; it only expands parents handed to it.
			return null;
		}
		//--------------------------------------------------
		// Method implementing GroupEntryLoader
		//--------------------------------------------------
		public override int LoadLive(GroupEntry parent){
			// The parent is locked for the whole listing. It is released even if the listing
			// throws.
			Monitor.Enter(parent);
			try {
			
			// A subtype matching no case, such as COMPUTER, leaves resourceType 0 and par and sub
			// null.
			int				resourceType = 0;
			string			par = null;
			string			sub = null;
			NetHoodTypeEnum	childType = NetHoodTypeEnum.UNKNOWN;
			GroupTypeEnum	gType = GroupTypeEnum.NETWORK_NEIGHBORHOOD;
			NetHoodTypeEnum	subType = (NetHoodTypeEnum)parent.SubType;
			
			switch (subType){
			case NetHoodTypeEnum.NETWORK_NEIGHBORHOOD:
				resourceType = (int)ResourceTypeEnum.NETWORK;
				childType = NetHoodTypeEnum.NETWORK_PROVIDER;
				par = NetworkNeighborhood.GetWinNetwork();
				break;
			case NetHoodTypeEnum.NETWORK_PROVIDER:
				resourceType = (int)ResourceTypeEnum.DOMAIN;
				// Children of a provider become domain entries: NETWORK_NEIGHBORHOOD|DOMAIN.
				gType |= GroupTypeEnum.DOMAIN;
				childType = NetHoodTypeEnum.DOMAIN;
				par = parent.Name;
				break;
			case NetHoodTypeEnum.DOMAIN:
				resourceType = (int)ResourceTypeEnum.SERVER;
				// Children of a domain become machine entries, for example 4|8388608 = 8388612.
				gType |= GroupTypeEnum.MACHINE;
				childType = NetHoodTypeEnum.COMPUTER;
				// Computers are listed by provider (the grandparent's name) and domain (the
				// parent's name).
				par = parent.Parent.Name;
				sub = parent.Name;
				break;
			}
			
			//-------------------------------------------------
			// Get network resources from the NetworkNeighborhood
			//-------------------------------------------------
			NetworkNeighborhood	nwNeighborhood = new NetworkNeighborhood(resourceType, par, sub);

			foreach(NetHoodResource entry in nwNeighborhood){
				// An existing child with the same name is kept as is, so repeated calls do not
				// duplicate entries. Names that have disappeared from the network are not removed.
				GroupEntry	group = parent.GetChild(entry.Name);

				if (group == null){

					group = new GroupEntry(gType, entry.Name);
					group.SetGroupState(GroupStateEnum.ORIGIN_LIVE, true);
					group.SubType = (int)childType;
					group.SetDefaultPropertyAttributes(1);
					group.Parent = parent;

					if (childType == NetHoodTypeEnum.COMPUTER){
						AddMachineToDomain(group, parent);
					}
				}
			}
			nwNeighborhood.Dispose();

			//-------------------------------------------------
			// On WinNT-type OS, if we are listing machines in a Domain,
			// the local machine may not be listed. In that case, check
			// to see if this machine belongs to the domain, and if listing
			// does not have it yet, add the local machine to the list of 
			// the machines that belong to the domain.
			//-------------------------------------------------
			if (resourceType == (int)ResourceTypeEnum.SERVER){
				
				// A null server name makes NetWkstaGetInfo describe the local computer; level 100
				// returns its name and LAN group.
				if (_localDomainName == null){

					UInt32	level = 100;
					IntPtr	localDomain = IntPtr.Zero;
					UInt32	err = WinAPIFunction.NetWkstaGetInfo(_localMachineName, level, ref localDomain);

					if (err == 0){
						WinAPIFunction.WKSTA_INFO_100	info = (WinAPIFunction.WKSTA_INFO_100)Marshal.PtrToStructure(localDomain, typeof(WinAPIFunction.WKSTA_INFO_100));
						_localMachineName = Marshal.PtrToStringAuto(info.computerName);
						_localDomainName = Marshal.PtrToStringAuto(info.lanGroup);
					}
				}

				// The comparison is case-sensitive. If the lookup failed, the null domain name
				// never equals the listed domain, so nothing is added.
				if (String.Compare(_localDomainName, sub) == 0){

					GroupEntry	tEntry = parent.GetChild(_localMachineName);
					
					if (tEntry == null){
						tEntry = AddMachineToDomain(_localMachineName, parent);
						// The string overload of AddMachineToDomain does not set ORIGIN_LIVE, so
						// it is set here.
						tEntry.SetGroupState(GroupStateEnum.ORIGIN_LIVE, true);
					}
				}
			}
			
			// Counts every child, including those present before this call.
			return parent.Children.Count;
			} finally {
				Monitor.Exit(parent);
			}
		}
		//--------------------------------------------------
		// Method adding a machine entry to a domain
		//--------------------------------------------------
		public void AddMachineToDomain(GroupEntry machineEntry, GroupEntry parent){

			// The parent's name is passed as the machine's domain.
			Machine	machine = LoadMachine(machineEntry, machineEntry.Name, parent.Name);
			
			machine.SetState(MachineStateEnum.MACHINE_FROM_NETHOOD, true);
			// Clears the info flag so the machine's details count as not yet fetched from the
			// network neighborhood. MACHINE_INFO_SET is kept only when Active Directory also
			// supplied the machine.
			machine.SetState(MachineStateEnum.MACHINE_INFO_FROM_NETHOOD, false);
			if (! machine.IsState(MachineStateEnum.MACHINE_FROM_AD)){
				machine.SetState(MachineStateEnum.MACHINE_INFO_SET, false);
			}
		}
		//--------------------------------------------------
		// Method creating a machine entry and adding it to a domain
		//--------------------------------------------------
		public GroupEntry AddMachineToDomain(string name, GroupEntry parent){
			
			// Builds the same shape as LoadLive's computer entries: NETWORK_NEIGHBORHOOD plus
			// MACHINE, subtype COMPUTER.
			GroupEntry	entry = new GroupEntry(GroupTypeEnum.NETWORK_NEIGHBORHOOD, name);
			entry.SetGroupType(GroupTypeEnum.MACHINE, true);
			entry.SubType = (int)NetHoodTypeEnum.COMPUTER;
			entry.SetDefaultPropertyAttributes(1);
			entry.Parent = parent;
			
			AddMachineToDomain(entry, parent);

			return entry;
		}
		//--------------------------------------------------
		// Method setting the machine information from NetWkstaGetInfo
		//--------------------------------------------------
		public static void SetMachineInfo(Machine machine){

			int		majorVersion = 0;
			int		minorVersion = 0;
			int		errCode = 0;

			bool	isWinNT = (Environment.OSVersion.Platform == PlatformID.Win32NT);

			//--------------------------------
			// Reference http://support.microsoft.com/default.aspx?scid=kb;EN-US;167249
			//--------------------------------
			if (! isWinNT) {
				// Only Win32NT platforms reach the NetWkstaGetInfo call.
				throw new GroupException(ErrorCodeEnum.WINAPI_FUNCTION_NOT_SUPPORTED, "NetWkstaGetInfo,"+Environment.OSVersion.Platform);
			}

			UInt32	err = 0;
			UInt32	level = 100;
			IntPtr	machineInfo = IntPtr.Zero;
			
			// The remote name is prefixed with two backslashes, the UNC form NetWkstaGetInfo takes
			// for a server.
			err = WinAPIFunction.NetWkstaGetInfo("\\\\" + machine.Name, level, ref machineInfo);

			if (err == 0){
				WinAPIFunction.WKSTA_INFO_100	info = (WinAPIFunction.WKSTA_INFO_100)Marshal.PtrToStructure(machineInfo, typeof(WinAPIFunction.WKSTA_INFO_100));

				// PtrToStructure copied the version numbers into info, so the buffer can be freed
				// before they are read.
				WinAPIFunction.NetApiBufferFree(machineInfo);

				majorVersion = (int) info.versionMajor;
				minorVersion = (int) info.versionMinor;
			}
			else {
				// On failure both versions stay 0 and Status holds the Win32 error; on success
				// Status is 0.
				errCode = (int) err;
			}

			machine.OSVersionMajor = majorVersion;
			machine.OSVersionMinor = minorVersion;
			machine.Status = errCode;

			// Set on success and failure alike, so a failed query still counts as info fetched.
			machine.SetState(MachineStateEnum.MACHINE_INFO_FROM_NETHOOD, true);
			
		}
		//--------------------------------------------------
		// Method implementing IDisposable
		//--------------------------------------------------
		public override void Dispose(){
		}
	}
}
