/*
 * Explicit uint values keep each provider kind's number fixed if members are reordered.
 */
namespace LORRITOR.TALBEZO.Licensing
{
    public enum ProviderType : uint
    {
        Unmanaged = 0,
        Managed = 1,
        Reserved = 2
    };
}
