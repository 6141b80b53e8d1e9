/*
 * Holds the shared constants of Sitekeeper: enums for features, task states and types, credential
 * kinds and bit flags for machines, products and push installs, plus classes of static names and
 * numbers for registry keys, the database, licensing, service settings, inventory and the build
 * version. No logic runs here beyond constant arithmetic and one string built when its class is
 * first used. SK_SW_FLAG takes its bits from the Inventory and ProductFlags constants, and
 * Features uses the same numbers as Licensing's feature constants, so these must change together.
 * Members declared const are copied into calling assemblies at compile time, while public static
 * fields are read at run time.
 */
using System;

namespace LORRITOR.Sitekeeper.SKDefs
{
	/// <summary>
	/// Any is 0, and Inventory and PushInstall are 1 and 2, the same values as
	/// Licensing.FeatureInventory and FeaturePInstall.
	/// </summary>
	public enum Features
	{
		Any = 0,
		Inventory = 1,
		PushInstall = 2,
	}

	/// <summary>
	/// The values are not in declaration order: Suspended is 2 and Completed is 3, so sorting by
	/// value puts Suspended before Completed.
	/// </summary>
	public enum TaskStatus
	{
		Idle = 0x0,
		Running = 0x1,
		Completed = 0x3,
		Suspended = 0x2,
	}

	public enum TaskType
	{
		Inventory = 0x0,
		PushInstall = 0x1,
		AgentScan = 0x2,
	}

	public enum CredentialType
	{
		Domain = 0x0,
		Workgroup = 0x1,
		Personal = 0x2,
		SharePoint = 0x3,
	}

	public enum ProductId
	{
		AgentSoftwareId = 0x0,
	}

	/// <summary>
	/// No member uses bit 0x4, so the values jump from 0x2 to 0x8.
	/// </summary>
	[Flags]
	public enum MachineFlags
	{
		AgentRequired		= 0x00000001,
		LegacyEnabled		= 0x00000002,
		Machine9x			= 0x00000008,
		MachineNT			= 0x00000010,
		MachineOFF			= 0x00000020,
		AgentInstalled		= 0x00000040,
		IncompatableAgent	= 0x00000080,
		RemoteMachine		= 0x00000100,
		DirtyMachine		= 0x00000200,
	}

	[Flags]
	public enum ProductFlags
	{
		ProductHasScripts		= 0x00000001,
		TempProduct				= 0x00000002,
		LegacyApplication		= 0x00000004,
		InstallRebootRequired	= 0x00000008,
		UninstallRebootRequired	= 0x00000010,
		ProductHidden			= 0x00000020,
		ProductRenamed			= 0x00000040,
		OperatingSystem			= 0x00000080,
	}

	[Flags()]
	public enum PushInstall
	{
		/// <summary>
		/// The top two bits of a 32-bit int: SkipLicensing is 0x80000000, written as int.MinValue
		/// because the underlying type is signed, and AgentUpgrade is 0x40000000.
		/// </summary>
		SkipLicensing	= -2147483648,
		AgentUpgrade	= 1073741824,
	}

	/// <summary>
	/// Bits of Software.Flags that the software catalogue sets; the same bits as the Inventory
	/// and ProductFlags constants. Entries added in the console are updateable (push-installable)
	/// and deletable; only such entries may be changed or deleted there.
	/// </summary>
	[Flags]
	public enum SK_SW_FLAG
	{
		/// <summary>
		/// Inventory here is the Inventory class below, not Features.Inventory, and each uint
		/// constant is cast at compile time, giving 1, 2, 3, 8, 16 and 0x40.
		/// </summary>
		UPDATEABLE					= (int)Inventory.PUSH_INSTALL,
		DELETABLE					= (int)Inventory.CAN_DELETE,
		MODIFIABLE					= UPDATEABLE | DELETABLE,
		INSTALL_REBOOT_REQUIRED		= (int)Inventory.INSTALL_REBOOT_REQUIRED,
		UNINSTALL_REBOOT_REQUIRED	= (int)Inventory.UNINSTALL_REBOOT_REQUIRED,
		MODIFIED_DISPLAY_NAME		= (int)ProductFlags.ProductRenamed,
	}

	public class RegKey
	{
		/// <summary>
		/// Registry paths relative to a hive; the doubled backslashes make single separators, and
		/// the agent key is a subkey of the Sitekeeper key.
		/// </summary>
		public static string Sitekeeper = "Software\\Fabrikam Ltd.\\Sitekeeper";
		public static string SitekeeperAgent = "Software\\Fabrikam Ltd.\\Sitekeeper\\Agent";
		public static string ServerID = "ServerID";

		public RegKey()
		{}
	}

