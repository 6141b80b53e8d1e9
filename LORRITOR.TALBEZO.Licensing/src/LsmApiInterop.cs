/*
 * Declares a COM callback interface for trial messages and two sequential-layout structs whose
 * fields are marshaled to native memory in declaration order. LSSInitParam carries port, product
 * code, provider and file-name settings, while LicenseInfo carries license counts, trial periods
 * and try-buy flags. Both structs keep their string fields as fixed inline character buffers, so
 * their native size does not depend on string length.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime;

namespace LORRITOR.TALBEZO.Licensing
{
    /// <summary>
    /// The fixed GUID and IUnknown-based layout mean callers reach these methods by vtable slot in
    /// declaration order, so reordering or inserting methods breaks the binary contract.
    /// </summary>
    [Guid("2EF40042-D417-45c8-9334-96A01A49C469")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITrialMessageHandler
    {
        void Initialize(uint productCode, uint defaultTrail, uint remainingTrailPeriod);
        void SetFeatureInfo(uint featureCount, ILsmFeatureInfo info);
        void DisplayMessage(uint msgType, bool forseDisplay);
    }

    namespace LsmApiInterop
    {
        /// <summary>
        /// ByValTStr with CharSet.Auto stores each string inline as SizeConst characters, and
        /// longer values are truncated to leave room for a terminating null.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct LSSInitParam
        {
            /// <summary>
            /// A constant takes no storage, so it does not change the marshaled layout.
            /// </summary>
            public const int MAX_PATH = 260;

            public UInt32 MySize;
            public UInt32 PortNumber;
            public UInt32 ProductCode;
            public UInt32 ProviderType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public String ProviderPath;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public String ProviderTypeName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public String LogFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String ProductName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String RegKeyName;
            /// <summary>
            /// Marshaled as a four-byte Win32 BOOL, not as one byte.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public Boolean bNoRPCListen;
            public UInt32 Reserved;
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct LicenseInfo
        {
            public UInt32 mySize;
            public UInt32 uProductCode;
            public UInt32 uNumberOfLicenses;
            public UInt32 uNumberOfLicensesInUse;
            public UInt32 uNumberOfRevokedLicenses;
            public UInt32 uTrailPeriod;
            public UInt32 uRemainingTrailPeriod;
            [MarshalAs(UnmanagedType.Bool)]
            public Boolean bTryBuyMode;
            public UInt32 uMaintenanceLicenseCount;
            public UInt32 uOriginatorID;
            public UInt32 uResellerID;
            public UInt32 uLSBuildNumber;
            public UInt32 uProductType;
            public UInt32 uLicenseID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
            public String FeatureName;
			
            public UInt32 uFeatureNumber;
            public UInt32 bNoSufficientLicenses;
            public UInt32 uLicensesNeeded;
            public UInt32 uAvailableLicenses;

            public UInt32 uNumberOfTrialLicense;
            public UInt32 uMaxUsage;
            public UInt32 uCurrentUsage;

            [MarshalAs(UnmanagedType.Bool)]
            public Boolean bTryBuyDisabled;
            [MarshalAs(UnmanagedType.Bool)]
            public Boolean bTryBuyExpired;
        };
    }
}
