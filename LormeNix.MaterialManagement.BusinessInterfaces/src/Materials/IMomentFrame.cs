namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A moment frame.
    /// </summary>
    public interface IMomentFrame : IMaterial
    {
    }
}
