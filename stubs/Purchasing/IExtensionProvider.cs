// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not here: the store-specific extensions (none here).
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Empty; Unity IAP's declares GetExtension.
    /// </summary>
    public interface IExtensionProvider
    {
    }
}
