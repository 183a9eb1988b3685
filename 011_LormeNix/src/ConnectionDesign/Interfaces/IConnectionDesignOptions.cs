/*
 * Groups the factory-fit product and product-type usage collections into one read-only options
 * object.
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IConnectionDesignOptions
    {
        IFactoryFitProductCollection IFactoryFitProductCollection{get;}
        IProductTypeUsageCollection IProductTypeUsageCollection{get;}
    }
}
