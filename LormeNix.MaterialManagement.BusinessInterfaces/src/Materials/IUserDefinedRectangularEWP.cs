namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined rectangular engineered wood product.
    /// </summary>
    public interface IUserDefinedRectangularEWP : IUserdefinedRectangular, IRectangularEWP
    {
    }
}
