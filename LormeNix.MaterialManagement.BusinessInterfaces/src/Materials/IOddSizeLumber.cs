namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A lumber cut to an odd size from a parent lumber.
    /// </summary>
    public interface IOddSizeLumber : ILumber
    {
    }
}
