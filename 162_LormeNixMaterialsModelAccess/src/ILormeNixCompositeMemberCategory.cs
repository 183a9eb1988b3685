namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Marks a category whose materials are members of assemblies (hangers, fasteners, nail plates, wall bracing); the inventory views manage these together.
    /// </summary>
    public interface ILormeNixCompositeMemberCategory
    {
    }
}
