namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A user-defined lumber.
    /// </summary>
    public interface IUserDefinedLumber : IUserdefinedRectangular, ILumber
    {
    }
}
