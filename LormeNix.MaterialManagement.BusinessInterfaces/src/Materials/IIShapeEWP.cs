namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// An I-shaped engineered wood product (I-joist).
    /// </summary>
    public interface IIShapeEWP : IMemberMaterial, IHasDesignDimensions
    {
    }
}
