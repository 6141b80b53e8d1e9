using System;
using System.Runtime.InteropServices;

namespace LORRITOR.TALBEZO.Licensing.LsmApiInterop
{
    // This class maps some internal functions of the licensing API.
    // Each function returns an unsigned 32-bit integer value that indicates the  
    // success or failure of the operation.
    internal class Internal_LSMAPI
    {
        /// <summary>
        /// This function starts a LicenseServer with the specified parameters.
        /// </summary>
        [DllImport("lscore.dll", EntryPoint = "StartLicenseServer")]
        public static extern uint StartLicenseServer(LSSInitParam pInitParam, [MarshalAs(UnmanagedType.Bool)] bool bNonBlocking);

        /// <summary>
        /// This function stops the LicenseServer.
        /// </summary>
        [DllImport("lscore.dll", EntryPoint = "StopLicenseServer")]
        public static extern uint StopLicenseServer();


        /// <summary>
        /// This function closes a established connection.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "CloseLsConnection")]
        public static extern uint CloseLsConnection(ref System.IntPtr phConnection);

        /// <summary>
        /// This function establishes a connection to the License Server.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "InitLsConnection")]
        public static extern uint InitLsConnection(out System.IntPtr phConnection, uint uPortNumber, [MarshalAs(UnmanagedType.LPWStr)] string serverComputerName);


        /// <summary>
        /// This method adds or removes a product license according to the product's registry key.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsAddOrRemoveLicense")]
        public static extern uint LsAddOrRemoveLicense(System.IntPtr hConnection, uint uProductCode);

        /// <summary>
        /// This method returns the latest licensing information
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsGetLicenseInfo")]
        public static extern uint LsGetLicenseInfo(System.IntPtr hConnection, uint uProductCode, uint uFeatureNumber, uint uLicenseInfo, ref LicenseInfo pLicenseInfo);

        /// <summary>
        /// This method requests the licensing information as XML
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsGetLicenseInfoXMLEx")]
        public static extern uint LsGetLicenseInfoXMLEx(System.IntPtr hConnection, uint uProductCode, [MarshalAs(UnmanagedType.LPWStr)]
ref string szLicenseInfo, out UInt64 memID);

        /// <summary>
        /// Use when memID is not 0
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsFreeMemory")]
        public static extern uint LsFreeMemory(UInt64 memoryID);

        /// <summary>
        /// This method requests the product provider version.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsGetProviderVersion")]
        public static extern uint LsGetProviderVersion(System.IntPtr hConnection, uint uProductCode, out uint pVersion);

        /// <summary>
        /// This method requests the License Server version.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsGetVersion")]
        public static extern uint LsGetVersion(System.IntPtr hConnection, out uint pVersion);

        /// <summary>
        /// This method implements an application-defined programming interface.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsIOCtrl")]
        public static extern uint LsIOCtrl(System.IntPtr hConnection, uint uProductCode, uint uActionCode, uint uInputDataLen, byte pInputData, ref uint puOutputDataLen, out byte pOutputData, ref uint pUserParam);

        /// <summary>
        /// This method increments the usage (current usage + 1) of a feature.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsIncrementFeatureUsage")]
        public static extern uint LsIncrementFeatureUsage(System.IntPtr hConnection, uint uProductCode, uint uFeatureNumber);

        /// <summary>
        /// This method installs an LMF into a Time-Locked Licensing database.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsInsertLMF")]
        public static extern uint LsInsertLMF(System.IntPtr hConnection, uint uProductCode, uint bNoErrorUi, uint uLmfLen, [In, Out] byte[] pLmf);

        /// <summary>
        /// This method installs an SLF into the Time-Locked Licensing database.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsInsertLicense")]
        public static extern uint LsInsertLicense(System.IntPtr hConnection, uint uProductCode, uint bNoErrorUi, uint uSlfLen, [In, Out] byte[] pSlf);
        
        /// <summary>
        /// This method installs features to the device licensing database or the Software Licensing database.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsInstallFeatures")]
        public static extern uint LsInstallFeatures(System.IntPtr hConnection, uint uProductCode, uint uFeatureNumber, uint puDeviceCount, uint uInputDataLen, [In, Out] byte[] pInputData, ref uint pUserParam);

        /// <summary>
        /// This method determines whether a feature is enabled.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsIsFeatureEnabled")]
        public static extern uint LsIsFeatureEnabled(System.IntPtr hConnection, uint uProductCode, uint uFeatureNumber, [MarshalAs(UnmanagedType.Bool)] out bool pbEnabled);

        /// <summary>
        /// This method locks the Software Licensing database to prevent any other request from processing tasks simultaneously.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsLockServer")]
        public static extern System.IntPtr LsLockServer(uint uProductCode, uint uTimeOut, uint puWaitStatus);

        /// <summary>
        /// This method releases an exclusive lock of the Software Licensing database.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsReleaseServer")]
        public static extern uint LsReleaseServer(uint uProductCode, System.IntPtr phLock);

        /// <summary>
        /// This method sends a health packet of a server module to the library.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsSendHealthPacket")]
        public static extern uint LsSendHealthPacket(System.IntPtr hConnection, uint uProductCode);

        /// <summary>
        /// This method revokes or restores a specific feature.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsSetFeatureState")]
        public static extern uint LsSetFeatureState(System.IntPtr hConnection, uint uProductCode, uint uFeatureNumber, uint uStateType, uint uState);

        /// <summary>
        /// This method shows a license information of the product.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsShowStatus")]
        public static extern uint LsShowStatus(System.IntPtr hConnection, uint uProductCode, uint uFeatureNumber, [MarshalAs(UnmanagedType.Bool)] bool bTrialEndMsg);

        /// <summary>
        /// This method uninstalls features from the device licensing database or the Software Licensing database.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsUninstallFeatures")]
        public static extern uint LsUninstallFeatures(System.IntPtr hConnection, uint uProductCode, uint uFeatureNumber, uint uDeviceCount, uint uInputDataLen, [In, Out] byte[] pInputData, ref uint pUserParam);


        /// <summary>
        /// This method removes an SLF from the Time-Locked Licensing database.
        /// </summary>
        [DllImport("lsapi.dll", EntryPoint = "LsDeleteLicense")]
        public static extern uint LsDeleteLicense(System.IntPtr hConnection, uint uProductCode, [MarshalAs(UnmanagedType.LPWStr)] string szLicenseID);
    }
}
