/*
 * Supplies the root of the organization tree, implemented by AppModelBase.
 */
namespace LormeNix.Common
{
    public interface IOrganizationProvider
    {
        IOrganization RootOrganization { get; }
    }
}
