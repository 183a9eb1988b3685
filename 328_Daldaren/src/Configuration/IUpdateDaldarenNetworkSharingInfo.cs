/*
 * Adds a settable NetworkShares collection on top of IDaldarenNetworkSharingInfo.
 */
namespace Daldaren.Configuration
{
    public interface IUpdateDaldarenNetworkSharingInfo : IDaldarenNetworkSharingInfo
    {
        NetworkShareCollection NetworkShares{get; set;}
    }    
}
