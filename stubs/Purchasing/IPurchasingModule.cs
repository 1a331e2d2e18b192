// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not here: a store module.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Empty; Unity IAP's declares Configure.
    /// </summary>
    public interface IPurchasingModule
    {
    }
}
