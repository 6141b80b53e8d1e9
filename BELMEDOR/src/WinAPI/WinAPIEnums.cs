/*
 * Groups Win32 numeric constants as typed enums so they can be passed to and compared with native
 * calls: network resource type, provider, display type, usage and scope values, computer-name
 * formats, a security descriptor revision, and error and wait result codes. The enums are
 * independent of each other. Most have a uint underlying type to match unsigned Win32 DWORD
 * fields. WinConstants keeps the default int type.
 */
namespace BELMEDOR.WinAPI
{
    using System.DirectoryServices;

    /// <summary>
    /// Masking with 0xFFFFFFFF leaves each value unchanged: 0xFFFFFFFF &amp; 0x00000001 is 1, ANY
    /// is 0, and UNKNOWN is uint.MaxValue.
    /// </summary>
    public enum WinResourceTypeEnum : uint
    {
        ANY = (0xFFFFFFFF & 0x00000000),
        DISK = (0xFFFFFFFF & 0x00000001),
        PRINT = (0xFFFFFFFF & 0x00000002),
        RESERVED = (0xFFFFFFFF & 0x00000008),
        UNKNOWN = (0xFFFFFFFF & 0xFFFFFFFF),
    }

    /// <summary>
    /// Each provider code sits in the high 16 bits with the low 16 bits zero. For example,
    /// WNNC_NET_LANMAN is 0x0002 shifted left by 16. The codes are distinct values, not combinable
    /// flags.
    /// </summary>
    public enum NetworkTypeEnum : uint
    {
        WNNC_CRED_MANAGER = 0xFFFF0000,
        WNNC_NET_9TILES = 0x00090000,
        WNNC_NET_10NET = 0x00050000,
        WNNC_NET_3IN1 = 0x00270000,
        WNNC_NET_AS400 = 0x000B0000,
        WNNC_NET_APPLETALK = 0x00130000,
        WNNC_NET_AVID = 0x001A0000,
        WNNC_NET_BMC = 0x00180000,
        WNNC_NET_BWNFS = 0x00100000,
        WNNC_NET_CLEARCASE = 0x00160000,
        WNNC_NET_COGENT = 0x00110000,
        WNNC_NET_CSC = 0x00260000,
        WNNC_NET_DAV = 0x002E0000,
        WNNC_NET_DCE = 0x00190000,
        WNNC_NET_DECORB = 0x00200000,
        WNNC_NET_DISTINCT = 0x00230000,
        WNNC_NET_DOCUSPACE = 0x001B0000,
        WNNC_NET_EXIFS = 0x002D0000,
        WNNC_NET_EXTENDNET = 0x00290000,
        WNNC_NET_FARALLON = 0x00120000,
        WNNC_NET_FJ_REDIR = 0x00220000,
        WNNC_NET_FOXBAT = 0x002B0000,
        WNNC_NET_FRONTIER = 0x00170000,
        WNNC_NET_FTP_NFS = 0x000C0000,
        WNNC_NET_HOB_NFS = 0x00320000,
        WNNC_NET_IBMAL = 0x00340000,
        WNNC_NET_INTERGRAPH = 0x00140000,
        WNNC_NET_KNOWARE = 0x002F0000,
        WNNC_NET_LANSTEP = 0x00080000,
        WNNC_NET_LANTASTIC = 0x000A0000,
        WNNC_NET_LANMAN = 0x00020000,
        WNNC_NET_LIFENET = 0x000E0000,
        WNNC_NET_LOCK = 0x00350000,
        WNNC_NET_LOCUS = 0x00060000,
        WNNC_NET_MANGOSOFT = 0x001C0000,
        WNNC_NET_MASFAX = 0x00310000,
        WNNC_NET_MSNET = 0x00010000,
        WNNC_NET_NETWARE = 0x00030000,
        WNNC_NET_OBJECT_DIRE = 0x00300000,
        WNNC_NET_PATHWORKS = 0x000D0000,
        WNNC_NET_POWERLAN = 0x000F0000,
        WNNC_NET_PROTSTOR = 0x00210000,
        WNNC_NET_RDR2SAMPLE = 0x00250000,
        WNNC_NET_RIVERFRONT1 = 0x001E0000,
        WNNC_NET_RIVERFRONT2 = 0x001F0000,
        WNNC_NET_SERNET = 0x001D0000,
        WNNC_NET_SHIVA = 0x00330000,
        WNNC_NET_SRT = 0x00370000,
        WNNC_NET_STAC = 0x002A0000,
        WNNC_NET_SUN_PC_NFS = 0x00070000,
        WNNC_NET_SYMFONET = 0x00150000,
        WNNC_NET_TERMSRV = 0x00360000,
        WNNC_NET_TWINS = 0x00240000,
        WNNC_NET_VINES = 0x00040000,
        WNNC_NET_YAHOO = 0x002C0000,
    }

