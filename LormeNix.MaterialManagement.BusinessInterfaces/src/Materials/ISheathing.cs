namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A sheathing material, as a sheathing member of a truss (part 280) holds it in its material.
    /// </summary>
    public interface ISheathing
    {
    }
}
