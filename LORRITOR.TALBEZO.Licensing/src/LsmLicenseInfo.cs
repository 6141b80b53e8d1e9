/*
 * Exposes the fields of a LicenseInfo value as read-only properties, renaming some and passing
 * each value through unchanged. LsmClient.GetLicenseInfo builds one after LsGetLicenseInfo has
 * filled the LicenseInfo, so every property reports what that single call returned. Nothing here
 * refreshes the data. Because the class derives from MarshalByRefObject, a caller in another
 * AppDomain gets a proxy, and each property read crosses back to this object.
 */
using System;
using LORRITOR.TALBEZO.Licensing.LsmApiInterop;

namespace LORRITOR.TALBEZO.Licensing
{
    /// <summary>
    /// This class provides managed wrapper for LicenseInfo interop struct.
    /// Type of the instances of this class is MarshalByRefObject.
    /// </summary>
    public class LsmLicenseInfo : MarshalByRefObject
    {
        /// <summary>
        /// Internal, so only code in this assembly can create an instance, as
        /// LsmClient.GetLicenseInfo does with the value it has just filled.
        /// </summary>
        internal LsmLicenseInfo(LicenseInfo info)
        {
            _info = info;
        }

        /// <summary>
        /// Returns mySize as it stands after the native call. GetLicenseInfo sets it to
        /// Marshal.SizeOf of LicenseInfo before calling LsGetLicenseInfo, so it is a byte size, not
        /// a license count.
        /// </summary>
        public uint Size
        {
            get { return _info.mySize; }
        }
        public uint ProductCode
        {
            get { return _info.uProductCode; }
        }
        public uint NumberOfLicenses
        {
            get { return _info.uNumberOfLicenses; }
        }
        public uint NumberOfLicensesInUse
        {
            get { return _info.uNumberOfLicensesInUse; }
        }
        public uint NumberOfRevokedLicenses
        {
            get { return _info.uNumberOfRevokedLicenses; }
        }
        public uint TrailPeriod
        {
            get { return _info.uTrailPeriod; }
        }
        public uint RemainingTrailPeriod
        {
            get { return _info.uRemainingTrailPeriod; }
        }
        public bool TryBuyMode
        {
            get { return _info.bTryBuyMode; }
        }
        public uint MaintenanceLicenseCount
        {
            get { return _info.uMaintenanceLicenseCount; }
        }
        public uint OriginatorID
        {
            get { return _info.uOriginatorID; }
        }
        public uint ResellerID
        {
            get { return _info.uResellerID; }
        }
        public uint LSBuildNumber
        {
            get { return _info.uLSBuildNumber; }
        }
        public uint ProductType
        {
            get { return _info.uProductType; }
        }
        public uint LicenseID
        {
            get { return _info.uLicenseID; }
        }
        public string FeatureName
        {
            get { return _info.FeatureName; }
        }
        public uint FeatureNumber
        {
            get { return _info.uFeatureNumber; }
        }
        /// <summary>
        /// TryBuyMode, TryBuyDisabled and TryBuyExpired are bool. This flag-like value, by
        /// contrast, is passed through as the raw uint held in the structure.
        /// </summary>
        public uint NoSufficientLicenses
        {
            get { return _info.bNoSufficientLicenses; }
        }
        public uint LicensesNeeded
        {
            get { return _info.uLicensesNeeded; }
        }
        public uint AvailableLicenses
        {
            get { return _info.uAvailableLicenses; }
        }
        public uint NumberOfTrialLicense
        {
            get { return _info.uNumberOfTrialLicense; }
        }
        public uint MaxUsage
        {
            get { return _info.uMaxUsage; }
        }
        public uint CurrentUsage
        {
            get { return _info.uCurrentUsage; }
        }
        public bool TryBuyDisabled
        {
            get { return _info.bTryBuyDisabled; }
        }
        public bool TryBuyExpired
        {
            get { return _info.bTryBuyExpired; }
        }

        /// <summary>
        /// Assigned once by the constructor and never written again, so all properties describe the
        /// same native call.
        /// </summary>
        private LicenseInfo _info;
    }
}
