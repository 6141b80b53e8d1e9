/*
 * Provides three COM-creatable classes. LsmProviderInfo and LsmFeatureInfo implement the info
 * interfaces as field-backed properties. LsmProvider is a forwarding shell: Load creates an object
 * of a named type from an assembly file, and every other ILsmProvider member passes its arguments,
 * including out and ref values, straight to that object. A COM host must call Load before anything
 * else, and no member catches exceptions from the loaded provider.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;

namespace LORRITOR.TALBEZO.Licensing
{
    /// <summary>
    /// AutoDispatch gives the class only an IDispatch class interface for late binding. Early-bound
    /// COM clients reach the typed properties by querying for ILsmProviderInfo.
    /// </summary>
    [Guid("E9BA6502-1D80-4985-B9A5-27797122E1D1")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class LsmProviderInfo : ILsmProviderInfo
    {
        public uint StructVersion
        {
            get { return _structVersion; }
            set { _structVersion = value; }
        }
        public uint ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }
        public uint Version
        {
            get { return _version; }
            set { _version = value; }
        }
        public uint LicenseID
        {
            get { return _licenseID; }
            set { _licenseID = value; }
        }
        public uint ProductType
        {
            get { return _productType; }
            set { _productType = value; }
        }
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }
        public string SLFDialogCaption
        {
            get { return _sLFDialogCaption; }
            set { _sLFDialogCaption = value; }
        }

        private uint _structVersion;
        private uint _productCode;
        private uint _version;
        private uint _licenseID;
        private uint _productType;
        private string _productName;
        private string _sLFDialogCaption;
    }

    /// <summary>
    /// Each setter stores its value as given, and no property is derived from another. For example,
    /// setting UsedLicenses to 3 with TotalLicenses at 5 leaves AvailableLicenses at its last
    /// assigned value, 0 if never set. Expired and Tamperd likewise change only when assigned.
    /// </summary>
    [Guid("C3538B95-31CB-44d4-BB0F-E3FDA6C8F69C")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class LsmFeatureInfo : ILsmFeatureInfo
    {
        public uint ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }
        public uint FeatureNumber
        {
            get { return _featureNumber; }
            set { _featureNumber = value; }
        }
        public string FeatureName
        {
            get { return _featureName; }
            set { _featureName = value; }
        }
        public uint TotalLicenses
        {
            get { return _totalLicenses; }
            set { _totalLicenses = value; }
        }
        public uint AvailableLicenses
        {
            get { return _availableLicenses; }
            set { _availableLicenses = value; }
        }
        public uint LicensesNeeded
        {
            get { return _licensesNeeded; }
            set { _licensesNeeded = value; }
        }
        public uint UsedLicenses
        {
            get { return _usedLicenses; }
            set { _usedLicenses = value; }
        }
        public uint RevokedLicenses
        {
            get { return _revokedLicenses; }
            set { _revokedLicenses = value; }
        }
        public uint MaintenanceLicense
        {
            get { return _maintenanceLicense; }
            set { _maintenanceLicense = value; }
        }
        public bool TryAndBuy
        {
            get { return _tryAndBuy; }
            set { _tryAndBuy = value; }
        }
        public uint SLFLicenses
        {
            get { return _sLFLicenses; }
            set { _sLFLicenses = value; }
        }
        public uint MaxTrialPeriod
        {
            get { return _maxTrialPeriod; }
            set { _maxTrialPeriod = value; }
        }
        public uint UsedTrialPeriod
        {
            get { return _usedTrialPeriod; }
            set { _usedTrialPeriod = value; }
        }
        public uint MaxUsage
        {
            get { return _maxUsage; }
            set { _maxUsage = value; }
        }
        public uint CurrentUsage
        {
            get { return _currentUsage; }
            set { _currentUsage = value; }
        }
        public UInt64 Time
        {
            get { return _time; }
            set { _time = value; }
        }
        public uint Status
        {
            get { return _status; }
            set { _status = value; }
        }
        public bool Tamperd
        {
            get { return _tamperd; }
            set { _tamperd = value; }
        }
        public bool Expired
        {
            get { return _expired; }
            set { _expired = value;  }
        }

        private uint _productCode;
        private uint _featureNumber;
        private string _featureName;
        private uint _totalLicenses;
        private uint _availableLicenses;
        private uint _licensesNeeded;
        private uint _usedLicenses;
        private uint _revokedLicenses;
        private uint _maintenanceLicense;
        private bool _tryAndBuy;
        private uint _sLFLicenses;
        private uint _maxTrialPeriod;
        private uint _usedTrialPeriod;
        private uint _maxUsage;
        private uint _currentUsage;
        private UInt64 _time;
        private uint _status;
        private bool _tamperd;
        private bool _expired;
    }

    /// <summary>
    /// Holds no licensing logic of its own. Its COM identity is fixed by the Guid, while its
    /// behaviour comes from whatever type Load instantiates.
    /// </summary>
    [Guid("3841BF6D-19CF-467b-9A8E-664D16575399")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class LsmProvider : ILsmProvider
    {
        /// <summary>
        /// productCode and lsVersion are not kept here. After a later Load replaces the provider,
        /// the new instance has not received them until Init is called again.
        /// </summary>
        public void Init(uint productCode, uint lsVersion)
        {
            _provider.Init(productCode, lsVersion);
        }
        public void Load(string assemblyFile, string assemblyTypeName)
        {
            // CreateInstanceFrom loads the assembly from the given path and builds
            // assemblyTypeName through its public parameterless constructor. A missing file or
            // type throws here and leaves _provider unchanged.
            ObjectHandle obj = System.Activator.CreateInstanceFrom(assemblyFile, assemblyTypeName);
            // The cast throws InvalidCastException if the type does not implement ILsmProvider. On
            // success any earlier provider is replaced without any cleanup call.
            _provider = (ILsmProvider)obj.Unwrap();
        }
        public void GetProviderInfo(out ILsmProviderInfo info)
        {
            _provider.GetProviderInfo(out info);
        }

        public void GetMesssageHandler(out ITrialMessageHandler handler)
        {
            _provider.GetMesssageHandler(out handler);
        }

        /// <summary>
        /// Revoke, restore and the count queries keep no local state, so every number callers see
        /// comes from the loaded provider.
        /// </summary>
        public void RevokeFeature(uint featureNumber, uint count)
        {
            _provider.RevokeFeature(featureNumber, count);
        }
        public void RestoreRevokedFeature(uint featureNumber, uint count)
        {
            _provider.RestoreRevokedFeature(featureNumber, count);
        }

        public uint GetRevokedFeatureCount(uint featureNumber)
        {
            return _provider.GetRevokedFeatureCount(featureNumber);
        }

        public uint GetFeatureUsage(uint featureNumber)
        {
            return _provider.GetFeatureUsage(featureNumber);
        }

        public void InstallFeatures(uint fatureUsage,
                                    ref uint deviceCount,
                                    uint inputDataLen,
                                    byte[] inputData,
                                    bool installAsrevoked,
                                    ref uint userParam)
        {
            // Passing the ref values on by reference lets any change the provider makes to
            // deviceCount or userParam reach the COM caller.
            _provider.InstallFeatures(fatureUsage, ref deviceCount, inputDataLen, inputData, installAsrevoked, ref userParam);
        }
        
        public void UninstallFeatures(uint featureNumber,
                                        uint deviceCount,
                                        uint inputDataLen,
                                        byte[] inputData,
                                        ref uint userParam)
        {
            _provider.UninstallFeatures(featureNumber, deviceCount, inputDataLen, inputData, ref userParam);
        }
        
        public void VerifySLF(uint productCode, uint licenseID, uint ProductType, uint SLFVersion)
        {
            _provider.VerifySLF(productCode, licenseID, ProductType, SLFVersion);
        }
        
        public void VerifyLMF(uint productCode, uint licenseID, uint LMFVersion)
        {
            _provider.VerifyLMF(productCode, licenseID, LMFVersion);
        }

        /// <summary>
        /// Null until Load succeeds. Every forwarding member dereferences it, so a call made before
        /// Load throws NullReferenceException.
        /// </summary>
        private ILsmProvider _provider;        
    }
}