    /// <summary>
    /// Display types run 0 through 11 consecutively, so they are single values and not bits.
    /// </summary>
    public enum ResourceDisplayTypeEnum : uint
    {
        GENERIC = 0,
        DOMAIN = 1,
        SERVER = 2,
        SHARE = 3,
        FILE = 4,
        GROUP = 5,
        NETWORK = 6,
        ROOT = 7,
        SHAREADMIN = 8,
        DIRECTORY = 9,
        TREE = 10,
        NDSCONTAINER = 11
    }

    /// <summary>
    /// Usage values are single bits that can be OR-ed. ALL is 0x01 | 0x02 | 0x10 = 0x13, so it
    /// leaves out NOLOCALDEVICE and SIBLING. RESERVED is the top bit, 0x80000000.
    /// </summary>
    public enum ResourceUsageTypeEnum : uint
    {
        CONNECTABLE = 0x00000001,
        CONTAINER = 0x00000002,
        NOLOCALDEVICE = 0x00000004,
        SIBLING = 0x00000008,
        ATTACHED = 0x00000010,
        ALL = (CONNECTABLE | CONTAINER | ATTACHED),
        RESERVED = (0xFFFFFFFF & 0x80000000),
    }

    /// <summary>
    /// Scopes are sequential, not bits: RESOURCE_REMEMBERED (3) equals CONNECTED | GLOBALNET
    /// bitwise, so a bit test would misread it.
    /// </summary>
    public enum NetworkScopeEnum : uint
    {
        RESOURCE_CONNECTED = 0x00000001,
        RESOURCE_GLOBALNET = 0x00000002,
        RESOURCE_REMEMBERED = 0x00000003,
        RESOURCE_RECENT = 0x00000004,
        RESOURCE_CONTEXT = 0x00000005,
    }

    public enum WinConstants
    {
        FALSE = 0,
        TRUE = 1,
    }

    /// <summary>
    /// No explicit values are given, so members count from 0 (NetBIOS) to 7
    /// (PhysicalDnsFullyQualified). ComputerNameMax is 8, one past the last format.
    /// </summary>
    public enum ComputerNameFormat : uint
    {
        ComputerNameNetBIOS,
        ComputerNameDnsHostname,
        ComputerNameDnsDomain,
        ComputerNameDnsFullyQualified,
        ComputerNamePhysicalNetBIOS,
        ComputerNamePhysicalDnsHostname,
        ComputerNamePhysicalDnsDomain,
        ComputerNamePhysicalDnsFullyQualified,
        ComputerNameMax
    }


    public enum SecurityConstants : uint
    {
        SECURITY_DESCRIPTOR_REVISION = 1,
    }

    /// <summary>
    /// Several names share a value: NO_ERROR, NERR_Success, STATUS_WAIT_0 and WAIT_OBJECT_0 are all
    /// 0. Enum.ToString on 0 may therefore return any of these names.
    /// </summary>
    public enum SystemErrorCode : uint
    {
        NO_ERROR = 0,
        NERR_Success = 0,
        ERROR_ACCESS_DENIED = 5,
        ERROR_INVALID_HANDLE = 6,
        ERROR_BAD_NETPATH = 53,
        ERROR_INVALID_PARAMETER = 87,
        ERROR_INVALID_LEVEL = 124,
        ERROR_ALREADY_EXISTS = 183,
        ERROR_GEN_FAILURE = 31,
        ERROR_MORE_DATA = 234,
        ERROR_NO_MORE_ITEMS = 259,
        ERROR_NOT_CONTAINER = 1207,
        ERROR_EXTENDED_ERROR = 1208,
        ERROR_NO_NETWORK = 1222,
        ERROR_NO_SUCH_DOMAIN = 1355,
        ERROR_DUP_NAME = 52,
        ERROR_RPC_S_SERVER_UNAVAILABLE = 1722,
        /// <summary>
        /// Wait results are kept in the same enum as error codes.
        /// </summary>
        WAIT_TIMEOUT = 258,

        STATUS_WAIT_0 = 0x00000000,
        STATUS_ABANDONED_WAIT_0 = 0x00000080,

        /// <summary>
        /// Adding 0 keeps each result equal to its base, giving 0 and 0x80 (128).
        /// </summary>
        WAIT_OBJECT_0 = ((STATUS_WAIT_0) + 0),
        WAIT_ABANDONED = ((STATUS_ABANDONED_WAIT_0) + 0),
        /// <summary>
        /// WAIT_FAILED is uint.MaxValue, the same number as WinResourceTypeEnum.UNKNOWN, though in
        /// a different type.
        /// </summary>
        WAIT_FAILED = (0xFFFFFFFF),
    }
}
