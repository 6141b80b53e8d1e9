/*
 * Declares the dual COM interface for a product provider. It covers setup through Init and Load,
 * queries for provider info and a trial message handler, per-feature revoke, restore and usage
 * counts, feature install and uninstall, and SLF and LMF verification. LsmProvider implements it
 * by forwarding each call to an implementation that Load creates.
 */
using System;
using System.Runtime.InteropServices;

namespace LORRITOR.TALBEZO.Licensing
{
    [Guid("6E2D2609-1E1C-4d7c-AF5F-0D763CE1C6AE")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILsmProvider
    {
        void Init(uint productCode, uint lsVersion);
        /// <summary>
        /// In LsmProvider, Load must run before any other member, because it creates the object
        /// that every other call is forwarded to.
        /// </summary>
        void Load(string assemblyFile, string assemblyTypeName);

        void GetProviderInfo(out ILsmProviderInfo info);

        void GetMesssageHandler(out ITrialMessageHandler handler);

        void RevokeFeature(uint featureNumber, uint count);
        void RestoreRevokedFeature(uint featureNumber, uint count);
        uint GetRevokedFeatureCount(uint featureNumber);

        uint GetFeatureUsage(uint featureNumber);
        /// <summary>
        /// deviceCount and userParam are ref, so values the implementation writes come back to the
        /// caller.
        /// </summary>
        void InstallFeatures(uint fatureUsage,
                                    ref uint deviceCount,
                                    uint inputDataLen,
                                    byte[] inputData,
                                    bool installAsrevoked,
                                    ref uint userParam);

        void UninstallFeatures(uint featureNumber,
                                uint deviceCount,
                                uint inputDataLen,
                                byte[] inputData,
                                ref uint userParam);

        void VerifySLF(uint productCode, uint licenseID, uint ProductType, uint SLFVersion);
        void VerifyLMF(uint productCode, uint licenseID, uint LMFVersion);

    }
}
