namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A sheet material (sheathing, panels).
    /// </summary>
    public interface ISheet : IMaterial
    {
    }
}
