/*
 * Declares a dual COM interface of read-write properties describing a provider's product, from
 * struct version and product code to product name and SLF dialog caption. LsmProviderInfo
 * implements it with plain fields.
 */
using System;
using System.Runtime.InteropServices;

namespace LORRITOR.TALBEZO.Licensing
{
    /// <summary>
    /// As with the other interfaces, the Guid and the member order fix the COM layout that compiled
    /// clients depend on.
    /// </summary>
    [Guid("CFE6DD1C-9F15-4ae3-95F2-201DD218105D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILsmProviderInfo
    {
        uint StructVersion
        {
            get;
            set;
        }
        uint ProductCode
        {
            get;
            set;
        }
        uint Version
        {
            get;
            set;
        }
        uint LicenseID
        {
            get; 
            set;
        }
        uint ProductType
        {
            get; 
            set;
        }
        string ProductName
        {
            get; 
            set;
        }
        string SLFDialogCaption
        {
            get; 
            set;
        }
    }
}