	public class Grouping
	{
		public static string DataChangeEventName = "colEntityName";
		public static string MachineChangeEventName = "colComputerName";

		public Grouping()
		{ }
	}

	public class Database
	{
		/// <summary>
		/// A version x.yz is stored as its value times 100, so 1.2 becomes 120 and 2.01 becomes
		/// 201.
		/// </summary>
		public static int SKDBVer_1_2			= 120;
		public static int SKDBVer_1_5			= 150;
		public static int SKDBVer_1_6			= 160;
		public static int SKDBVer_2_0			= 200;
		public static int SKDBVer_2_01			= 201;
		/// <summary>
		/// Holds the same value as SKDBVer_2_01.
		/// </summary>
		public static int SKDBVer_Current		= 201;

		public static string	SK_Multi_DB_Name_EXE				= "SitekeeperDB";

		public static string DefaultDBConfigName = "Database Server Name of the Sitekeeper Central Database";
		public static string Default_Database_Path = "Central_Database_Path";
		public static string Table_SP_Script_FileName = "SitekeeperDB.sql";
		public static string Data_SP_Script_FileName = "SitekeeperData.sql";

		public static string MSDE_INSTALLATION_NAME = "SitekeeperDB";

		public Database()
		{}
	}

	public class Licensing
	{
		/// <summary>
		/// Product License Server.
		/// </summary>
		public static string			ProductName							= "Sitekeeper";

		public const uint				ProductVersion						= 0xB1;

		public const uint				ProviderVersion						= 2;
		public const uint				ProviderType						= 1;
		public const uint				StructVersion						= 2;

		public const uint				ProductCode							= 2;
		public const uint				ProductType							= 2;
		public const uint				LicenseID							= 2;

		/// <summary>
		/// Primary port number for License Server.
		/// Used in case of valid licence.
		/// TCP port = 31052
		/// </summary>
		public const uint				LsPortNumer							= 31052;

		/// <summary>
		/// Primary Server name for License Server.
		/// </summary>
		public static string			LsServerName						= @"license.fabrikam.example";

		/// <summary>
		/// Inventory
		/// </summary>
		public const uint				FeatureInventory					= 1;
		/// <summary>
		/// Push Install
		/// </summary>
		public const uint				FeaturePInstall						= 2;

		/// <summary>
		/// All Features
		/// </summary>
		public const uint				FeatureAll							= (FeatureInventory | FeaturePInstall);

		/// <summary>
		/// Number of Features supproted current version.
		/// </summary>
		public const uint				FeatureCount						= 2;

		public Licensing()
		{}

		public enum MessageType
		{
			TrialWelcome	= 1,
			TrialWarning	= 2,
			/// <summary>
			/// TrialStopWarning is 4 and TrialStop is 3, so the values do not follow declaration
			/// order.
			/// </summary>
			TrialStopWarning = 4,
			TrialStop		= 3,
			TryBuyWelcome	= 5,
			TryBuyWarning	= 6,
			TryBuyStop		= 7,
			TryBuyPartialBuy= 8,
			TryBuyBuy		= 9,
		}
	}

	public class Config
	{
		public static string		SKServiceName						= "_SKSvc_";
		public static string		SKServiceDisplayName				= "Sitekeeper Server";
		public static string		CommServerConfigName				= "Server Network Address";
		/// <summary>
		/// Both names hold the same setting name.
		/// </summary>
		public static string		CommConsoleConfigName				= "Server Network Address";

		public Config()
		{}
	}

	public class Inventory
	{
		// If 0 then the scan is not defined for a computer
		public const uint			DefaultScanID						= 0;
		public static string		DefaultScanName						= "Sitekeeper Default Scan";

		public const uint			PUSH_INSTALL						= 0x00000001;
		public const uint			CAN_DELETE							= 0x00000002;
		public const uint			LEGACY_APPLICATION					= 0x00000004;
		public const uint			INSTALL_REBOOT_REQUIRED				= 0x00000008;
		public const uint			UNINSTALL_REBOOT_REQUIRED			= 0x00000010;

		public static string		SortString							= "Publisher, ProductName, VersionString";



		public Inventory()
		{}
	}

	public class Version
	{
		/// <summary>
		/// Must be declared before VersionString, because static initializers run in textual order;
		/// with 0x5f7 (1527) the string reads "Version 2.01 Build: 1527".
		/// </summary>
		public static int			BuildNumber							= 0x5f7;
		public static string		VersionString						= "Version 2.01 Build: " + BuildNumber;

		public Version()
		{}
	}

	public class Misc
	{
		public static string		SKAgentPathName						= "GrpAgnts.MSI";

		public Misc()
		{}
	}

}
