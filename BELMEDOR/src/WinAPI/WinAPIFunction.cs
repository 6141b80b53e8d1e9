/*
 * Collects P/Invoke declarations for Win32 networking, naming, ARP, event and security-descriptor
 * calls, together with the marshalled structures and size constants they use. Several calls belong
 * together. WNetOpenEnum opens a handle that WNetEnumResource reads and WNetCloseEnum releases.
 * NetWkstaGetInfo returns a buffer that must go to NetApiBufferFree. A descriptor from
 * InitializeSecurityDescriptor is then given its DACL by SetSecurityDescriptorDacl.
 */
namespace BELMEDOR.WinAPI
{
	using System;
	using System.Runtime.InteropServices;
	using System.Text;

	public class WinAPIFunction
	{
		/// <summary>
		/// All bits set; passed to WaitForSingleObject, it means wait with no time limit.
		/// </summary>
		public static uint INFINITE = 0xFFFFFFFF;
		/// <summary>
		/// Marshal.SizeOf gives the unmanaged size of each layout, computed once when the class is
		/// first used, for stepping through native buffers.
		/// </summary>
		public static int SERVER_INFO_101_SIZE = Marshal.SizeOf(typeof(SERVER_INFO_101));
		public static int NETRESOURCE_SIZE = Marshal.SizeOf(typeof(NETRESOURCE));
		public static int WKSTA_INFO_101_SIZE = Marshal.SizeOf(typeof(NETRESOURCE));
		public static int SECURITY_ATTRIBUTES_SIZE = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES));
		public const uint RESOURCE_GLOBALNET = (uint)NetworkScopeEnum.RESOURCE_GLOBALNET;
		public const int NO_ERROR = (int)SystemErrorCode.NO_ERROR;
		/// <summary>
		/// WNetEnumResource returns ERROR_NO_MORE_ITEMS once an enumeration is exhausted, and
		/// ERROR_MORE_DATA when the buffer cannot hold even one entry.
		/// </summary>
		public const int ERROR_MORE_DATA = (int)SystemErrorCode.ERROR_MORE_DATA;
		public const int ERROR_NO_MORE_ITEMS = (int)SystemErrorCode.ERROR_NO_MORE_ITEMS;

		/// <summary>
		/// buffersize is in characters: the StringBuilder capacity going in, and the length written
		/// or the size needed coming out.
		/// </summary>
		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		public static extern uint GetComputerNameEx(
			uint nameType,/*enum*/
			[Out]StringBuilder name,
			ref uint  buffersize
			);

		[DllImport("mpr.dll",CharSet=CharSet.Auto)]
		public static extern uint WNetGetProviderName(uint nettype/*dword*/, 
			[Out]StringBuilder providerName,
			ref uint buffersize//dword
			); 

		/// <summary>
		/// The wide entry point is named explicitly. netResource may be null to start from the root
		/// of the network, and the returned handle must be closed with WNetCloseEnum.
		/// </summary>
		[DllImport("mpr.dll",CharSet=CharSet.Auto,EntryPoint="WNetOpenEnumW")]
		public static extern int WNetOpenEnum(uint scope/*enum*/,
			uint type, uint usage,
			[In]NETRESOURCE netResource,
			out IntPtr enumHandle);

		[DllImport("mpr.dll",CharSet=CharSet.Auto)]
		public static extern int WNetCloseEnum(IntPtr handle);

		/// <summary>
		/// numEntries and enumBuffSize are both in and out: the requested count and buffer bytes
		/// going in, the entries returned or bytes required coming out. enumBuff is unmanaged
		/// memory the caller allocates.
		/// </summary>
		[DllImport("mpr.dll",CharSet=CharSet.Auto,EntryPoint="WNetEnumResourceW")]
		public static extern int WNetEnumResource(IntPtr enumHandle, ref int numEntries, 
			IntPtr enumBuff, ref int enumBuffSize);

		/// <summary>
		/// The system allocates the result at buffPtr, and it must be released with
		/// NetApiBufferFree. Level 100 matches WKSTA_INFO_100.
		/// </summary>
		[DllImport("netapi32.dll",CharSet=CharSet.Auto)]
		public static extern uint NetWkstaGetInfo(
			[MarshalAs(UnmanagedType.LPWStr)]string serverName,
			uint level, 
			ref IntPtr buffPtr);

		[DllImport("netapi32.dll",CharSet=CharSet.Auto)]
		public static extern uint NetValidateName(
			[MarshalAs(UnmanagedType.LPWStr)]string serverName,
			[MarshalAs(UnmanagedType.LPWStr)]string domainName,
			IntPtr acctName, IntPtr acctPassword, 
			uint nameType);//enum

		[DllImport("netapi32.dll", CharSet=CharSet.Auto)]
		public static extern void NetApiBufferFree(IntPtr bufptr);

		/// <summary>
		/// destIP is in network byte order, as inet_addr returns it. phyAddrLen gives the buffer
		/// size in bytes going in, such as 8 for uint[2], and the address length coming out.
		/// </summary>
		[DllImport("iphlpapi.dll",CharSet=CharSet.Auto)]
		public static extern uint SendARP(uint destIP, uint srcIP, uint[] macAddr, ref uint phyAddrLen);

		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		public static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, [Out] StringBuilder lpBuffer, uint nSize, IntPtr Arguments);

		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		public static extern uint GetLastError();

		/// <summary>
		/// LPStr forces ANSI marshalling whatever the CharSet. The result is an IPv4 address in
		/// network byte order.
		/// </summary>
		[DllImport("ws2_32.dll",CharSet=CharSet.Auto,EntryPoint="inet_addr")]
		public static extern uint GetInetAddr([MarshalAs(UnmanagedType.LPStr)]string localName);

		/// <summary>
		/// The BOOL flags are passed as int, with nonzero meaning true, and the name follows the
		/// Auto character set.
		/// </summary>
		[DllImport("skhelper.dll",CharSet=CharSet.Auto,EntryPoint="CreateNamedEvent")]
		public static extern IntPtr CreateEvent([In]IntPtr lpEventAttributes, //LPSECURITY_ATTRIBUTES
		[In] int bManualReset, 
		[In] int bInitialState, 
		[In,MarshalAs(UnmanagedType.LPTStr)]string name);

		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		public static extern int ResetEvent(IntPtr hEvent);
		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		public static extern int SetEvent(IntPtr hEvent);
		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		public static extern int PulseEvent(IntPtr hEvent);
		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		public static extern int CloseHandle(IntPtr hObject);
		[DllImport("kernel32.dll",CharSet=CharSet.Auto)]
		public static extern uint WaitForSingleObject([In]IntPtr hHandle, [In]uint dwMilliseconds);

		/// <summary>
		/// Declared as a class, so it is passed by reference and can be null. The field order must
		/// match the native structure.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
		public class NETRESOURCE 
		{
			public uint dwScope;//enum
			public uint dwType;//enum
			public uint dwDisplayType;//enum
			public uint dwUsage;
			[MarshalAs (UnmanagedType.LPTStr)]public string localName;
			[MarshalAs (UnmanagedType.LPTStr)]public string remoteName;
			[MarshalAs (UnmanagedType.LPTStr)]public string comment;
			[MarshalAs (UnmanagedType.LPTStr)]public string provider;
		}

		/// <summary>
		/// The string members are pointers into the buffer the Net call allocated, so they must be
		/// read before that buffer is freed.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)] 
		public struct SERVER_INFO_101
		{
			public uint dwPlatformID;
			public IntPtr lpszServerName;
			public uint dwVersionMajor;
			public uint dwVersionMinor;
			public uint dwType;
			public IntPtr lpszComment;
		}

		[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
		public struct WKSTA_INFO_100
		{
			public uint platformID;
			public IntPtr computerName;
			public IntPtr lanGroup;
			public uint versionMajor;
			public uint versionMinor;
		}				
		
		#region ACL operations 
		[StructLayout (LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct ACL 
		{
			public byte AclRevision;
			public byte Sbz1;
			public UInt16 AclSize;
			public UInt16 AceCount;
			public UInt16 Sbz2;
		}

		/// <summary>
		/// An absolute-format descriptor, filled in place by InitializeSecurityDescriptor. C#
		/// structs default to sequential layout, which matches the native field order.
		/// </summary>
		public struct SECURITY_DESCRIPTOR 
		{
			public byte Revision;
			public byte Sbz1;
			public UInt16 Control; //SECURITY_DESCRIPTOR_CONTROLFlag
			public IntPtr Owner;
			public IntPtr Group;
			public IntPtr Sacl;
			public IntPtr Dacl;
		}

		/// <summary>
		/// nLength should be set to SECURITY_ATTRIBUTES_SIZE before the structure is passed.
		/// </summary>
		[StructLayout (LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SECURITY_ATTRIBUTES 
		{
			public uint   nLength;
			public IntPtr lpSecurityDescriptor;
			public int    bInheritHandle;
		}

		[DllImport("Advapi32.dll",CharSet=CharSet.Auto)]
		public static extern uint InitializeSecurityDescriptor([Out] out SECURITY_DESCRIPTOR pSecurityDescriptor, [In] uint dwRevision);

		/// <summary>
		/// With bDaclPresent nonzero and pDacl set to IntPtr.Zero, the descriptor gets a null DACL,
		/// which places no access check on the object.
		/// </summary>
		[DllImport("Advapi32.dll",CharSet=CharSet.Auto)]
		public static extern uint SetSecurityDescriptorDacl([In,Out]ref SECURITY_DESCRIPTOR pSecurityDescriptor, 
			[In] int bDaclPresent, [In] IntPtr pDacl, [In] int bDaclDefaulted);
		#endregion
	}
}
