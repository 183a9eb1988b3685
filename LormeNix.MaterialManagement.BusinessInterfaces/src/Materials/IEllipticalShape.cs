namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// An elliptical shape.
    /// </summary>
    public interface IEllipticalShape : IBaseShape
    {
    }
}
