/*
 * Declares a COM-visible dual interface of read-write properties describing one feature of a
 * product. It covers license counts, trial period values, usage counts, a 64-bit Time value, a
 * numeric Status and two flags. LsmFeatureInfo implements it and stores each value in its own
 * field without checks.
 */
using System;
using System.Runtime.InteropServices;

namespace LORRITOR.TALBEZO.Licensing
{
    /// <summary>
    /// The Guid is the interface ID that COM clients bind to. For a dual interface, the vtable
    /// slots and dispatch IDs follow declaration order. Changing the Guid, or reordering, inserting
    /// or removing properties, breaks clients already compiled against it.
    /// </summary>
    [Guid("FE1F32A0-99F8-4756-B8E5-C1930B5F4D6D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILsmFeatureInfo
    {
        uint ProductCode
        {
            get;
            set;
        }
        uint FeatureNumber
        {
            get;
            set;
        }
        string FeatureName
        {
            get;
            set;
        }
        uint TotalLicenses
        {
            get;
            set;
        }
        uint AvailableLicenses
        {
            get;
            set;
        }
        uint LicensesNeeded
        {
            get;
            set;
        }
        uint UsedLicenses
        {
            get;
            set;
        }
        uint RevokedLicenses
        {
            get;
            set;
        }
        uint MaintenanceLicense
        {
            get;
            set;
        }
        bool TryAndBuy
        {
            get;
            set;
        }
        uint SLFLicenses
        {
            get;
            set;
        }
        uint MaxTrialPeriod
        {
            get;
            set;
        }
        uint UsedTrialPeriod
        {
            get;
            set;
        }
        uint MaxUsage
        {
            get;
            set;
        }
        uint CurrentUsage
        {
            get;
            set;
        }
        UInt64 Time
        {
            get;
            set;
        }
        uint Status
        {
            get;
            set;
        }
        bool Tamperd
        {
            get;
            set;
        }
        bool Expired
        {
            get;
            set;
        }
    }
}
